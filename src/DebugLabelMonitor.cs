/*
 * Debug overlay that shows play counts from StatusManager's PlayCounterManager. The label is shown
 * while a lock counter is set (anything but -1) or the O-key toggle is on, and hidden otherwise.
 * The last shown counts are cached, so the label text is rebuilt only when either count changes.
 */
using UnityEngine;

public class DebugLabelMonitor : MonoBehaviour {

	[SerializeField] private UILabel m_PlayCounterLabel;

	private bool m_isShowPlayCount = false;

	void	Start()
	{
		
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.O))
		{
			m_isShowPlayCount = !m_isShowPlayCount;
		}
		
		if (StatusManager.Instance.PlayCounterManager.LockPlayCounter != -1 || m_isShowPlayCount)
		{
			int playCount = StatusManager.Instance.PlayCounterManager.PlayCounter;
			int activePlayCount = StatusManager.Instance.PlayCounterManager.ActivePlayCount();
			// When the label is first shown, its text is written without checking the cache,
			// because the cache may hold counts from before the label was hidden.
			if (!m_PlayCounterLabel.gameObject.activeSelf)
			{
				m_PlayCounterLabel.gameObject.SetActive(true);
				m_PlayCounterLabel.text = "プレイ回数 : " + activePlayCount + " \nプレイ終了回数 : " + playCount;
				m_iPlayCount = playCount;
				m_iActivePlayCount = activePlayCount;
			}
			else if (m_iPlayCount != playCount || m_iActivePlayCount != activePlayCount)
			{
				m_iPlayCount = playCount;
				m_iActivePlayCount = activePlayCount;
				m_PlayCounterLabel.text = "プレイ回数 : " + activePlayCount + " \nプレイ終了回数 : " + playCount;
			}
		}
		else if (m_PlayCounterLabel.gameObject.activeSelf)
		{
			m_PlayCounterLabel.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// These cache the counts last written to the label and are compared against the live counts
	/// every frame.
	/// </summary>
	private int m_iPlayCount = 0;
	private int m_iActivePlayCount = 0;
}
