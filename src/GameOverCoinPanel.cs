/*
 * Drives a results-screen coin display made of three CoinBehaviour counters (gold, silver and
 * copper) and slides the whole panel. Show and MovePos share one move coroutine. Before each new
 * move, EndCoroutine stops the running one and snaps the panel to the last target held in m_fBufX
 * and m_fBufY. Each coin change reaches a counter as SetupAddCoin followed by AddCoin or SubCoin.
 * Every add or subtract path ends with GameManager.Instance.ResetCoins; the sequential path calls
 * it only after all three counters' coroutines finish.
 */
using UnityEngine;
using System.Collections;

public class GameOverCoinPanel : MonoBehaviour {

	/// <summary>
	/// The Y that Show moves the panel to and that ResetPosition places it at.
	/// </summary>
	private float m_fBaseY = 152f;
	public float BaseY{ get{ return m_fBaseY; } }
	
	/// <summary>
	/// Writes one start position to every assigned counter. SetStartPosition sets only one kind.
	/// </summary>
	public Vector3 StartPosition 
	{
		set 
		{
			if(m_GoldCoinB != null) 
			{
				m_GoldCoinB.StartPosition = value;
			}
			
			if(m_GoldCoinN != null) 
			{
				m_GoldCoinN.StartPosition = value;
			}
			
			if(m_GoldCoinS != null) 
			{
				m_GoldCoinS.StartPosition = value;
			}
		}
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	

	// privateフィールド
	private float m_fBufX;
	private float m_fBufY;
	
	// 公開変数
	[SerializeField]
	private GameObject m_Coins;	
	
	[SerializeField]
	private CoinBehaviour m_GoldCoinB;
	[SerializeField]
	private CoinBehaviour m_GoldCoinN;
	[SerializeField]
	private CoinBehaviour m_GoldCoinS;

	private IEnumerator m_MoveAnim;
	private IEnumerator m_AddCoin;

	/// <summary>
	/// コインオブジェクトの表示非表示
	/// </summary>
	/// <param name="type">コイン種類</param>
	/// <param name="show">表示？</param>
	public void ShowCoinObject(Coin.Type type, bool show)
	{
		// Gold maps to m_GoldCoinB, Silver to m_GoldCoinN and Copper to m_GoldCoinS; other kinds
		// are ignored. SetActive runs only on a change, while any Animation on the counter replays
		// each time show is true.
		if(type == Coin.Type.Gold) 
		{
			if(m_GoldCoinB.gameObject.activeSelf != show) 
			{
				m_GoldCoinB.gameObject.SetActive( show );			
			}
			if(show) 
			{
				Animation a = m_GoldCoinB.GetComponent<Animation>();
				if(a != null) 
				{
					a.Play();
				}
			}		
		} 
		else if(type == Coin.Type.Silver) 
		{
			if(m_GoldCoinN.gameObject.activeSelf != show) 
			{
				m_GoldCoinN.gameObject.SetActive( show );			
			}
			if(show) 
			{
				Animation a = m_GoldCoinN.GetComponent<Animation>();
				if(a != null) 
				{
					a.Play();
				}
			}		
		}
		else if(type == Coin.Type.Copper) 
		{
			if(m_GoldCoinS.gameObject.activeSelf != show) 
			{
				m_GoldCoinS.gameObject.SetActive( show );			
			}
			if(show) 
			{
				Animation a = m_GoldCoinS.GetComponent<Animation>();
				if(a != null) 
				{
					a.Play();
				}
			}		
		}
	}
	
	/// <summary>
	/// コインスタートポジション
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="pos">Position.</param>
	public void SetStartPosition( Coin.Type type, Vector3 pos )
	{
		if( type == Coin.Type.Gold ) 
		{
			if( m_GoldCoinB != null) 
			{
				m_GoldCoinB.StartPosition = pos;
			}
		} 
		else if( type == Coin.Type.Silver ) 
		{
			if( m_GoldCoinN != null) 
			{
				m_GoldCoinN.StartPosition = pos;
			}
		} 
		else if( type == Coin.Type.Copper) 
		{
			if( m_GoldCoinS != null) 
			{
				m_GoldCoinS.StartPosition = pos;
			}
		}
	}	
	
	/// <summary>
	/// リセットポジション
	/// </summary>
	/// <param name="posX">位置</param>
	public void ResetPosition(float posX, int gold, int silver, int copper) 
	{
		if(m_fBaseY == -1) 
		{
			m_fBaseY = transform.localPosition.y;
		}
		// Stored as the move target, so a later EndCoroutine snaps back here.
		m_fBufX = posX;
		m_fBufY = m_fBaseY;
		transform.localPosition = new Vector3(m_fBufX, m_fBufY, transform.localPosition.z);
		
		SetupCoins(gold, silver, copper);
	}
	
	/// <summary>
	/// コインをセットアップする
	/// </summary>
	public void SetupCoins(int gold, int silver, int copper)
	{
		if(m_GoldCoinB != null) 
		{
			m_GoldCoinB.Setup(gold);
		}
		
		if(m_GoldCoinN != null) 
		{
			m_GoldCoinN.Setup(silver);
		}
		
		if(m_GoldCoinS != null) 
		{
			m_GoldCoinS.Setup(copper);			
		}
	}
	
	/// <summary>
	/// シーケンス終了
	/// </summary>
	private void EndCoroutine() {
		if(m_MoveAnim != null) {
			StopCoroutine(m_MoveAnim);
		}
		
		transform.localPosition = new Vector3(m_fBufX, m_fBufY, transform.localPosition.z);
	}
	
	/// <summary>
	/// パネルを画面中央に移動させて表示します。
	/// </summary>
	/// <param name="showTime">シーケンス時間</param>
	public Coroutine Show(float showTime) {
		if(m_fBaseY == -1) {
			m_fBaseY = transform.localPosition.y;
		}
		
		// Set before EndCoroutine so the panel first snaps to X 500 at the last stored Y. It then
		// slides to (0, m_fBaseY); from 500 over 0.4 s, it is at X 250 after 0.2 s.
		m_fBufX = 500f;
		
		m_Coins.SetActive( true );
		
		EndCoroutine();
		m_MoveAnim = _Move( 0, m_fBaseY, showTime );
		return StartCoroutine(m_MoveAnim);
	}
	
	/// <summary>
	/// パネルを指定位置へ移動します。
	/// </summary>
	/// <param name="posX">位置</param>
	/// <param name="posY">位置</param>
	/// <param name="showTime">シーケンス時間</param>
	public Coroutine MovePos(float posX, float posY, float showTime) {
		// A move in progress is cut short at its target, so the new move starts from that target
		// and not from midway.
		EndCoroutine();
		m_MoveAnim = _Move(posX, posY, showTime );
		return StartCoroutine(m_MoveAnim);
	}
	
	/// <summary>
	/// ノーアニメーションでコインを足す
	/// </summary>
	public void AddCoinNotAnim(int gold, int silver, int copper) 
	{
		if(m_GoldCoinB != null) 
		{
			m_GoldCoinB.SetupAddCoin(gold);
			// With false the counts are applied without animation. ResetCoins follows once all
			// three counters are updated.
			m_GoldCoinB.AddCoin(false);
		}
		
		if(m_GoldCoinN != null) 
		{
			m_GoldCoinN.SetupAddCoin(silver);
			m_GoldCoinN.AddCoin(false);
		}
		
		if(m_GoldCoinS != null) 
		{
			m_GoldCoinS.SetupAddCoin(copper);
			m_GoldCoinS.AddCoin(false);
		}
		
		GameManager.Instance.ResetCoins();
	}
	
	/// <summary>
	/// コインを足す
	/// </summary>
	public bool AddCoin(int gold, int silver, int copper, bool isParallel = true) 
	{
		if(isParallel) 
		{
			// Becomes true if any counter's AddCoin returns a non-null coroutine.
			bool bFlag = false;
			if(m_GoldCoinB != null) 
			{
				m_GoldCoinB.SetupAddCoin(gold);
				Coroutine s = m_GoldCoinB.AddCoin(true);
				if(s != null) 
				{
					bFlag = true;
				}
			}
			
			if(m_GoldCoinN != null) 
			{
				m_GoldCoinN.SetupAddCoin(silver);
				Coroutine s = m_GoldCoinN.AddCoin(true);
				if(s != null) 
				{
					bFlag = true;
				}
			}
			
			if(m_GoldCoinS != null) 
			{
				m_GoldCoinS.SetupAddCoin(copper);
				Coroutine s = m_GoldCoinS.AddCoin(true);
				if(s != null) 
				{
					bFlag = true;
				}
			}			

			// Called straight away here, not after the counter animations end.
			GameManager.Instance.ResetCoins();
			
			return bFlag;
		}
		
		// シーケンシャルは危険なのでやめましょう
		if(m_AddCoin != null) 
		{
			// A new sequential add replaces the previous one instead of queuing behind it.
			StopCoroutine(m_AddCoin);
			m_AddCoin = null;
		}
		
		m_AddCoin = _AddCoin(gold, silver, copper);
		
		StartCoroutine(m_AddCoin);
		// The sequential path returns true whether or not any counter animates.
		return true;
	}

	/// <summary>
	/// コインを減らす
	/// </summary>
	public void SubCoin(int gold, int silver, int copper)
	{
		if(m_GoldCoinB != null) 
		{
			m_GoldCoinB.SetupAddCoin(gold);
			// The amount is loaded through SetupAddCoin before SubCoin, the same way as for
			// adding.
			m_GoldCoinB.SubCoin(true);
		}
		
		if(m_GoldCoinN != null) 
		{
			m_GoldCoinN.SetupAddCoin(silver);
			m_GoldCoinN.SubCoin(true);
		}
		
		if(m_GoldCoinS != null) 
		{
			m_GoldCoinS.SetupAddCoin(copper);
			m_GoldCoinS.SubCoin(true);
		}		

		GameManager.Instance.ResetCoins();
	}
	
	/// <summary>
	/// コイン追加シーケンス
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="gold">金</param>
	/// <param name="silver">銀</param>
	/// <param name="copper">銅</param>
	IEnumerator _AddCoin(int gold, int silver, int copper) 
	{
		Coroutine cb = null;
		Coroutine cn = null;
		Coroutine cs = null;

		if(m_GoldCoinB != null) 
		{
			m_GoldCoinB.SetupAddCoin(gold);
			cb = m_GoldCoinB.AddCoin(true);
		}
		
		// Staggers the starts: silver begins 0.1 s after gold, and copper 0.5 s after silver.
		yield return new WaitForSeconds(0.1f);
		
		if(m_GoldCoinN != null) 
		{
			m_GoldCoinN.SetupAddCoin(silver);
			cn = m_GoldCoinN.AddCoin(true);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if(m_GoldCoinS != null) 
		{
			m_GoldCoinS.SetupAddCoin(copper);
			cs = m_GoldCoinS.AddCoin(true);
		}
		
		// Yielding a null handle only waits one frame, so an unassigned counter does not stall the
		// sequence. ResetCoins runs once every started animation has ended.
		yield return cb;
		yield return cn;
		yield return cs;
		
		GameManager.Instance.ResetCoins();

		yield return null;
	}
	
	public void StopCoin() 
	{
		if(m_GoldCoinB != null) 
		{
			// Only the counters are reset; the move and sequential-add coroutines keep running.
			m_GoldCoinB.Reset();
		}
		
		if(m_GoldCoinN != null) 
		{
			m_GoldCoinN.Reset();
		}
		
		if(m_GoldCoinS != null) 
		{
			m_GoldCoinS.Reset();
		}
	}
	
	/// <summary>
	/// パネルを移動します。
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="x">X位置</param>
	/// <param name="y">Y位置</param>
	/// <param name="showTime">Show time.</param>
	private IEnumerator _Move(float x, float y, float showTime) {
		// The target is stored first, so EndCoroutine can snap to it if this move is cut short.
		m_fBufX = x;
		m_fBufY  = y;
		
		// The start point is wherever the panel sits now, which is after EndCoroutine's snap.
		float bx = transform.localPosition.x;
		float by = transform.localPosition.y;
		
		m_Coins.SetActive( true );
		
		yield return null;
		
		float time = 0;
		while(true) {
			time += Time.deltaTime;
			if(time >= showTime) {
				time = showTime;
			}
			
			// Linear on both axes. time is clamped, so the last step lands exactly on the target.
			transform.localPosition = new Vector3(	 bx + (x - bx) * (time/showTime), 
			                                       by + (y - by) * (time/showTime), 
			                                       transform.localPosition.z);
			
			yield return null;
			
			if(time >= showTime) {
				break;
			}
		}
		
		transform.localPosition = new Vector3( x, y, transform.localPosition.z);
		yield return null;
	}
}
