/*
 * Wraps one AdMob interstitial in a small state machine. Load builds a request and subscribes to
 * the ad's events, the load callback moves the state to Loaded, and ShowInterstitial displays the
 * ad only in that state. When the ad closes or fails to load, the handlers are detached, the ad is
 * destroyed and the state returns to None, so the next Load starts afresh. Callers learn of each
 * step through delegates they assign beforehand, while the leaving-application event is only
 * logged.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobHelper
{
	// Events
	public delegate void AdMobLoaded (AdMobHelper helper);
	public delegate void AdMobOpened (AdMobHelper helper);
	public delegate void AdMobClosed (AdMobHelper helper);
	public delegate void AdMobLoadFailed (AdMobHelper helper, System.EventArgs e);

	// Main variables
	private InterstitialAd m_InterstitialAd;
	private AdRequest m_Request;

	// Events variables
	private AdMobLoaded m_OnAdMobLoaded;
	private AdMobOpened m_OnAdMobOpened;
	private AdMobClosed m_OnAdMobClosed;
	private AdMobLoadFailed m_OnAdMobLoadFailed;

	// External variables
	private string m_AndroidID;
	private string m_iOSID;
	private bool m_isTestMode;

	// Const variables
	private AdMobManager.AdKind m_AdKind;

	// Inner varibales
	private Status m_Status;
	// Test用端末ID
	private string[] m_TestDevices;

	/// <summary>
	/// None means no ad object exists, Loading means a request is pending, and Loaded means the ad
	/// can be shown; IsReady is true only in Loaded.
	/// </summary>
	private enum Status
	{
		None,
		Loading,
		Loaded,
	}
	
	public AdMobHelper ()
	{
	}

	public AdMobHelper (string androidID, string iOSID)
	{
		m_AndroidID = androidID;
		m_iOSID 	= iOSID;
	}
	#region get method
	public string AndroidID{
		set{
			m_AndroidID = value;
		}
		get{
			return m_AndroidID;
		}
	}
	public string IOSID{
		set{
			m_iOSID = value;
		}
		get{
			return m_iOSID;
		}
	}
	public string[] TestDevices{
		set{
			m_TestDevices = value;
		}
		get{
			return m_TestDevices;
		}
	}
	public AdMobLoaded OnAdMobLoaded{
		set{
			m_OnAdMobLoaded = value;
		}
		get{
			return m_OnAdMobLoaded;
		}
	}
	public AdMobOpened OnAdMobOpened{
		set{
			m_OnAdMobOpened = value;
		}
		get{
			return m_OnAdMobOpened;
		}
	}
	public AdMobClosed OnAdMobClosed{
		set{
			m_OnAdMobClosed = value;
		}
		get{
			return m_OnAdMobClosed;
		}
	}
	public AdMobLoadFailed OnAdMobLoadFailed{
		set{
			m_OnAdMobLoadFailed = value;
		}
		get{
			return m_OnAdMobLoadFailed;
		}
	}
	public bool IsReady{
		get{
			return m_Status == Status.Loaded;
		}
	}
	public bool IsTestMode{
		set{
			m_isTestMode = value;
		}
		get{
			return m_isTestMode;	
		}
	}
	public AdMobManager.AdKind AdKind{
		set{
			m_AdKind = value;
		}
		get{
			return m_AdKind;
		}
	}
	#endregion get method
	public void Init(){
	}
	/// <summary>
	/// If an ad is already loaded, Load only re-raises the loaded callback, so a caller waiting on
	/// it still gets notified.
	/// </summary>
	public void Load(){
		string id = m_AndroidID;
		// Loaded
		if (m_Status == Status.Loaded) {
			if(m_OnAdMobLoaded != null){
				m_OnAdMobLoaded (this);
			}
		}
		// Load
		else if (m_Status == Status.None) {
			// The state is set to Loading before the request, so a second Load while it is pending
			// matches neither branch and does nothing.
			m_Status = Status.Loading;
			
			// The ad unit id passed here is m_AndroidID; m_iOSID is not read in this method.
			m_InterstitialAd = new InterstitialAd (id);
			
			var builder = new AdRequest.Builder ();
			// In test mode the request registers "SIMULATOR" and then every configured test device
			// id; a null TestDevices array adds only the first.
			if(m_isTestMode){
				builder.AddTestDevice ("SIMULATOR");
				if(m_TestDevices != null){
					for (int i = 0; i < m_TestDevices.Length; i++) {
						builder.AddTestDevice(m_TestDevices[i]);
					}
				}
			}
			m_Request = builder.Build ();
			
			// Each Load subscribes these five handlers on a new ad object, and both the
			// failed-load and closed paths remove all five before destroying it.
			m_InterstitialAd.OnAdOpening 			+= Ad_OnOpened;
			m_InterstitialAd.OnAdClosed 			+= Ad_OnClosed;
			m_InterstitialAd.OnAdLoaded 			+= Ad_OnLoaded;
			m_InterstitialAd.OnAdFailedToLoad		+= Ad_OnFailedToLoad;
			m_InterstitialAd.OnAdLeavingApplication	+= Ad_OnLeftApplication;

			m_InterstitialAd.LoadAd(m_Request);
		}
	}
	
	private void Ad_OnLoaded (object sender, System.EventArgs e){
		Debug.Log ("AdMob Loaded");
		m_Status = Status.Loaded;
		
		if(m_OnAdMobLoaded != null){
			m_OnAdMobLoaded (this);
		}
	}
	
	private void Ad_OnOpened (object sender, System.EventArgs e){
		Debug.Log ("AdMob Opened");
		if(m_OnAdMobOpened != null){
			m_OnAdMobOpened (this);
		}
	}
	private void Ad_OnFailedToLoad(object sender, System.EventArgs e){
		
		// Detaching before Destroy keeps late events from the discarded ad away from this helper,
		// and resetting to None lets the failure listener call Load again straight away.
		if (m_InterstitialAd != null) {
			m_InterstitialAd.OnAdOpening 				-= Ad_OnOpened;
			m_InterstitialAd.OnAdClosed 				-= Ad_OnClosed;
			m_InterstitialAd.OnAdLoaded 				-= Ad_OnLoaded;
			m_InterstitialAd.OnAdFailedToLoad			-= Ad_OnFailedToLoad;
			m_InterstitialAd.OnAdLeavingApplication		-= Ad_OnLeftApplication;
			m_InterstitialAd.Destroy();
			m_InterstitialAd 		= null;
		}
		m_Status = Status.None;
		Debug.Log("AdMob FailedToLoad");
		
		if(m_OnAdMobLoadFailed != null){
			m_OnAdMobLoadFailed (this, e);
		}
	}
	
	private void Ad_OnLeftApplication (object sender, System.EventArgs e){
		Debug.Log ("AdMob LeftApplication");
	}
	
	private void Ad_OnClosed(object sender, System.EventArgs e){
		
		Debug.Log ("AdMob OnClosed" + sender.ToString ());
		// The shown ad is torn down after closing, so an interstitial is used once and a fresh
		// Load is needed for the next one.
		m_InterstitialAd.OnAdOpening 				-= Ad_OnOpened;
		m_InterstitialAd.OnAdClosed 				-= Ad_OnClosed;
		m_InterstitialAd.OnAdLoaded 				-= Ad_OnLoaded;
		m_InterstitialAd.OnAdFailedToLoad			-= Ad_OnFailedToLoad;
		m_InterstitialAd.OnAdLeavingApplication		-= Ad_OnLeftApplication;
		
		m_InterstitialAd.Destroy();
		m_InterstitialAd 		= null;
		m_Status = Status.None;

		// As on a failed load, the listener runs once the ad is gone, so it may load the next one.
		if(m_OnAdMobClosed != null){
 
			m_OnAdMobClosed (this);
		}
	}
	
	private void Ad_OnClosing (object sender, System.EventArgs e){
		Debug.Log ("AdMob OnClosing");
	}
	
	public void ShowInterstitial(){
		
		if (m_InterstitialAd != null) {
			// Three checks must pass before Show: an ad object exists, the helper's own state is
			// Loaded, and the SDK reports IsLoaded; otherwise the call only logs or does nothing.
			if(m_Status == Status.Loaded){
				// Check the interstitial has loaded.
				if (m_InterstitialAd.IsLoaded ()) {
					
					// Show the interstitial.
					m_InterstitialAd.Show ();
				} else {
					Debug.Log ("Interstitial is not ready yet.");
				}
			}
		}
	}
}
