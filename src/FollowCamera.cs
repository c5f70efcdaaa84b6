/*
 * Drives the main camera as a state machine in LateUpdate, which runs after every Update of the
 * frame. Title copies the player's title camera. A delayed StartCamera switches to Start, which
 * eases the camera behind the player, and a second later StartGame switches to Game, which trails
 * the player at a distance eased toward a height derived from the field of view. When the player
 * dies the camera zooms to the player's game-over camera and the main wipe mask is enabled; Reset
 * returns everything to the title setup.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public enum CameraStatus {
		Title,
		Start,
		Game,
		GameOverZoom,
		GameOverSlideOffset,
		End,
	}

	[SerializeField]
	private Camera m_Camera = null;

	[SerializeField]
	private PlayerCharacter m_TargetPlayer = null;

	private CameraStatus m_Status = CameraStatus.Start;

	private Vector3 m_DefPos = Vector3.zero;

	private Quaternion m_DefQuat = Quaternion.identity;

	[SerializeField]
	private float m_HeightPerDistance = 0.5f;

	// 距離の保存
	private float m_LastDist = 0.0f;

	private float m_GameCameraTime = 0.0f;

	public PlayerCharacter TargetPlayer { 
		get { return m_TargetPlayer; } 
		set { m_TargetPlayer = value; } 
	}

	private float m_FieldOfView = 0.0f;

	private bool m_isContinue = false;

	public bool IsContinue { 
		get { return m_isContinue; } 
		set { m_isContinue = value; } 
	}

	[SerializeField]
	private FadeOutHole m_MainWipeMask = null;

	[SerializeField]
	private WipeWindow m_WipeWindowRoot = null;

	public CameraStatus Status { 
		get { return m_Status; } 
		set { m_Status = value; } }

	[SerializeField]
	private Animator m_Animator = null;

	private float m_WipeRoteteAngles = 0;

	void Awake () {
		m_DefPos = this.transform.position;
		m_DefQuat = this.transform.rotation;
		m_FieldOfView = m_Camera.fieldOfView;

		if (null == m_Animator) {
			m_Animator = this.transform.GetComponent<Animator> ();
		}
	}

	// Use this for initialization
	void Start () {
		var rs = Screen.currentResolution;
		// The float cast keeps the ratio fractional: 1920 by 1080 gives about 1.78, not the
		// integer 1.
		m_Camera.aspect = rs.width / ((float)rs.height);
	}

	// Update is called once per frame
	void Update () {
		
	}

	void LateUpdate () {

		// Only the Game state uses the game manager's delta time; the other states use Unity's
		// frame time.
		float dt = GameManager.Instance.DeltaTime;

		if (m_Status == CameraStatus.Title) {
			this.transform.position = m_TargetPlayer.TitleCamera.transform.position;
			this.transform.rotation = m_TargetPlayer.TitleCamera.transform.rotation;
			m_Camera.fieldOfView = m_TargetPlayer.TitleCamera.fieldOfView;

			if (GameManager.Instance.Status == GameManager.GameStatus.Game) {
				Invoke ("StartCamera", 0.4f);
			}
		} else if (m_Status == CameraStatus.Start) {
			Vector3 startPos = this.transform.position;
			Quaternion startQuat = this.transform.rotation;

			// FOV eases toward the stored default, moving by the gap times the frame time.
			m_Camera.fieldOfView = (m_FieldOfView - m_Camera.fieldOfView) * Time.deltaTime
			+ m_Camera.fieldOfView;

			// The target pose is built on the transform itself: the player's pose, then a local
			// step 2 up and 10 back. The transform is then blended toward it from the saved start
			// pose by five times the frame time.
			this.transform.position = m_TargetPlayer.transform.position;
			this.transform.rotation = m_TargetPlayer.transform.rotation * m_DefQuat;

			var secondQuat = this.transform.rotation;

			this.transform.Translate (0, 
				2, 
				-10);
			
			var secondPos = this.transform.position;

			this.transform.position = Vector3.Slerp (startPos, secondPos, Time.deltaTime * 5);

			this.transform.rotation = Quaternion.Slerp (startQuat, secondQuat, Time.deltaTime * 5);

			m_LastDist = new Vector3 (this.transform.position.x, 0, this.transform.position.z).magnitude;

			m_GameCameraTime = 0;

		} else if (m_Status == CameraStatus.Game) {
			
			// Power-up runs and super jumps snap the rotation to the player's; otherwise the
			// camera turns a fraction dt * 5 of the way each frame.
			var playerRotate = m_TargetPlayer.transform.rotation * m_DefQuat;

			//移動アイテムの効果時のカメラ処理
			if (m_TargetPlayer.EventState == PlayerCharacter.ItemEvent.PowerUpRun) {

				this.transform.rotation = playerRotate;

			} else if (m_TargetPlayer.EventState == PlayerCharacter.ItemEvent.SuperJump) {
				
				this.transform.rotation = playerRotate;

			} else {
				this.transform.rotation = Quaternion.Slerp (this.transform.rotation, playerRotate, dt * 5);
			}

			// With fov 40 and aspect 1.125 the angle is 45 degrees and tan is 1, so a ground
			// distance x of 20 from the origin gives 20 * 2 + 5 = 45; results below 30 become 30.
			float x = Mathf.Sqrt ((m_TargetPlayer.GroundPos.x) * (m_TargetPlayer.GroundPos.x) + (m_TargetPlayer.GroundPos.z) * (m_TargetPlayer.GroundPos.z));
			float y = m_Camera.fieldOfView * m_Camera.aspect;
			var angle = y / 180.0f * Mathf.PI;
			float height = x / Mathf.Tan (angle) * 2.0f + 5.0f; //カメラの高さを画面サイズから割り出している。 2.0f+...の部分は任意で。
			if (height <= 30.0f) {
				height = 30.0f;
			}

			float savePosY = this.transform.position.y;

			var startPos = this.transform.position; //動かし始めた位置を記録

			this.transform.position = new Vector3 (0, m_TargetPlayer.GroundPos.y, 0);

			// Steps back by m_LastDist along the camera's own facing and up by 1 plus m_LastDist
			// times m_HeightPerDistance, so a larger distance also raises the camera.
			this.transform.Translate (0, 1 + m_LastDist * m_HeightPerDistance, -m_LastDist, Space.Self);

			var pos = this.transform.position;
			pos.y = savePosY;

			// m_LastDist closes a fraction dt * 3 of its gap to the target height, so the new
			// value only takes effect next frame.
			m_LastDist = (height - m_LastDist) * (dt * 3) + m_LastDist;

			var endPos = this.transform.position;

			// For the first second in Game the move blends from the pre-step position, using the
			// elapsed time as the factor. After that it blends from a point holding last frame's
			// height, which smooths vertical changes.
			var tween = m_GameCameraTime / 1.0f;

			if (tween < 1) {
				this.transform.position = Vector3.Slerp (startPos, endPos, tween);
			} else {
				this.transform.position = Vector3.Slerp (pos, this.transform.position, dt * 3);

				if (true == m_TargetPlayer.SuperJumpMode && true == m_TargetPlayer.IsJumping) {
					this.transform.position = new Vector3 (this.transform.position.x, 
						m_TargetPlayer.CharacterBaseObject.transform.position.y + 7.5f, 
						this.transform.position.z);
				}
			}

			// Enabling the mask starts its FadeOutHole shrink.
			if (m_TargetPlayer.Status == PlayerCharacter.CharacterStatus.Die) {
				m_Status = CameraStatus.GameOverZoom;

				if (null != m_MainWipeMask) {
					m_MainWipeMask.gameObject.SetActive (true);
				}
			}

			m_GameCameraTime += dt;
		} else if (m_Status == CameraStatus.GameOverZoom) {

			float speed = 13.0f;

			var camPos = m_TargetPlayer.GameOverCamera.transform.position;
			var camQuat = m_TargetPlayer.GameOverCamera.transform.rotation;

			m_Camera.fieldOfView = (m_TargetPlayer.GameOverCamera.fieldOfView - m_Camera.fieldOfView) * Time.deltaTime
			+ m_Camera.fieldOfView;

			this.transform.position = Vector3.Slerp (this.transform.position, camPos, Time.deltaTime * speed);

			this.transform.rotation = Quaternion.Slerp (this.transform.rotation, camQuat, Time.deltaTime * speed);

			float dist = Vector3.Distance (camPos, this.transform.position);
			// The zoom ends in End once the camera is within 0.01 units of the game-over camera.
			if (0.01f >= dist) {
				m_Status = CameraStatus.End;
			}
		} else if (m_Status == CameraStatus.GameOverSlideOffset) {

			// This is called every frame in this state; WipeWindow's own flag makes the sub wipe
			// open only once.
			m_WipeWindowRoot.SubWipeOpenStart ();

			var angles = this.transform.localEulerAngles;

			float y = 40.0f * Time.deltaTime;

			angles.y += y;
			this.transform.localEulerAngles = angles;

			if (null != m_MainWipeMask) {
				var newAngles = m_MainWipeMask.transform.localEulerAngles;
				newAngles.y -= y;
				m_MainWipeMask.transform.localEulerAngles = newAngles;
			}

			if (Mathf.Abs (Mathf.DeltaAngle (this.transform.eulerAngles.y, m_WipeRoteteAngles)) < 1.0f) {
				m_Status = CameraStatus.End;
			}
		}
	}

	public void Reset () {

		this.transform.position = m_DefPos;
		this.transform.rotation = m_DefQuat;

		m_Status = CameraStatus.Title;

		// Cancelling the pending invokes stops a delay scheduled before the reset from advancing
		// the state afterwards.
		CancelInvoke ("StartGame");
		CancelInvoke ("StartCamera");

		var powerPlayer = GameManager.Instance.Player;

		this.transform.position = powerPlayer.transform.position;
		this.transform.rotation = powerPlayer.transform.rotation * m_DefQuat;

		if (null != m_MainWipeMask) {
			m_MainWipeMask.gameObject.SetActive (false);
			m_MainWipeMask.transform.localEulerAngles = Vector3.zero;
		}
		m_WipeWindowRoot.Reset ();

		Update ();
	}

	private void StartCamera () {
		m_Status = CameraStatus.Start;
		Invoke ("StartGame", 1.0f);
	}

	private void StartGame () {
		m_Status = CameraStatus.Game;
	}

	public void CameraShakeAction () {
		// Shake plays only while the game status is Title.
		if (GameManager.GameStatus.Title == GameManager.Instance.Status) {
			m_Animator.Play ("Shake");
		}
	}
}
