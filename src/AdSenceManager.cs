/*
 * Fronts two ad networks, Unity Ads and AdMob, behind one ShowKind switch for loading, showing and
 * readiness checks. Awake subscribes this object to the AdMob manager's callbacks and to the Unity
 * Ads result callback, and those handlers turn each event into a network kind plus a status string
 * for the listeners set on this object. AdMob shows and readiness checks also depend on the
 * serialized AdMob switch. A static instance is set at construction and can be replaced or cleared
 * through CanSingleton.
 */
using System;
using UnityEngine;

public class AdSenceManager : MonoBehaviour {

	public delegate void AdScenceManagerOnClosed(ShowKind kind, string status);
	public delegate void AdScenceManagerOnError(ShowKind kind, string status);
	public delegate void AdScenceManagerOnLoaded(ShowKind kind, string status);
	public delegate void AdScenceManagerOnLoadFailed(ShowKind kind, string status);

	private static AdSenceManager 					s_AdScenceManager;

	[SerializeField] private bool					m_isAdmobOn;
	[SerializeField] private UnityAdsHelper			m_UnityAdsManager;
	[SerializeField] private AdMobManager			m_AdMobManager;
	private AdScenceManagerOnClosed					m_OnClosed;
	private AdScenceManagerOnError					m_OnError;
	private AdScenceManagerOnLoaded					m_Loaded;
	private AdScenceManagerOnLoadFailed				m_LoadFailed;


	[SerializeField] private bool					m_isTestMode = true;
	
	public enum ShowKind{
		UnityAd,
		AdMob,
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AdSenceManager"/> class.
	/// </summary>
	public AdSenceManager(){
		// The static instance is assigned when the object is constructed, so with several of these
		// the last one built wins until CanSingleton changes it.
		s_AdScenceManager = this;
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AdSenceManager Instance{
		get{ 
			return s_AdScenceManager;
		}
	}
	public AdScenceManagerOnClosed OnClosed{
		set{
			m_OnClosed = value;
		}
		get{
			return m_OnClosed;
		}
	}
	public AdScenceManagerOnError OnError{
		set{
			m_OnError = value;
		}
		get{
			return m_OnError;
		}
	}
	public AdScenceManagerOnLoaded OnLoaded{
		set{
			m_Loaded = value;
		}
		get{
			return m_Loaded;
		}
	}
	public AdScenceManagerOnLoadFailed OnLoadFailed{
		set{
			m_LoadFailed = value;
		}
		get{
			return m_LoadFailed;
		}
	}
	/// <summary>
	/// Setting false clears the static instance whichever object it holds; setting true makes this
	/// object the instance.
	/// </summary>
	public bool CanSingleton{
		set{
			if (value) {
				s_AdScenceManager = this;
			} else {
				s_AdScenceManager = null;
			}
		}
	}
	public bool AdMobOn{
		get{
			return m_isAdmobOn;
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake(){

		// The manager's setters copy these delegates into its helpers only on the next Load or
		// show, so this wiring must run before the first load.
		if (m_AdMobManager != null) {
			m_AdMobManager.IsTestMode  = m_isTestMode;
			m_AdMobManager.OnAdMobLoaded = AdMobManager_OnLoaded;
			m_AdMobManager.OnAdMobOpened = AdMobManager_OnOpened;
			m_AdMobManager.OnAdMobClosed = AdMobManager_OnClosed;
			m_AdMobManager.OnAdMobLoadFailed = AdMobManager_OnLoadFailed;
		}

		if (m_UnityAdsManager != null) {
			m_UnityAdsManager.IsTestMode = m_isTestMode;
			// OnShowResult is static, so only the last assigned handler receives Unity Ads
			// results.
			UnityAdsHelper.OnShowResult = UnityAdsManager_OnShowResult;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Shows the instiial.
	/// </summary>
	public void ShowInstitial(ShowKind kind, AdMobManager.AdKind adKind = AdMobManager.AdKind.Text){
		
		Debug.Log ("ShowInstitial else");
		// For Unity Ads the adKind argument is ignored; for AdMob it is cast to a helper index, so
		// Text shows helper 0.
		if (kind == ShowKind.UnityAd) {
			if (m_UnityAdsManager != null){
				m_UnityAdsManager.ShowAd ();
			}
		} else if (kind == ShowKind.AdMob) {
			if(m_isAdmobOn){
				if (m_AdMobManager != null) {
					m_AdMobManager.ShowInterstitial ((int)adKind);
				}
			}
		}
	}
	
	public void LoadAds(ShowKind kind, AdMobManager.AdKind adkind = AdMobManager.AdKind.Text){
		Debug.Log ("LoadAds");
		// Only AdMob is loaded here, and without checking the AdMob switch; a UnityAd request does
		// nothing.
		if (kind == ShowKind.AdMob) {
			if (m_AdMobManager != null) {
				m_AdMobManager.Load((int)adkind);
			}
		}
	}
	public bool IsReadyShow(ShowKind kind, AdMobManager.AdKind adKind = AdMobManager.AdKind.Text){
		// Returns false when the chosen network's manager is missing or, for AdMob, when the AdMob
		// switch is off.
		if (kind == ShowKind.UnityAd) {
			if (m_UnityAdsManager != null) {
				Debug.Log("IsReadyShow:" + m_UnityAdsManager.IsReadyShow());
				return m_UnityAdsManager.IsReadyShow ();
			}
		} else if (kind == ShowKind.AdMob) {
			if(m_isAdmobOn){
				if (m_AdMobManager != null) {
					Debug.Log("IsReadyShow:" + m_AdMobManager.IsReadyShow ((int)adKind));
					return m_AdMobManager.IsReadyShow ((int)adKind);
				}
			}else{
				return false;
			}
		}

		return false;
	}

	void AdMobManager_OnLoaded(AdMobHelper helper){
		Debug.Log ("AdMob : Load Success");
		if (m_Loaded != null) {
			// The status uses the enum name, for example "AdMob:Movie" for the Movie helper.
			m_Loaded(ShowKind.AdMob, "AdMob:" + helper.AdKind.ToString());
		} else {
			Debug.Log ("m_Loaded is Null");
		}		
	}
	void AdMobManager_OnOpened(AdMobHelper helper){
		Debug.Log ("AdMob : Show Start");
	}
	void AdMobManager_OnClosed(AdMobHelper helper){
		Debug.Log ("AdMob : OnClosed");
		if (m_OnClosed != null) {
			Debug.Log ("AdMob : OnClosed Callback");
			// The status names the finished kind, for example "Finished:Text".
			m_OnClosed (ShowKind.AdMob, "Finished:" + AdMobManager.GetAdKind(helper.AdKind));
		}else{
			Debug.Log ("AdMob : OnClosed Callback error");
		}
	}
	void AdMobManager_OnLoadFailed(AdMobHelper helper, EventArgs e){
		Debug.Log ("AdMob : OnLoadFailed");
		if (m_LoadFailed != null) {
			// The status joins the SDK event text with the kind name, ending for example in ",
			// adKind:Photo".
			m_LoadFailed(ShowKind.AdMob, "error:" + e.ToString() + ", adKind:" + AdMobManager.GetAdKind(helper.AdKind));
		} else {
			Debug.Log ("m_LoadFailed is Null");
		}
	}

	void UnityAdsManager_OnShowResult(UnityEngine.Advertisements.ShowResult result){
		
		// Failed goes to the error listener, while Finished and Skipped both go to the closed
		// listener with "Finished" or "Skipped" as status.
		if(result == UnityEngine.Advertisements.ShowResult.Failed){
			Debug.Log ("Unity : OnShowResult " + GetShowResultToString(result));
			if(m_OnError != null){
				m_OnError(ShowKind.UnityAd, "error:Load Failed");
			}
		}else{
			Debug.Log ("Unity : OnShowResult " + GetShowResultToString(result));
			if(m_OnClosed != null){
				m_OnClosed(ShowKind.UnityAd, GetShowResultToString(result));
			}
		}
	}
	public string GetShowResultToString(UnityEngine.Advertisements.ShowResult result){
		if(result == UnityEngine.Advertisements.ShowResult.Failed){
			return "Failed";
		}else if(result == UnityEngine.Advertisements.ShowResult.Finished){
			return "Finished";
		}else if(result == UnityEngine.Advertisements.ShowResult.Skipped){
			return "Skipped";
		}
		return string.Empty;
	}
	/// <summary>
	/// Any value besides the two defined kinds, such as (ShowKind)2, returns "Nend".
	/// </summary>
	public string GetShowKindToString(ShowKind kind){
		if (kind == ShowKind.UnityAd) {
			return "UnityAd";
		} else if (kind == ShowKind.AdMob) {
			return "AdMob";
		} else {
			return "Nend";
		}
	}
}
