/*
 * Shows the player's jump-input state and the touch gesture's finger data as text on a UILabel
 * every frame while playing and m_IsShow is set. Start falls back to the game manager's player if
 * none was assigned in the inspector, and Update rebuilds the whole string from scratch each
 * frame.
 */
using UnityEngine;
using System.Linq;
using System.Text;

/// <summary>
/// キャラクターデバッグ.
/// </summary>
public class CharacterDebug : MonoBehaviour
{
	[SerializeField]
	private PlayerCharacter m_Player;
	[SerializeField]
	public bool m_IsShow = true;
	[SerializeField]
	private GameTouchGesture m_GameTouchGesture;
	[SerializeField]
	public UILabel m_Text;

	private long m_UsedMemSize = 0;
	private long m_MaxUsedMemSize = 0;
	private long m_CollectMemSize = 0;
	private float m_LastAllocSet = -9999;

	private float m_LastCollectTime = 0;
	private float m_LastCollectNum = 0;
	private float m_CollectDeltaTime = 0;
	private float m_LastCollectDeltaTime = 0;
	private long m_AllocRate = 0;
	private long m_LastAllocMemSize = 0;

	void Start()
	{
		if (null == m_Player)
		{
			m_Player = GameManager.Instance.Player;
		}
	}

	void Update()
	{
		profileStats();
		if (m_IsShow && Application.isPlaying == true)
		{
			drawStats();
		}
	}

	void profileStats()
	{
	}

	void drawStats()
	{
		// m_Player, m_GameTouchGesture and m_Text are read here without null checks, so all three
		// must be set by now.
		var sbText = new StringBuilder();
		sbText.Append("JumpTrigger               ").Append(m_Player.JumpTrigger).AppendLine();
		sbText.Append("JumpTrigger Time :").Append(m_Player.JumpTriggerTime).AppendLine();
		sbText.Append("Frame Count      ").Append(m_Player.FrameCount).AppendLine();
		sbText.Append("JumpAirTimeCntTime :").Append(m_Player.JumpAirTimeCnt).AppendLine();
		sbText.Append("JumpFrameTime :").Append(m_Player.FrameTime).AppendLine();
		sbText.Append("CurrentJumpType      ").Append(m_Player.DBGCurrentJumpType).AppendLine();
		sbText.Append("Change Long Jump    ").Append(m_Player.DBGSwitchJumpLongFlg).AppendLine();
		sbText.Append("FingerID　　　      ").Append(m_GameTouchGesture.FingerID).AppendLine();
		sbText.Append("TouchNum            ").Append(m_GameTouchGesture.TouchNum).AppendLine();
		for (var i = 0; i < m_GameTouchGesture.TouchesTime.Length; i++)
		{
			// Each touch time is printed with four decimals, e.g. 0.5 as 0.5000.
			sbText.Append("T ID:" + i + " : " + m_GameTouchGesture.TouchesTime[i].ToString("0.0000")).AppendLine();
		}
		sbText.Append("Trigger:");
		// The input log is read up to its first -1 entry, which ends the list; entries after it
		// are not printed.
		for (var i = 0; i < m_Player.DBGJumpInputLog.Length; i++)
		{
			if (m_Player.DBGJumpInputLog[i] != -1)
			{
				sbText.Append(" " + m_Player.DBGJumpInputLog[i] + ",");
			}
			else
			{
				break;
			}
		}
		sbText.AppendLine();
		// Every delta-time slot gets a line, and a -1 slot prints only its label with the value
		// left blank.
		for (var i = 0; i < m_Player.DBGJumpDeltaTimeLog.Length; i++)
		{
			sbText.Append("frame " + i + " : ");
			if (m_Player.DBGJumpDeltaTimeLog[i] != -1.0f)
			{
				sbText.Append(m_Player.DBGJumpDeltaTimeLog[i].ToString("0.00000"));
			}
			sbText.AppendLine();
		}

		var lineNum = sbText.ToString().ToList().Where(c => c.Equals('\n')).Count();
		m_Text.text = sbText.ToString();
	}
}
