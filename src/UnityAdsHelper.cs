using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads from the "rewardedVideoZone" placement and forwards the show result through a
/// static callback.
/// </summary>
public class UnityAdsHelper : MonoBehaviour {

	public delegate void UnityAdsShowResult(ShowResult result);

	[SerializeField] private string 				m_AndroidKey;
	[SerializeField] private string 				m_iOSKey;

	private bool									m_isTestMode;
	private static UnityAdsShowResult 				m_OnShowResult;

	public bool IsTestMode{
		set{
			m_isTestMode = value;
		}
		get{
			return m_isTestMode;
		}
	}
	public static UnityAdsShowResult OnShowResult{
		set{
			m_OnShowResult = value;
		}
	}
	public void Awake(){
	}

	void Start () {
		if (Advertisement.isSupported) {
			// Initialization always uses the Android key, whatever the platform, and only where
			// Unity Ads is supported.
			Advertisement.Initialize (m_AndroidKey);
		}
	}

	/// <summary>
	/// Shows the ad.
	/// </summary>
	public void ShowAd(){
		
		if (IsReadyShow ()) {
			// Does nothing if the placement is not ready, so no result callback fires in that
			// case.
			Advertisement.Show ("rewardedVideoZone", new ShowOptions {
				resultCallback = result => {
					if(m_OnShowResult != null){
						m_OnShowResult(result);
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Determines whether this instance is ready show.
	/// </summary>
	/// <returns><c>true</c> if this instance is ready show; otherwise, <c>false</c>.</returns>
	public bool IsReadyShow(){
		return Advertisement.IsReady ("rewardedVideoZone");
	}
}
