/*
 * Runs the super jump item event. When the player is on the ground and not yet in super jump mode,
 * it switches the mode on, swaps the model and schedules a jump. On later landings it jumps again
 * while jumps remain, refilling one whenever the player is below MaxHeight minus 14, then restores
 * the normal model and finishes after a short delay. UpdateMove supplies the jump physics: it
 * starts the super jump animation and status on the first airborne frame and overrides gravity for
 * part of the climb.
 */
using UnityEngine;

/// <summary>
/// スーパージャンププレイヤーイベントコントローラ
/// </summary>
public class SuperJumpController : PlayerEventController
{
		private int m_SuperJumpCount = 0;
		private int m_SuperJumpRestCount = 0;
		/// <summary>
		/// Gravity used while the airborne time lies between 0.05 and m_SuperJumpAddForceTime.
		/// </summary>
		private float m_SuperJumpGravity = -65.0f;
		private float m_SuperJumpAddForceTime = 0.6f;


		public int SuperJumpCount {
				get {
						return m_SuperJumpCount;
				}
				set {
						m_SuperJumpCount = value;
				}
		}

		public int SuperJumpRestCount {
				get {
						return m_SuperJumpRestCount;
				}
				set {
						m_SuperJumpRestCount = value;
				}
		}

		public float SuperJumpGravity {
				get {
						return m_SuperJumpGravity;
				}
				set {
						m_SuperJumpGravity = value;
				}
		}

		public float SuperJumpAddForceTime {
				get {
						return m_SuperJumpAddForceTime;
				}
				set {
						m_SuperJumpAddForceTime = value;
				}
		}
	
		/// <summary>
		/// Called directly or by name through Invoke; each jump moves one from the remaining count
		/// to the done count.
		/// </summary>
		private void SuperJump ()
		{
				m_SuperJumpCount++;
				m_SuperJumpRestCount--;

				m_Player.Jump (-30.0f);
		}

		// Use this for initialization
		public override void EventStart ()
		{
				// Does nothing while another item event is running.
				if (m_Player.EventState == PlayerCharacter.ItemEvent.Non) {
						m_Player.EventState = PlayerCharacter.ItemEvent.SuperJump;
						m_Player.ImmortalMode = true;//無敵
				}
		}
	
		// Update is called once per frame
		public override void EventUpDate ()
		{
				/*
		ジャンプ中でないとき
		 ジャンプ中で　ジャンプ回数が全部終わっていた・ジャンプ回数が0以下であった時	

		 */
				if (!m_Player.IsJumping && !m_Player.SuperJumpMode) {
						//オーバーヘイルを抜けたのでよソウ
						m_SuperJumpCount = 0;
		
						m_Player.SuperJumpMode = true;
						m_Player.ImmortalMode = true;//無敵にする

						//モデル切り替え
						m_Player.PlayerModelChenge (PlayerCharacter.ModelMode.SuperJump);

						//ランイベント中でなければなら
						if (m_Player.ReEntryEventState != PlayerCharacter.ItemEvent.SuperJump) {
								GameManager.Instance.AudioManager.StopAudio ("Game");
								GameManager.Instance.AudioManager.PlayAudio ("SJShose", -1);
						}

						//ジャンプ用の回数を持つ
						if (m_Player.MaxHeight - 14 > transform.position.y) {
								m_SuperJumpRestCount++;
								//スーパジャンプ！
								Invoke ("SuperJump", 0.2f);
						} else {
								m_SuperJumpRestCount++;
								//スーパジャンプ！
								Invoke ("SuperJump", 0.3f);
						}
				} else if (m_Player.SuperJumpMode && !m_Player.IsJumping) {
						// Below the height threshold an empty count is refilled to 1, so each
						// landing launches another jump until the player is at or above MaxHeight
						// minus 14.
						if (m_Player.MaxHeight - 14 > transform.position.y && m_SuperJumpRestCount == 0) {
								m_SuperJumpRestCount = 1;//全切り替え前のジャンプ回数をセットして切り替える
						}
						//0空×残りがあるとき
						if (m_SuperJumpCount != 0 && 0 < m_SuperJumpRestCount) {
								//スーパジャンプ！
								SuperJump ();
						} else if (m_SuperJumpRestCount <= 0) {
								//一時的イベントフラグ戻すを
								m_Player.ItemEventFinishWait (PlayerCharacter.ItemEvent.SuperJump);
								//モデルもどす
								m_Player.PlayerModelChenge (PlayerCharacter.ModelMode.Normal);
				
								//フラグ戻すだけやると切り替わらないのでwait入れる
								Invoke ("EventFinish", 0.3f);				
				
						}
				}
		}

		//作成した物理演算
		public void UpdateMove ()
		{
				float deltaTime = GameManager.Instance.DeltaTime;
		
				// Raises the jump height limit to 1000 on every call.
				m_Player.MaxJumpHeightLimit = 1000.0f;
		
				if (m_Player.IsJumping) {
						//最初のジャンプとき
						if (m_Player.JumpAirTimeCnt == 0.0f) {		
								m_Player.CurrentJumpType = PlayerCharacter.JumpType.SuperJump;
								m_Player.AnimationManager.GoriPlayJump (m_Player.CurrentJumpType);
								StatusManager.Instance.AddSuperJumpCount ();
								m_Player.SendJumpStatus (m_Player.CurrentJumpType, false);
						} else if (0.05f < m_Player.JumpAirTimeCnt && m_Player.JumpAirTimeCnt < m_SuperJumpAddForceTime) {
								//コントローラーのジャンプの上昇値を切り替え
								m_Player.Gravity = m_SuperJumpGravity;
						}
				
						m_Player.JumpAirTimeCnt += deltaTime;
				} else if (!m_Player.IsJumping || m_Player.Status == Character.CharacterStatus.Walk) {
						//予備。リセットされてないと、エラーになる
						m_Player.CurrentJumpType = PlayerCharacter.JumpType.Non;
				}
		} 
	
		public override void EventFinish ()
		{
				m_Player.SuperJumpMode = false;
				//イベント終了
				m_Player.ItemEventFinish (PlayerCharacter.ItemEvent.SuperJump);
	
		}
	
		public override void Reset ()
		{	
				// Cancels any SuperJump or EventFinish call still pending from Invoke and clears
				// the remaining jumps; the done count is left as it is.
				CancelInvoke ();
				m_SuperJumpRestCount = 0;
		}
}
