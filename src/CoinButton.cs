/*
 * Displays a coin count with one of three coin icons (gold, silver, bronze) chosen by Coin.Type,
 * plus an optional animator effect tied to whether the button is enabled. SetCoinType switches the
 * icons and remembers the type, and ShowButton(false) hides the icons while keeping that type so
 * they return on show. SetCoin updates the label and, for level-up buttons, moves the icon left as
 * the number gains digits. The enabled state lives in a ValrevelButton component that is looked up
 * on first use.
 */
using UnityEngine;

public class CoinButton : MonoBehaviour
{
	/// <summary>
	/// コイン枚数ラベル
	/// </summary>
	[SerializeField]
	private NumberLabel m_CoinLabel;
	/// <summary>
	/// ゴールドコイン
	/// </summary>
	[SerializeField]
	private GameObject m_GoldCoin;
	/// <summary>
	/// シルバーコイン
	/// </summary>
	[SerializeField]
	private GameObject m_SilverCoin;
	/// <summary>
	/// ブロンズコイン
	/// </summary>
	[SerializeField]
	private GameObject m_BronzeCoin;
	/// <summary>
	/// ボタンエフェクトのオン・オフ
	/// </summary>
	[SerializeField]
	private bool m_IsEnableAction;
	/// <summary>
	/// ボタンエフェクトオブジェクトのアニメータ
	/// </summary>
	[SerializeField]
	private	Animator m_Animator;
	/// <summary>
	/// When set, SetCoinPosition shifts the silver or gold icon according to the digit count of the
	/// label.
	/// </summary>
	[SerializeField]
	private bool m_TypeLevelUp;


	private ValrevelButton	m_ValrevelButton;
	private UIButton 		m_Button;
	/// <summary>
	/// Holds the last type given to SetCoinType, including -1 after the icons are cleared.
	/// </summary>
	private Coin.Type m_Type;

	public UIButton Button
	{
		get {
			return m_Button;
		}
	}

	#region MonoBehaviour function
	void Start ()
	{

	}
		
	// Update is called once per frame
	void Update ()
	{
	}

	#endregion

	#region 公開メソッド
	/// <summary>
	/// Components are looked up lazily, so this works even before Start has run. Throws if no
	/// ValrevelButton is attached.
	/// </summary>
	public bool IsEnableButton ()
	{
		if (m_Button == null) {
			m_Button = GetComponent< UIButton> ();
		}
		if (m_ValrevelButton == null) {
			m_ValrevelButton = GetComponent<ValrevelButton> ();
		}
		
		return m_ValrevelButton.Enable;
	}
	public void SetEnableButton (bool enable)
	{

		if (m_Button == null) {
			m_Button = GetComponent< UIButton> ();
		}
		if (m_ValrevelButton == null) {
			m_ValrevelButton = GetComponent<ValrevelButton> ();
		}
		m_ValrevelButton.Enable = enable;
		if (enable) {
			// m_Animator is touched only when m_IsEnableAction is set.
			if (m_IsEnableAction) {
				m_Animator.enabled = true;
			}
		} else {
			if (m_IsEnableAction) {
				m_Animator.enabled = false;
			}
		}
	}

	public void ClickButton ()
	{
		if (m_CoinLabel != null) {
			m_CoinLabel.gameObject.SetActive( false);
		}
		// -1 matches no type, so all icons hide and m_Type becomes -1; a later ShowButton(true)
		// therefore keeps them hidden.
		SetCoinType( -1);
	}

	public void StopAnimation ()
	{
		if (m_IsEnableAction) {
			m_Animator.enabled = false;
		}
	}

	public void ShowButton (bool show)
	{
		if (show) {
			SetCoinType( (int)m_Type);
			gameObject.SetActive (true);
		} else {
			// SetCoinType(-1) overwrites m_Type, so it is saved and restored to bring back the
			// same icon on show.
			Coin.Type storedType = m_Type;
			SetCoinType( -1);
			m_Type = storedType;
			gameObject.SetActive (false);
		}
	}

	public void SetText (string text)
	{
	}

	public void SetCoin (int num)
	{
		if (m_CoinLabel != null) {
			// Reactivates a label that ClickButton hid.
			if (m_CoinLabel != null && !m_CoinLabel.gameObject.activeSelf) {
				m_CoinLabel.gameObject.SetActive( true);
			}
			m_CoinLabel.Number = num;

			SetCoinPosition();
		}
	}

	private void SetCoinPosition ()
	{
		if (m_CoinLabel != null) {
			int num = m_CoinLabel.Number;
			if (m_TypeLevelUp) {
				if (m_Type == Coin.Type.Silver) {
					float pos = 0f;
					Vector3 orgPos = m_SilverCoin.transform.localPosition;
					// Silver x is -23 for 1000 and up, -16.5 for 100 to 999 and -10 below; a count
					// of 250 gives -16.5, and y and z are kept.
					if (num >= 1000) {
						pos = -23;
					} else if (num >= 100) {
						pos = -16.5f;
					} else {
						pos = -10;
					}
					m_SilverCoin.transform.localPosition = new Vector3( pos, orgPos.y, orgPos.z);
				} else if (m_Type == Coin.Type.Gold) {
					float pos = 0f;
					Vector3 orgPos = m_GoldCoin.transform.localPosition;
					// Gold uses -29, -24 and -19 for the same three digit ranges.
					if (num >= 1000) {
						pos = -29;
					} else if (num >= 100) {
						pos = -24;
					} else {
						pos = -19;
					}
					m_GoldCoin.transform.localPosition = new Vector3( pos, orgPos.y, orgPos.z);
				}
			}
		}
	}

	public void SetCoinType (int type)
	{
		if (type == (int)Coin.Type.Bronze) {
			if( m_GoldCoin != null){
				m_GoldCoin.SetActive( false);
			}
			if( m_SilverCoin != null){
				m_SilverCoin.SetActive( false);
			}
			if( m_BronzeCoin != null){
				m_BronzeCoin.SetActive( true);
			}
		} else if (type == (int)Coin.Type.Silver) {
			if( m_GoldCoin != null){
				m_GoldCoin.SetActive( false);
			}
			if( m_SilverCoin != null){
				m_SilverCoin.SetActive( true);
			}
			if( m_BronzeCoin != null){
				m_BronzeCoin.SetActive( false);
			}
		}
		else if (type == (int)Coin.Type.Gold) {
			if( m_GoldCoin != null){
				m_GoldCoin.SetActive( true);
			}
			if( m_SilverCoin != null){
				m_SilverCoin.SetActive( false);
			}
			if( m_BronzeCoin != null){
				m_BronzeCoin.SetActive( false);
			}
		}
		else {
			if( m_GoldCoin != null){
				m_GoldCoin.SetActive( false);
			}
			if( m_SilverCoin != null){
				m_SilverCoin.SetActive( false);
			}
			if( m_BronzeCoin != null){
				m_BronzeCoin.SetActive( false);
			}
		}
		m_Type = (Coin.Type)type;

		// Repositions because the icon shown may have changed.
		SetCoinPosition();
	}

	#endregion
}
