/*
 * Shows an achievement reward popup that grants the reward when shown and ends on the first
 * left-mouse press. ShowAlert stores the AchievementData, calls its GetReword and turns on only
 * the matching child reward object. Update then marks the data Finish and calls
 * CallbackFinishAlert, at most once per enable because OnEnable clears the flag.
 */
using UnityEngine;

public class AchievementAlert : MonoBehaviour {

	public delegate void FinishAlert();

	#region SERIALIZE_FIELD(設定項目)

	[SerializeField]
	private GameObject m_RewordGetObject;
	[SerializeField]
	private GameObject m_Background;
	[SerializeField]
	private UILabel m_UnitText;

	[SerializeField]
	private GameObject[] m_RewordItems;
	#endregion SERIALIZE_FIELD

	#region PRIVATE_MEMBER(内部変数)

	#endregion PRIVATE_MEMBER

	#region PROPERTY(プロパティ)

	#endregion PROPERTY

	#region PUBLIC_MEMBER(公開変数)

	#endregion PUBLIC_MEMBER


	#region PUBLIC_FUNC(公開関数)

	AchievementData m_Data;
	public AchievementData Data {
		get { return m_Data; }
		set { m_Data = value; }
	}

	// Constructor
	public AchievementAlert () {}

	private FinishAlert m_FinishAlert;

	public FinishAlert CallbackFinishAlert {
		get { return m_FinishAlert; }
		set { m_FinishAlert = value; }
	}

	#endregion PUBLIC_FUNC

	#region UNITY_FUNC(Unity関数)

	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
		// Only the first button-down after enabling counts; the flag blocks every later press
		// until OnEnable clears it again.
		if(!m_isFinish){
			if(Input.GetMouseButtonDown(0)){
				m_isFinish = true;
				m_Data.Status = AchievementData.DataStatus.Finish;
				if(m_FinishAlert != null){
					m_FinishAlert();
				}
			}
		}
	}

	#endregion UNITY_FUNC


	#region PRIVATE_FUNC(内部関数)

	private bool m_isFinish;


	#endregion PRIVATE_FUNC

	void OnEnable(){
		m_isFinish = false;
	}

	/// <summary>
	/// 達成と報酬画面の表示を行う
	/// </summary>
	public void ShowAlert(bool isShow, AchievementData data){
		m_Data = data;
		gameObject.SetActive(isShow);
		if(isShow){
			// 報酬の型で、どのオブジェクトを付きにするのか決める
			string rewordObjectName = string.Empty;
			// Maps the reward type to the name of a child in m_RewordItems; an unknown type leaves
			// the name empty, so no item matches and all of them are hidden.
			if(m_Data.RewordType == "coin0"){
				rewordObjectName = "Coin_bronze";
			}else if(m_Data.RewordType == "coin1"){
				rewordObjectName = "Coin_silver";
			}else if(m_Data.RewordType =="coin2"){
				rewordObjectName = "Coin_gold";
			}else if(m_Data.RewordType =="char"){
				rewordObjectName = "Character";
			}
			// The reward is granted as soon as the alert is shown, before the player dismisses it.
			m_Data.GetReword();

			// 報酬
			for (int i = 0; i < m_RewordItems.Length; i++) {
				if(m_RewordItems[i].name == rewordObjectName){
					m_RewordItems[i].SetActive(true);
					// Character rewards fill the PlayerSetting from the named player and show its
					// level; if the name is not found, the label keeps its previous text.
					if(rewordObjectName == "Character"){
						PlayerParam param = StatusManager.Instance.GetPlayerParamWithName( m_Data.RewordValue );
						PlayerSetting setting = m_RewordItems[i].GetComponent<PlayerSetting>();
						if(param != null && setting != null){
							setting.SetPlayerParam( param );
						}
						if(param != null){
							m_UnitText.text = "Lv" + param.Level;
						}
					}else{
						// Coin rewards show the count from the data, e.g. reward "coin1:30" shows
						// "x30".
						m_UnitText.text = "x"+Data.RewordValue;
					}
				}else{
					m_RewordItems[i].SetActive(false);
				}
			}
		}
	}

}
