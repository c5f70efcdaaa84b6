/*
 * Flags a penalty when the player stays still too long during play. While the ground height
 * matches the previous frame and no item event runs, elapsed time adds up; once it reaches the
 * player's WaitOverTime, IsPenaltyTrigger turns true and stays true until a reset.
 */
using UnityEngine;

/// <summary>
/// ペナルティートリガー
/// </summary>
public class PenaltyTrigger : MonoBehaviour
{
		PlayerCharacter	m_Player;
		float			m_TotalCntTime = 0.0f;
		bool 			IsPenaltyTriggerData = false;

		[SerializeField] SubCharacter[] m_Chasers = null;

		public bool IsPenaltyTrigger {
				get {
						return IsPenaltyTriggerData;
				}
				set {
						this.IsPenaltyTriggerData = value;
				}
		}
	
		private float m_beforePosH = 0.0f;
		// Use this for initialization
		void Awake ()
		{
				m_Player = transform.GetComponent<PlayerCharacter> ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (GameManager.Instance.Status == GameManager.GameStatus.Game) {
						// The heights are compared as exact floats. Any height change, a running
						// item event or leaving the Game status zeroes the timer and clears the
						// flag.
						if (m_beforePosH == m_Player.GroundPos.y && m_Player.EventState == PlayerCharacter.ItemEvent.Non) {
								m_TotalCntTime += Time.deltaTime;

								//待機時間
								if (m_Player.WaitOverTime <= m_TotalCntTime && !IsPenaltyTrigger) {
										IsPenaltyTrigger = true;
								}
						} else {
								PenaltyTriggerReset ();
						}
						m_beforePosH = m_Player.GroundPos.y;
				} else {
						PenaltyTriggerReset ();
				}
		}
	
		void PenaltyTriggerReset ()
		{
				m_TotalCntTime = 0.0f;
				IsPenaltyTrigger = false;
		}
}
