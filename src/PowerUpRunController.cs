/*
 * Runs the power-up run item event as a state machine driven by the callbacks of the player's
 * power-up effect. EventStart pauses the stage and starts the effect. The effect's start callback
 * moves the state to PowerUpRun and resumes play, and its end callback moves it to SafePosMove. In
 * either of those states UpdateMove carries the player along the stage until it lands on the floor
 * collider, which starts the shrink phase; when the end effect finishes, EventPowerUpRunFinish
 * returns the state to Non and restores the player. Bananas picked up during the run restart the
 * effect through EventUpDate.
 */
using UnityEngine;

/// <summary>
/// パワーアップ走行
/// </summary>
public class PowerUpRunController : PlayerEventController
{
		private enum State
		{
				Non = 0,   //なし
				Bigger,	//大きくなる加算フェーズ
				Smaller,	 //小さくなる減算フェーズ
				PowerUpRun,	//パワーアップ走行
				SafePosMove,	//安全な位置へ移動
				Finish,
		}

		/// <summary>
		/// Bananas waiting to become run time; each one adds PowerUpTime to the next effect
		/// duration.
		/// </summary>
		private int m_BananaRestCount;//バナナ待機カウンター
		private RaycastHit m_hs = new RaycastHit ();
		private State m_State;//状態遷移用


		public int BananaRestCount {
				get {
						return m_BananaRestCount;
				}
				set {
						 m_BananaRestCount = value;
				}
		}
	
		// Use this for initialization
		public override void EventStart ()
		{
				GameManager.Instance.AudioManager.StopAudio ("Game");
				GameManager.Instance.AudioManager.PlayAudio ("Banana", -1);

				m_Player.PowerUpEffect.H_RunStartEvent = EventPowerUpRunStart;
				m_Player.PowerUpEffect.H_RunEndEvent = EventPowerUpRunSafePosMove;
				// The duration is read before the Non branch zeroes the count, so the count must
				// be set before EventStart: with PowerUpTime 5 and a count of 2 the effect lasts
				// 10. The handlers are hooked before StartEffect so that its callbacks reach this
				// controller.
				m_Player.PowerUpEffect.StartEffect (m_Player.PowerUpTime *(m_BananaRestCount));

				// Only a fresh start in state Non makes the player invulnerable, plays the start
				// animation frozen at speed 0 and pauses the stage; a call during an active run
				// only restarts the effect.
				if (m_State == State.Non) {
						m_BananaRestCount = 0;
						m_State = State.Bigger;
						m_Player.ImmortalMode = true;//無敵にする
						m_Player.AnimationManager.SetBool ("IsFindBanana",false);
						m_Player.AnimationManager.SetBool ("IsInvincible",true);


						GameManager.Instance.AudioSEManager.PowerUpSE.Stop ();
						GameManager.Instance.AudioSEManager.PowerUpSE.Play ();

						m_Player.AnimationManager.Play ("Gri_invincible_start");//開始アニメーション再生
						m_Player.AnimationManager.Animator.speed = 0;

						GameManager.Instance.Stage.OnPause (true);
				}
		
				m_Player.EventState = PlayerCharacter.ItemEvent.PowerUpRun;//プレイヤーステータス更新

		}

		/// <summary>
		/// Bananas picked up since the last frame restart the effect with a duration of PowerUpTime
		/// times their number; the count is then cleared, so each pickup restarts the effect once.
		/// </summary>
		public override void EventUpDate ()
		{
				//取得後バナナとるとリスタートシテ使い続けることが出来る
				if (0 < m_BananaRestCount) {
						m_Player.PowerUpEffect.H_RunStartEvent = EventPowerUpRunStart;
						m_Player.PowerUpEffect.H_RunEndEvent = EventPowerUpRunSafePosMove;

						m_Player.PowerUpEffect.StartEffect (m_Player.PowerUpTime * (m_BananaRestCount));

						m_BananaRestCount = 0;
				}
		}

		//独自のアップデート
		public void UpdateMove (float wSpeed)
		{
				// Moves the player only in PowerUpRun and SafePosMove; other states leave position
				// and rotation alone. Each call advances wSpeed along the stage and turns the
				// player to minus the angle of the advanced position around the world Y axis: at x
				// 0, z 5 Atan2 gives 90 degrees and the yaw becomes -90.
				if (m_State == State.PowerUpRun || m_State == State.SafePosMove) {

						//前に進む分の加算値
						float gap = wSpeed;

						//指定した値進ませた位置
						Vector3 movedPos = GameManager.Instance.Stage.GetMovedPosition (transform.position, gap);

						//指定した値進ませた位置から下に地面があるかチェック
						bool iscd = false;
						// The downward ray starts at the advanced position, reaches 6 units and
						// hits only stage-layer colliders.
						float rayHight = 6.0f;
						iscd = Physics.Raycast (movedPos, Vector3.down, out m_hs, rayHight, LayerMasks.Stage);

						// Over a collider named "floorCollider" the player snaps to the hit point,
						// and the character model's local height drops by 9.8 times the frame
						// delta, never below 0: 0.5 with a delta of 0.02 becomes 0.304. Anywhere
						// else the player follows the lane position.
						if (iscd && m_hs.collider.name == "floorCollider") {
								//地面までの距離を縮める処理　加算量を定義
								float oneSecond = GameManager.Instance.DeltaTime;
								GameObject p_CharacterBaseObject = m_Player.CharacterBaseObject;
								//高さ（Y）
								float beforeY = p_CharacterBaseObject.transform.localPosition.y;
								beforeY -= 9.8f * oneSecond;
								if (beforeY < 0) {
										beforeY = 0;
								}
								p_CharacterBaseObject.transform.localPosition = new Vector3 (p_CharacterBaseObject.transform.localPosition.x, beforeY, p_CharacterBaseObject.transform.localPosition.z);

								//座標は真下のヒット座標
								m_Player.transform.position = m_hs.point;

								//地面の座標を更新
								m_Player.GroundPos = m_Player.transform.position;

								//セーフポジションに移動時の終了処理
								if (m_State == State.SafePosMove) {
										// Reaching the floor while heading to the safe position is
										// the only path into the shrink phase.
										PowerUpRunSafePosMoveFinish ();

								}
						} else {
								//レーン走行
								m_Player.transform.position = movedPos;

								//地面の座標を更新
								m_Player.GroundPos = m_Player.transform.position;
						}

						//回転用
						float radah = Mathf.Atan2 (movedPos.z, movedPos.x);					
						//回転
						m_Player.transform.rotation = Quaternion.Euler (0, -radah * Mathf.Rad2Deg, 0);
				}
		}


		/// <summary>
		/// イベント開始
		/// </summary>
		public void EventPowerUpRunStart ()
		{
				// The state check makes repeated start callbacks harmless: only the first one
				// resumes the animation and unpauses the stage.
				if (m_State != State.PowerUpRun) {
						if (m_Player.EventState !=  PlayerCharacter.ItemEvent.PowerUpRun) {
								m_Player.EventState =  PlayerCharacter.ItemEvent.PowerUpRun;
						}

						m_State = State.PowerUpRun;
						m_Player.AnimationManager.Animator.speed = 1;//アニメーション開始
						GameManager.Instance.Stage.OnPause (false);						

						if (m_Player.ReEntryEventState !=  PlayerCharacter.ItemEvent.PowerUpRun) {
						}
				}
		}


		public void EventPowerUpRunSafePosMove ()
		{
				m_State = State.SafePosMove;
		}

		//セーフポジションに移動時の終了処理
		private void PowerUpRunSafePosMoveFinish ()
		{
				// Runs once per run, because the Smaller state blocks repeats and also stops
				// UpdateMove from moving the player. It freezes the animation, pauses the stage
				// and starts the end effect, whose finish callback leads to EventPowerUpRunFinish.
				if (m_State != State.Smaller) {
						//一時的イベントフラグ戻すを
						m_Player.ItemEventFinishWait (PlayerCharacter.ItemEvent.PowerUpRun);

						//ステート変更
						m_State = State.Smaller;
						//アニメーションストップ
						m_Player.AnimationManager.Animator.speed = 0;

						//エフェクト終了
						m_Player.PowerUpEffect.H_FinishEvent = EventPowerUpRunFinish;
						m_Player.PowerUpEffect.EndEffectStart ();

						GameManager.Instance.AudioSEManager.PowerDownSE.Stop ();
						GameManager.Instance.AudioSEManager.PowerDownSE.Play ();

			
						GameManager.Instance.Stage.OnPause (true);
				}

		}


		/// <summary>
		/// イベント終了
		/// </summary>
		public void EventPowerUpRunFinish ()
		{
				m_State = State.Non;
				EventFinish ();
		}

		/// <summary>
		/// Undoes the start: it restores the default scale and animation speed, removes
		/// invulnerability, unpauses the stage and tells the player the event has ended.
		/// </summary>
		public override void EventFinish ()
		{
				m_Player.transform.localScale = m_Player.DefaultScale;
				m_Player.AnimationManager.Animator.speed = 1;

				m_Player.ImmortalMode = false;//無敵解除
				m_Player.AnimationManager.SetBool ("IsInvincible",false);

				GameManager.Instance.Stage.OnPause (false);
				m_Player.ItemEventFinish (PlayerCharacter.ItemEvent.PowerUpRun);
		}
	
		public override void Reset ()
		{
				m_State = State.Non;
				m_BananaRestCount = 0;

				// The effect is reset only when a player is assigned.
				if (null != m_Player) {
						m_Player.PowerUpEffect.Reset ();		
				}
		}
}
