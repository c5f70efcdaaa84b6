/*
 * Drives the character-selection screen by copying the main player's parameters from GameManager
 * onto a preview character's PlayerSetting, then swapping parameters on that preview as the caller
 * selects. UpdateMainPlayer writes the preview's ID into StatusManager only when it differs from
 * the main player's. A level-up effect plays a random animation on the preview's model, and its
 * particle emission is zeroed on enable and toggled through ShowPerticle. Update also maps the X
 * and C keys to half and normal time scale.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelecter : MonoBehaviour
{
	/// <summary>
	/// キャラクター選択画面カメラ
	/// </summary>
	[SerializeField]
	private GameObject m_SelectCharacterCamera;
	/// <summary>
	/// 選択中のキャラクター
	/// </summary>
	[SerializeField]
	private GameObject m_SelectCharacter;
	/// <summary>
	/// アニメーターオーバーライドオブジェクト
	/// </summary>
	[SerializeField]
	private RuntimeAnimatorController m_OverrideAnimator;
	/// <summary>
	/// レベルアップ演出パーティクル
	/// </summary>
	[SerializeField]
	private ParticleSystem m_LevelUpPerticle;
	/// <summary>
	/// レベルアップ演出パーティクルのEmissionRate
	/// </summary>
	[SerializeField]
	private int m_LevelUpPerticleEmissionRate = 20;
	/// <summary>
	/// レベルアップアクションの待ち時間
	/// </summary>
	[SerializeField]
	private float m_LevelUpActionWait = 0.6f;

	void OnEnable ()
	{
		// Emission starts at zero so the level-up particles stay silent until ShowPerticle(true)
		// is called.
		m_LevelUpPerticle.emissionRate = 0f;
	}

	void Update ()
	{
		if( Input.GetKeyDown( KeyCode.X) ){
			Time.timeScale = 0.5f;
		}
		if( Input.GetKeyDown( KeyCode.C) ){
			Time.timeScale = 1f;
		}
	}

	#region 表示系

	public PlayerParam InitSelectCharacter ()
	{
		// Returns null when there is no GameManager or the player has no PlayerSetting, so callers
		// must handle a null result.
		if (GameManager.Instance != null) {
			PlayerSetting player = GameManager.Instance.Player.GetComponent<PlayerSetting>();
			if(player != null){
				// Playerのステータスを持ってくる
				PlayerSetting setting = m_SelectCharacter.GetComponent<PlayerSetting>();

				setting.SetPlayerParam( player.Param , false);

				return player.Param;
			}
		}
		return null;
	}

	public void UpdateMainPlayer()
	{
		PlayerSetting player = GameManager.Instance.Player.GetComponent<PlayerSetting>();
		if(player != null){

			// 主人公キャラクターのステータスを更新する
			PlayerSetting setting = m_SelectCharacter.GetComponent<PlayerSetting>();
			// The null check comes first so the || short-circuits before player.Param.ID is read;
			// an unchanged ID leaves StatusManager untouched.
			if( player.Param == null || setting.Param.ID != player.Param.ID ){
				StatusManager.Instance.SelectPlayerParamID = setting.Param.ID;
			}
		}
	}

	public PlayerParam GetSelectPlayerParam()
	{
		PlayerSetting setting = m_SelectCharacter.GetComponent<PlayerSetting>();
		return setting.Param;
	}

	public PlayerSetting GetPlayerSetting()
	{
		return m_SelectCharacter.GetComponent<PlayerSetting>();
	}

	public PlayerParam GetMainPlayerParam()
	{
		PlayerSetting player = GameManager.Instance.Player.GetComponent<PlayerSetting>();

		return player.Param;
	}
	
	public void SetSelectPlayerParam(PlayerParam param,bool update = false)
	{
		PlayerSetting setting = m_SelectCharacter.GetComponent<PlayerSetting>();
		setting.SetPlayerParam( param,update);
		Animator charAnim = null;
		charAnim = setting.CurrentModel.gameObject.GetComponent<Animator>();

		if (charAnim != null) {
			// The override controller is assigned only when it is not already set, and Wait is
			// played on every call so each newly selected character starts from its idle pose.
			if( charAnim.runtimeAnimatorController != m_OverrideAnimator){
				charAnim.runtimeAnimatorController = m_OverrideAnimator;
			}

			charAnim.Play ("Wait");
		}

	}
	#endregion

	#region レベルアップ演出系
	/// <summary>
	/// アニメーション開始
	/// </summary>
	public void LevelUpAnim ()
	{
		// Stopping by name before starting makes repeated calls restart the sequence instead of
		// running two copies at once.
		StopCoroutine ("_LevelupAnim");
		StartCoroutine ("_LevelupAnim");
	}

	/// <summary>
	/// レベルアップ演出パーティクル表示・非表示の切り替え
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void ShowPerticle (bool show)
	{
		if (show) {
			m_LevelUpPerticle.gameObject.SetActive( true);
			m_LevelUpPerticle.emissionRate = m_LevelUpPerticleEmissionRate;
		} else {
			m_LevelUpPerticle.emissionRate = 0;
		}
	}

	private IEnumerator _LevelupAnim ()
	{
		Animator charAnim = null;
		PlayerSetting setting = m_SelectCharacter.GetComponent<PlayerSetting>();
		
		m_SelectCharacter.GetComponent<Animator>().Play("Wait");
		charAnim = setting.CurrentModel.gameObject.GetComponent<Animator>();
		if (charAnim != null) {
			// Even results play LevelUpAction2 and odd results play LevelUpAction1.
			if( GameManager.Random.Next(0,10) % 2 == 0){
				charAnim.Play ("LevelUpAction2");
			} else {
				charAnim.Play ("LevelUpAction1");
			}
			yield return new WaitForSeconds ( m_LevelUpActionWait );

			yield return null;
		}
	}
	#endregion

	/// <summary>
	/// キャラクター選択画面カメラオブジェクトの表示切り替え
	/// </summary>
	public void ShowSelectCharacterCamera(bool show, GameManager.GameStatus status)
	{
		// Only the camera is toggled here; ShowGameObject ignores null objects and objects already
		// in the requested state.
		ShowGameObject(m_SelectCharacterCamera, show );
	}
	public void ShowGameObject(GameObject gm, bool active)
	{
		if(gm != null && gm.activeSelf != active){
			gm.SetActive(active);
		}
	}
}
