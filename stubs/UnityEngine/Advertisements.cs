// Stand-in for Unity Ads as built into the engine (namespace UnityEngine.Advertisements):
// Advertisement, ShowOptions, ShowResult. Ads are supported and ready once initialized; a shown ad
// displays nothing and finishes at once, so resultCallback gets ShowResult.Finished.

using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static string s_GameId;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return s_GameId != null; }
		}

		public static void Initialize(string appId)
		{
			s_GameId = appId ?? string.Empty;
			Debug.Log("[Unity Ads stand-in] initialized: " + appId);
		}

		/// <summary>
		/// An ad is ready in every placement once Unity Ads is initialized.
		/// </summary>
		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		/// <summary>
		/// Shows nothing: Finished when the placement is ready, Failed when it is not.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("[Unity Ads stand-in] show " + placementId + ": " + result);
			if (options != null && options.resultCallback != null) {
				options.resultCallback(result);
			}
		}
	}
}
