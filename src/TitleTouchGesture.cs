using UnityEngine;

/// <summary>
/// Title-screen input: any press sets the game status to Game.
/// </summary>
public class TitleTouchGesture : MonoBehaviour {
	private float		m_Timer;

	#region UNITY_FUNC

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame

	private void Update () {
		m_Timer += Time.deltaTime;
		InputKeyAction();
	}
	#endregion UNITY_FUNC

	#region PRIVATE_FUNC

	private void OnPress(bool press){
		// ゲームがスタートする
		if(press){
			// The tap sound plays only when leaving Pause.
			if(GameManager.Instance.Status == GameManager.GameStatus.Pause){
				GameManager.Instance.AudioSEManager.UITap.Play();
			}
			GameManager.Instance.SetStatus( GameManager.GameStatus.Game ,false);
		}
	}

	/// <summary>
	/// Inputs the key action.
	/// </summary>
	private void InputKeyAction(){
	}
		
	/// <summary>
	/// オブジェクトが有効になった時の処理
	/// </summary>
	void OnEnable(){
		m_Timer = 0;
	}
	#endregion PRIVATE_FUNC
}
