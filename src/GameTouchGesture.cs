/*
 * Turns screen presses into player jumps and runs the first tutorial's jump lessons. OnEnable or
 * Setup starts a FirstLock period during which presses are ignored. Update ends it after
 * m_fFirstLockTime, going to Normal or, in Tutorial1, to JumpS. The player's jump callback plays
 * tap effects and, while the status is not Normal, calls JumpLock on each landing. That steps
 * through JumpS, TutorialJumpLock and JumpL to Normal, setting the player's LimitJumpMode and the
 * tap icon along the way.
 */
using UnityEngine;

public class GameTouchGesture : MonoBehaviour {
	private float		m_GameOverTimer;

	[SerializeField]
	private TapEffect	m_Effect;
	[SerializeField]
	private TapIconAnimation m_TapIconAnimation;
	private enum Status{
		Normal,
		FirstLock,
		TutorialJumpLock,
		JumpS,
		JumpL,
	}
	private Status		m_Status;

	[SerializeField]
	private float		m_fFirstLockTime = 0.5f;
	[SerializeField]
	private float		m_fJumpSLockRecord = 10.5f;
	[SerializeField]
	private float		m_fTutorialJumpLockTime = 0.4f;
	[SerializeField]
	private float		m_fTutorialEndRecord = 20.0f;
	private float		m_Timer;
	private Vector3		m_TouchPos;
	private PlayerCharacter	m_Player;
	/// <summary>
	/// Finger id of the touch that started the current jump in InputChack2, used to end that jump
	/// when the same finger lifts; -1 before any touch.
	/// </summary>
	private int 		m_tFingerId = -1;

	public int FingerID{
		get { return m_tFingerId; }
	}

	private Touch[]		m_Touches;
	private int 		m_TouchNum;
	public int TouchNum{
		get {return m_TouchNum;}
	}
	/// <summary>
	/// Held time per finger id 0 to 4; ids of 5 or more are not tracked.
	/// </summary>
	private float[]		m_TouchesTime = new float[5];
	public float[] TouchesTime{
		get {return m_TouchesTime; }
	}

	#region UNITY_FUNC

	// Use this for initialization
	void Start () {
		m_Player = GameManager.Instance.Player;
	}

	// Update is called once per frame
	void Update () {

		if(m_Status == Status.FirstLock){
			m_Timer += Time.deltaTime;
			if(m_Timer >= m_fFirstLockTime){
				if(StatusManager.Instance != null){
					if(StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial1){
						m_Status = Status.Normal;
					}else{
						m_Status = Status.JumpS;
					}
				}
			}
		}else if(m_Status == Status.TutorialJumpLock){
			m_Timer += Time.deltaTime;
			// Unlike FirstLock, this wait is only entered from JumpLock, after a short-jump
			// landing above m_fJumpSLockRecord.
			if(m_Timer >= m_fTutorialJumpLockTime){
				if(StatusManager.Instance != null){
					if(StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial1){
						m_Status = Status.Normal;
					}else{
						GameManager.Instance.Player.LimitJumpMode = PlayerCharacter.LimitJumpType.JumpL;
						m_Status = Status.JumpL;
					}
				}
			}
		}
	}
	#endregion UNITY_FUNC


	#region PRIVATE_FUNC

	/// <summary>
	/// Chackinput2s this instance.
	/// </summary>
	private void InputChack2(){
		// Polls touches: with no jump active, the first touch in Began phase jumps and its finger
		// is remembered; with a jump active, that finger ending or cancelling clears the trigger.
		m_Touches = Input.touches;
		m_TouchNum = 0;
		if(m_Touches.Length > 0) {

			m_TouchNum = m_Touches.Length;
			if(!m_Player.JumpTrigger){
				for (int i = 0; i < m_Touches.Length; i++) {
					if(m_Touches[i].phase == TouchPhase.Began){
						m_TouchPos = m_Touches[i].position;
						m_tFingerId = m_Touches[i].fingerId;
						m_Player.Jump();
						break;
					}
				}
			}else{
				for (int i = 0; i < m_Touches.Length; i++) {
					if(m_tFingerId == m_Touches[i].fingerId){
						if(m_Touches[i].phase == TouchPhase.Ended || m_Touches[i].phase == TouchPhase.Canceled){
							InitTrigger();
							break;
						}
					}
				}
			}

			if(m_Player.Status == Character.CharacterStatus.Walk){
				InitTrigger();
			}
		}

		// Runs even with no touches, so every slot is reset to 0 then; each slot grows by
		// deltaTime per call while a touch with that finger id exists.
		for (int i = 0; i < m_TouchesTime.Length ;i++) {
			bool isControl = false;
			for (int ii = 0; ii < m_Touches.Length; ii++) {
				if(m_Touches[ii].fingerId == i){
					isControl = true;
				}
			}
			if(isControl){
				m_TouchesTime[i] += Time.deltaTime;
			}else{
				m_TouchesTime[i] = 0;
			}

		}
	}

	/// <summary>
	/// 長押し用のデータを初期化
	/// </summary>
	public void InitTrigger(){
		m_Player.JumpTrigger = false;
	}
	#endregion

	private void OnPress(bool press){
		if(m_Status != Status.FirstLock && m_Status != Status.TutorialJumpLock){

			PlayerCharacter player = GameManager.Instance.Player;
			if(press){
				if(!player.JumpTrigger){
					if(player.Status == Character.CharacterStatus.Walk){
						
						// The touch position is only refreshed when a jump starts from walking;
						// JumpTypeCallback uses it to place the tap effect.
						m_TouchPos = UICamera.currentTouch.pos;
					}
					player.Jump();
				}
			}else{
				if(player.JumpTrigger){
					player.JumpTrigger = false;
				}
			}
		}
	}
    #region PUBLIC_FUNC

	/// <summary>
	/// オブジェクトが有効になった時の処理
	/// </summary>
	void OnEnable(){
		m_GameOverTimer = 0;
		// 最初はロック状態からスタート
		m_Status = Status.FirstLock;
		m_Timer = 0;
		if(StatusManager.Instance != null){
			// Outside Tutorial1 there is no lock at all: status goes straight to Normal, the tap
			// icon is hidden and the jump limit is removed.
			if(StatusManager.Instance.PlayCounterManager.Mode != PlayCounterManager.PlayMode.Tutorial1){
				if(m_TapIconAnimation.gameObject.activeSelf){
					m_TapIconAnimation.gameObject.SetActive(false);
				}

				GameManager.Instance.Player.LimitJumpMode = PlayerCharacter.LimitJumpType.Non;

				// 1P　2Pならチュートリアルは無し
				m_Status = Status.Normal;
			}
			// Registers the jump callback each time the object is enabled, replacing any earlier
			// one.
			GameManager.Instance.Player.H_JumpTypeCallback = JumpTypeCallback;
		}
	}

	/// <summary>
	/// Setup this instance.
	/// </summary>
	public void Setup(){
		m_GameOverTimer = 0;
		// 最初はロック状態からスタート
		m_Status = Status.FirstLock;
		m_Timer = 0;

		SetupTutorial();
	}

	/// <summary>
	/// チュートリアル用の初期化
	/// </summary>
	public void SetupTutorial(){
		if(StatusManager.Instance != null){
			// In Tutorial1, restarts the tap icon on the short-tap prompt and limits the player to
			// short jumps.
			if(StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1){
				m_TapIconAnimation.Reset();
				if(!m_TapIconAnimation.gameObject.activeSelf){
					m_TapIconAnimation.gameObject.SetActive(true);
				}
				m_TapIconAnimation.StartAnimation( TapIconAnimation.Status.ShortTapWaiting);
				GameManager.Instance.Player.LimitJumpMode = PlayerCharacter.LimitJumpType.JumpS;
			}else{
				if(m_TapIconAnimation.gameObject.activeSelf){
					m_TapIconAnimation.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// プレイヤーがジャンプしたときのコール
	/// </summary>
	private void JumpTypeCallback(PlayerCharacter.JumpType type,bool isLanding){
		if(!isLanding){
			if(type == PlayerCharacter.JumpType.Jump_S){
				m_Effect.JumpStart( m_TouchPos );
			}else if(type == PlayerCharacter.JumpType.Jump_L){
				m_Effect.ChangeLongJump();
			}
		}

		// 着地して、最初の1ジャンプを終了したかどうかを見る
		if(m_Status != Status.Normal){
			if(isLanding){
				JumpLock();
			}
		}

		if(GameManager.Instance.Status == GameManager.GameStatus.Game){
			m_GameOverTimer = 0;
		}else{
			m_GameOverTimer += Time.deltaTime;
		}
	}

	/// <summary>
	/// チュートリアルのジャンプコントロールを行う
	/// </summary>
	private void JumpLock(){
		if(StatusManager.Instance != null){
			if(StatusManager.Instance.PlayCounterManager.Mode == PlayCounterManager.PlayMode.Tutorial1){
				if(m_Status == Status.JumpS){
					// Example with default values: a short jump peaking at 11 moves on after a 0.4
					// s lock; one peaking at 10 repeats the short-jump step.
					if(GameManager.Instance.Player.MaxHeight > m_fJumpSLockRecord){
						m_Status = Status.TutorialJumpLock;
						m_Timer = 0;
						GameManager.Instance.Player.LimitJumpMode = PlayerCharacter.LimitJumpType.JumpL;
						m_TapIconAnimation.StartAnimation(TapIconAnimation.Status.LongTapWaiting);
					}
				}else if(m_Status == Status.JumpL){

					// 短ボタンを押しただけ縛り解除
					GameManager.Instance.Player.LimitJumpMode = PlayerCharacter.LimitJumpType.Non;

					// 長ボタンを押さなければチュートリアル終了
					if(GameManager.Instance.Player.MaxHeight >= m_fTutorialEndRecord){
						m_TapIconAnimation.gameObject.SetActive(false);
						m_Status = Status.Normal;
					}
				}
			}
		}
	}


	/// <summary>
	/// 入力がアプリに渡されているかどうかのデータ
	/// </summary>
	private const int			Press_InputLogSize = 10;
	private bool[]				m_InputPressLog = new bool[Press_InputLogSize];
	private int					m_PressLogCurrentIndex = 0;
	/// <summary>
	/// Ring buffer of the last ten press samples, one per InputKeyAction call; the index wraps from
	/// 9 back to 0.
	/// </summary>
	private void InputPressLoging(bool press){
		m_InputPressLog[m_PressLogCurrentIndex] = press;
		m_PressLogCurrentIndex++;
		if(m_PressLogCurrentIndex >= m_InputPressLog.Length){
			m_PressLogCurrentIndex = 0;
		}
	}
	/// <summary>
	/// Inputs the key action.
	/// </summary>
	private void InputKeyAction(){
		if(Input.GetKeyDown(KeyCode.Escape)){
		}
		PlayerCharacter player = GameManager.Instance.Player;
		if(Input.GetMouseButton(0) || 0 < Input.touchCount){
			InputPressLoging(true);

			// ジャンプトリガが起動しない条件を作る
			bool isBreakTriggerJump = true;
			// If all ten samples are true, the press has been held for ten calls in a row and no
			// new jump is started.
			for (int i = 0; i < m_InputPressLog.Length; i++) {
				if(!m_InputPressLog[i]){
					isBreakTriggerJump = false;
					break;
				}
			}

			bool isJumpSaki = player.AnimationManager.GetBool("IsJump");
			// Otherwise it jumps only when the animator's IsJump flag is off, so a held press does
			// not restart a jump in progress.
			if(!isJumpSaki && !isBreakTriggerJump){
				player.Jump();
			}
		}else{
			// Letting go logs false, which lets the next press jump again, and clears the player's
			// jump trigger.
			InputPressLoging(false);
			player.JumpTrigger = false;
		}
	}
	#endregion
}
