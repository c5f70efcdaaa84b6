/*
 * Walks an object through its waypoints plus its starting position, which acts as an extra index
 * equal to the waypoint count. Each leg first turns for m_RotateTime, looking from a point past
 * the previous leg toward the next target, then moves there over m_fMoveTime. Loop visits targets
 * in order, and RandomChange picks any target other than the current one.
 */
using UnityEngine;

public class SubMapCharacterMoveControl : MonoBehaviour {//サブキャラクター移動オブジェクト
	private enum Type
	{
		Loop = 0,
		RandomChange = 1,
	}

	[SerializeField]
	private float				m_RotateTime = 0.5f;
	[SerializeField]
	private Type				m_Type;
	[SerializeField]
	private Vector3[]			m_MovePosisions;
	private Vector3				m_DirectionVec;
	private Vector3				m_DefaultPos;
	private float				m_StartTime;
	[SerializeField]
	private float				m_fMoveTime = 2f;
	private int					m_iIndex;
	private int					m_iNextIndex;
	#region UNITY_FUNC
	void OnEnable(){
		m_StartTime = Time.time;
	}

	// Use this for initialization
	void Start () {
		m_StartTime = Time.time;
		m_DefaultPos = transform.position;
		m_iIndex = m_MovePosisions.Length;
		m_iNextIndex = 0;

		// 補正
		Vector3 ofset = transform.position - transform.localPosition;
		for (int i = 0; i < m_MovePosisions.Length; i++) {
			m_MovePosisions[i] += ofset;
		}

		m_DirectionVec = (m_MovePosisions[m_iNextIndex] - m_DefaultPos) * 1.5f + m_DefaultPos;//初期化自分のポジションからちょっと先
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 p0, p1;
		float t = Time.time - m_StartTime;//タイム経過表示
		p1 = GetVecter3(m_iIndex);//前の位置
		p0 = GetVecter3(m_iNextIndex);//現在の位置

		if(t >= (m_fMoveTime + m_RotateTime)){
			m_DirectionVec = (p0 - p1) * 1.5f + p1;
			m_StartTime = Time.time;
			SetIndex();
			t = Time.time - m_StartTime;
			p1 = GetVecter3(m_iIndex);
			p0 = GetVecter3(m_iNextIndex);
		}
		if(t < (m_RotateTime)){		//回転
			t /= m_RotateTime;
			this.transform.LookAt( Vector3.Slerp(m_DirectionVec,p0,t));
		}else{						//移動
			// With default times, t = 1.5 s gives (1.5 - 0.5) / 2 = 0.5, halfway along the leg.
			t = (t-m_RotateTime) / m_fMoveTime;
			this.transform.position = Vector3.Slerp(p1,p0,t);
		}
	}
	#endregion UNITY_FUNC

	/// <summary>
	/// インデックスから座標を取得
	/// </summary>
	/// <returns>The vecter3.</returns>
	/// <param name="index">Index.</param>
	private Vector3 GetVecter3(int index){
		// With 3 waypoints, index 3 is the start position and index 5 wraps to 5 % 4 = 1.
		index %= (m_MovePosisions.Length + 1);//最実点にもいくらから+1
		if(index < m_MovePosisions.Length){//配列の要素数以下の場合はその場所
			return m_MovePosisions[index];
		}else{//戻ってくるあるき
			return m_DefaultPos;
		}
	}

	private void SetIndex(){
		m_iIndex = m_iNextIndex;
		if(m_Type == Type.Loop){
			m_iNextIndex = (m_iNextIndex + 1) % (m_MovePosisions.Length + 1);
		}else{
			while(true){
				int val = GameManager.Random.Next(0,m_MovePosisions.Length+1);
				if(val != m_iNextIndex){
					m_iNextIndex = val;
					break;
				}
			}
		}
	}
}
