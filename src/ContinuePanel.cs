/*
 * Runs the continue prompt. It shows a GagueControl countdown on a label and goes to game over
 * when the gauge runs out or the close button is pressed. It returns to the game once the continue
 * interstitial closes or could not be shown. Update polls both flags each frame, and OnEnable
 * clears them for each showing.
 */
using UnityEngine;

public class ContinuePanel : MonoBehaviour
{
	[SerializeField]
	GagueControl	m_GagueControl;
	[SerializeField]
	UILabelAnimation	m_CountDownLabel;

	private bool	m_isClickContinue;
	private bool	m_isFinishAdsence;
	
	void OnEnable()
	{
		this.m_isClickContinue = false;
		this.m_isFinishAdsence = false;
	}

	void OnDisable()
	{
		this.m_CountDownLabel.SetText(string.Empty, false);
	}

	void Start()
	{
	}

	void Update()
	{
		if (!this.m_isClickContinue)
		{
			if (this.m_GagueControl.IsPlaying)
			{
				// Adding 0.5 before truncating rounds to the nearest second: 2.6 s left shows 3
				// and 2.4 shows 2. SetText runs only when the text changes, once per shown second,
				// and the colour turns red from 3 down.
				float left = this.m_GagueControl.TimeLeft + 0.5f;

				int iLeft = (int)left;
				string text = iLeft + string.Empty;
				if (this.m_CountDownLabel.Label.text != text)
				{
					this.m_CountDownLabel.SetText(text, true);

					if (iLeft <= 3)
					{
						this.m_CountDownLabel.Label.color = Color.red;
					}
					else
					{
						this.m_CountDownLabel.Label.color = Color.white;
					}
				}
			}
			if (this.m_GagueControl.IsAnimationEnd)
			{
				BpAnalyticsManager.Instance.SendContinue(false);
				GameManager.Instance.SetStatus(GameManager.GameStatus.GameOver, false);
			}
		}

		// Set by the ad's closed callback, or when no ad was shown; the Game status is requested
		// on every frame while it stays set.
		if (this.m_isFinishAdsence)
		{
			GameManager.Instance.SetStatus(GameManager.GameStatus.Game, false);
		}
	}

	public void GagueStart()
	{
		this.m_GagueControl.StartAnim();
	}

	public void ContinueAdsence_OnClosed(AdSenceManager.ShowKind kind, string status)
	{
		this.m_isFinishAdsence = true;
	}

	public void ContinueAdsence_OnError(AdSenceManager.ShowKind kind, string status)
	{

	}

	public void OnContinueButtonClick()
	{
		BpAnalyticsManager.Instance.SendContinue(true);
		if (BpAdsenceManager.Instance.ShowContinueInstitial
		(    
			new AdSenceManager.AdScenceManagerOnClosed(ContinueAdsence_OnClosed),
			new AdSenceManager.AdScenceManagerOnError(ContinueAdsence_OnError)
		))
		{
			// Stops the countdown handling, so a gauge running out during the ad does not trigger
			// game over.
			m_isClickContinue = true;
		}
		else
		{
			this.m_isFinishAdsence = true;
		}
	}

	public void OnCloseButtonClick()
	{
		BpAnalyticsManager.Instance.SendContinue(false);
		GameManager.Instance.SetStatus(GameManager.GameStatus.GameOver, false);
	}
}
