/*
 * Keeps one character object under this transform, built from Param and driven through its
 * PlayerSettingOld. With IsAutoLoad set, the character is created in Start and again on each later
 * re-enable. m_Start marks that Start has run.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectPage : MonoBehaviour {

	[SerializeField]
	private GameObject m_BaseCharacter;

	private PlayerSettingOld m_Setting;
	private PlayerParam m_Param;

	private GameObject m_CharacterObject;

	private bool m_Start = false;

	[SerializeField]
	private Vector2 m_BaseCharacterPos = new Vector2(-85,0);

	private bool m_isAutoLoad = false;

	public PlayerParam Param{
		get{
			return m_Param;
		}
		set{
			m_Param = value;
		}
	}

	public PlayerSettingOld Setting{
		get{
			return m_Setting;
		}
	}

	public bool IsAutoLoad{
		get{
			return m_isAutoLoad;
		}
		set{
			m_isAutoLoad = value;
		}
	}

	private void OnEnable(){
	
		//起動済みであれば更新
		if (m_Start && IsAutoLoad) {
		
			CreateCharacterCroutine();
		}

	}
	
	// Use this for initialization
	void Start () {
	
		//オートロードであれば
		if (IsAutoLoad) {
		
			CreateCharacterCroutine();
		}

		m_Start = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// プレイヤーパラメータ更新
	public void UpdatePlayerParam(PlayerParam param){

		m_Param = param;

		// Before the character exists, only m_Param is stored, and CreateCharacter applies it
		// later.
		if (m_Setting != null) {

			m_Setting.Param = param;
			m_Setting.UpdatePlayerParam ();
		}
	}

	// プレイヤーパラメータ更新/気球設定反映
	public void UpdatePlayerParam(){
		if (m_Setting != null) {
			m_Setting.UpdatePlayerParam ();
		}
	}

	public void CreateCharacterCroutine()
	{
		// Stopping by name first keeps repeated calls from stacking.
		StopCoroutine ("_CreateCharacter");
		StartCoroutine ("_CreateCharacter");
	}

	IEnumerator _CreateCharacter()
	{
		CreateCharacter ();
		// Creation happens synchronously on the coroutine's first step.
		yield return null; 
	}

	// キャラクター作成
	public void CreateCharacter()
	{

		//キャラクタークリエイトを行う
		if (m_BaseCharacter != null && Param != null) {
		
			if( m_CharacterObject == null ){

				// An existing first child is reused instead of instantiating a new copy.
				if( transform.childCount > 0 ){

					m_CharacterObject = transform.GetChild(0).gameObject;

				} else {

					m_CharacterObject = GameObject.Instantiate( m_BaseCharacter ) as GameObject;
				
				}
			}

			if( m_CharacterObject != null ){

				m_CharacterObject.transform.parent = transform;
				// Position and scale are reset only when local y differs from the base y, so a
				// child already at that y keeps its x and scale.
				if( m_CharacterObject.transform.localPosition.y != m_BaseCharacterPos.y ){

					m_CharacterObject.transform.localPosition = new Vector3( m_BaseCharacterPos.x , m_BaseCharacterPos.y , m_CharacterObject.transform.localPosition.z );
					m_CharacterObject.transform.localScale = m_BaseCharacter.transform.localScale;

				}
				m_CharacterObject.SetActive (true);
				m_CharacterObject.name = Param.Name.Replace ("\n", string.Empty);

				// The setting is fetched and given Param only once. Later changes go through
				// UpdatePlayerParam.
				if( m_Setting == null ){

					m_Setting = m_CharacterObject.GetComponent<PlayerSettingOld>();
					m_Setting.SetPlayerParam( Param , false );

				}

			}

		}

	}
}
