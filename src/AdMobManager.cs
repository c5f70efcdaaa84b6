/*
 * Owns three AdMobHelper instances, one per AdKind, and routes load, show and readiness calls to
 * one of them chosen by an index and the configured Mode. The listener delegates set on the
 * manager are copied into the chosen helper each time Load or ShowInterstitial runs, so a listener
 * set later reaches a helper only on its next call. Test mode is copied into the helpers when they
 * are built and also pushed to any that already exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdMobManager : MonoBehaviour {

	// Enum
	public enum Mode{
		SingleAd,
		TripleAd,
		MultiAd,
	}

	public enum AdKind{
		Text,
		Movie,
		Photo,
	}

	// SerializeField
	[SerializeField] private string		m_AndroidTextID;
	[SerializeField] private string		m_AndroidMovieID;
	[SerializeField] private string		m_AndroidPhotoID;
	[SerializeField] private string		m_iOSTextID;
	[SerializeField] private string		m_iOSMovieID;
	[SerializeField] private string		m_iOSPhotoID;
	[SerializeField] private string[] 	m_TestDevices;   
	[SerializeField] private Mode	 	m_Mode;

	// Const
	private AdKind	m_AdKind;

	// Inner varibales
	private bool						  m_isTestMode;	// Testフラグ
	private List<AdMobHelper>  			  m_AdMobHelpers;

	private AdMobHelper.AdMobLoaded  	  m_OnAdMobLoaded;
	private AdMobHelper.AdMobOpened  	  m_OnAdMobOpened;
	private AdMobHelper.AdMobClosed  	  m_OnAdMobClosed;
	private AdMobHelper.AdMobLoadFailed   m_OnAdMobLoadFailed;

	#region get method
	/// <summary>
	/// Both name lookups return an empty string for a value outside their enum, for example
	/// (Mode)5.
	/// </summary>
	public static string GetModeToString(Mode mode){
		if (mode == Mode.SingleAd) {
			return "SingleAd";
		} else if (mode == Mode.TripleAd) {
			return "TripleAd";
		}else if(mode == Mode.MultiAd){
			return "MultiAd";
		}
		return string.Empty;
	}
	public static string GetAdKind(AdKind kind){
		if (kind == AdKind.Text) {
			return "Text";
		} else if (kind == AdKind.Movie) {
			return "Movie";
		} else if (kind == AdKind.Photo) {
			return "Photo";
		}
		return string.Empty;
	}
	public AdMobHelper.AdMobLoaded OnAdMobLoaded{
		set{
			m_OnAdMobLoaded = value;
		}
	}
	public AdMobHelper.AdMobOpened OnAdMobOpened{
		set{
			m_OnAdMobOpened = value;
		}
	}
	public AdMobHelper.AdMobClosed OnAdMobClosed{
		set{
			m_OnAdMobClosed = value;
		}
	}
	public AdMobHelper.AdMobLoadFailed OnAdMobLoadFailed{
		set{
			m_OnAdMobLoadFailed = value;
		}
	}
	/// <summary>
	/// The setter also reaches helpers only if Awake has already built them; if it runs earlier,
	/// Awake copies m_isTestMode into each helper instead, so either order leaves them in step.
	/// </summary>
	public bool IsTestMode{
		set{
			m_isTestMode = value;
			if(m_AdMobHelpers != null){
				for (int i = 0; i < m_AdMobHelpers.Count; i++) {
					m_AdMobHelpers[i].IsTestMode = value;
				}
			}
		}
	}
	#endregion get method
	// Helper
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake () {
		// Helpers are added in Text, Movie, Photo order, so a list index equals the AdKind value
		// cast to int: Movie is 1 and finds the Movie helper.
		m_AdMobHelpers = new List<AdMobHelper>();

		AdMobHelper helper;
		helper = new AdMobHelper(m_AndroidTextID, m_iOSTextID);
		helper.AdKind = AdKind.Text;
		helper.IsTestMode = m_isTestMode;
		helper.TestDevices = m_TestDevices;
		m_AdMobHelpers.Add(helper);

		helper = new AdMobHelper(m_AndroidMovieID, m_iOSMovieID);
		helper.AdKind = AdKind.Movie;
		helper.IsTestMode = m_isTestMode;
		helper.TestDevices = m_TestDevices;
		m_AdMobHelpers.Add(helper);

		helper = new AdMobHelper(m_AndroidPhotoID, m_iOSPhotoID);
		helper.AdKind = AdKind.Photo;
		helper.IsTestMode = m_isTestMode;
		helper.TestDevices = m_TestDevices;
		m_AdMobHelpers.Add(helper);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#region AdMob's methods
	private void Init(){
	}
	/// <summary>
	/// Only the loaded and load-failed delegates are handed over here; the opened and closed ones
	/// reach the helper in ShowInterstitial.
	/// </summary>
	public void Load( int index = 0){

		AdMobHelper helper = GetHelper(index); 
		if (helper != null) {
			helper.OnAdMobLoaded	 = m_OnAdMobLoaded;
			helper.OnAdMobLoadFailed = m_OnAdMobLoadFailed;
			helper.Load();
		}
	}
	/// <summary>
	/// Returns true whenever a helper exists for the index, even if the helper then declines to
	/// show because its ad is not loaded.
	/// </summary>
	public bool ShowInterstitial(int index = 0){
		AdMobHelper helper = GetHelper(index);
		if (helper != null) {
			helper.OnAdMobLoaded	 = m_OnAdMobLoaded;
			helper.OnAdMobLoadFailed = m_OnAdMobLoadFailed;
			helper.OnAdMobClosed	 = m_OnAdMobClosed;
			helper.OnAdMobOpened	 = m_OnAdMobOpened;
			helper.ShowInterstitial();
			return true;
		}
		return false;
	}
	public bool IsReadyShow(int index = 0){
		AdMobHelper helper = GetHelper(index);
		if (helper != null) {
			return helper.IsReady;
		}
		return false;
	}
	/// <summary>
	/// SingleAd ignores index and always returns the Text helper; TripleAd accepts 0 to 2 and
	/// MultiAd accepts up to the list count. An index of 3 or -1 gives null, which makes Load do
	/// nothing and the other callers return false.
	/// </summary>
	private AdMobHelper GetHelper(int index = 0){
		AdMobHelper helper = null;
		if (m_Mode == Mode.SingleAd) {
			helper = m_AdMobHelpers[0];
		} else if (m_Mode == Mode.TripleAd) {
			if (index >= 0 && index < 3) {
				helper = m_AdMobHelpers [index];
			}
		}else if (m_Mode == Mode.MultiAd) {
			if (index >= 0 && index < m_AdMobHelpers.Count) {
				helper = m_AdMobHelpers [index];
			}
		}
		return helper;
	}
	#endregion AdMob's methods
}
