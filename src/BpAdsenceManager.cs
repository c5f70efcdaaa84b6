/*
 * Alternates between AdMob and Unity Ads for the continue-screen interstitial and keeps AdMob
 * loaded between shows. Awake takes over the ad manager's singleton slot and its load callbacks,
 * Start triggers the first AdMob load, and each close triggers the next.
 * IsReadyShowContinueAdsence picks the network to use, and ShowContinueInstitial shows it and then
 * flips the starting network for the next call.
 */
using UnityEngine;

public class BpAdsenceManager : MonoBehaviour {

	private static BpAdsenceManager 				s_BpAdsenceManager;
	
	[SerializeField] private AdSenceManager			m_AdSenceManager;
	private int 									m_iResultIndex;
	private int 									m_iContinueIndex;
	private AdSenceManager.AdScenceManagerOnClosed 	m_OnClosed;
	private AdSenceManager.AdScenceManagerOnError	m_OnError;
	/// <summary>
	/// False while an AdMob load is pending; set true when it succeeds or fails, or at once when
	/// AdMob is switched off.
	/// </summary>
	private bool									m_isAdmobLoadEnd;

	public static BpAdsenceManager Instance{
		get{ 
			return s_BpAdsenceManager;
		}
	}

	public bool IsAdmobLoadEnd{
		get{
			return m_isAdmobLoadEnd;
		}
	}

	private void Awake () {
		s_BpAdsenceManager = this;
		
		if (m_AdSenceManager != null) {
			// Clearing the ad manager's static instance leaves this object's Instance as the
			// access point.
			m_AdSenceManager.CanSingleton = false;
			m_AdSenceManager.OnLoaded = Ad_OnLoaded;
			m_AdSenceManager.OnLoadFailed = Ad_OnLoadFailed;
		}
	}
	
	private void Start() {
		LoadAdscence();
	}

	private void Update() {
	}

	/// <summary>
	/// Loads the adscence.
	/// </summary>
	public void LoadAdscence(){

		// With AdMob off nothing is requested, so the flag is set true immediately instead of
		// waiting for a callback.
		if (m_AdSenceManager.AdMobOn) {
			m_isAdmobLoadEnd = false;
			_LoadAdscence (AdSenceManager.ShowKind.AdMob);
		} else {
			m_isAdmobLoadEnd = true;
		}
	}
	/// <summary>
	/// Loads the adscence.
	/// </summary>
	/// <param name="kind">Kind.</param>
	private void _LoadAdscence(AdSenceManager.ShowKind kind){
		// Unity Ads has no load step here, so only other kinds are passed on.
		if (kind != AdSenceManager.ShowKind.UnityAd) {
			m_AdSenceManager.LoadAds (kind);
		}
	}

	/// <summary>
	/// Determines whether this instance is ready show continue adsence.
	/// </summary>
	/// <returns><c>true</c> if this instance is ready show continue adsence; otherwise, <c>false</c>.</returns>
	public bool IsReadyShowContinueAdsence()
	{
		bool isReady = false;
		// Tries the networks starting from m_iContinueIndex: with an index of 1, Unity Ads is
		// checked first and AdMob second. The first ready one is stored; if neither is ready the
		// index stays and false is returned.
		for (int i = 0; i < 2; i++) {
			int index = (i + m_iContinueIndex) % 2;
			
			if (index == 0) {
				isReady = m_AdSenceManager.IsReadyShow (AdSenceManager.ShowKind.AdMob);
				Debug.Log("isReady:" + isReady);
			} else {
				isReady = m_AdSenceManager.IsReadyShow (AdSenceManager.ShowKind.UnityAd);
				Debug.Log("isReady:" + isReady);
			}
			
			if (isReady) {
				m_iContinueIndex = index;
				break;
			}
		}
		return isReady;
	}
	public bool ShowContinueInstitial(AdSenceManager.AdScenceManagerOnClosed closed, AdSenceManager.AdScenceManagerOnError error){
		
		if (IsReadyShowContinueAdsence()) {
			m_OnClosed = closed;
			m_OnError = error;
			m_AdSenceManager.OnClosed = Ad_OnClose;
			m_AdSenceManager.OnError  = Ad_OnError;
			if (m_iContinueIndex == 0) {
				m_AdSenceManager.ShowInstitial (AdSenceManager.ShowKind.AdMob);
			} else {
				m_AdSenceManager.ShowInstitial (AdSenceManager.ShowKind.UnityAd);
			}
			// Moving the index past the network just shown makes the next call try the other
			// network first: after AdMob at 0 it becomes 1.
			m_iContinueIndex = (m_iContinueIndex + 1) % 2;
			BpAnalyticsManager.Instance.SendAdsceneOpen();
			
			return true;
		}
		return false;
	}
	
	
	public void Ad_OnClose(AdSenceManager.ShowKind kind, string status){
		
		// An AdMob load is requested after every close, including a Unity Ads close, before the
		// caller's listener runs.
		LoadAdscence();
		
		if (m_OnClosed != null) {
			m_OnClosed (kind, status);
		}
	}
	
	public void Ad_OnError(AdSenceManager.ShowKind kind, string status){
		
		if (m_OnError != null) {
			m_OnError (kind, status);
		}
	}

	
	public void Ad_OnLoaded(AdSenceManager.ShowKind kind, string status){
		m_isAdmobLoadEnd = true;
	}
	
	public void Ad_OnLoadFailed(AdSenceManager.ShowKind kind, string status){
		m_isAdmobLoadEnd = true;
	}

	public string GetShowKindToString(AdSenceManager.ShowKind kind){
		
		if (m_AdSenceManager != null) {
			return m_AdSenceManager.GetShowKindToString(kind);
		}
		return string.Empty;
	}
}
