/*
 * Reads the installed app's version and last update time from the Android package manager and
 * compares them with values the game has saved. The version string becomes a comparable integer.
 * CheckLatestVersion tells whether that integer is newer than the stored one, and UpdateVersion
 * writes it to GameData and saves. IsDataOld compares a saved creation date with the package's
 * last update time.
 */
using UnityEngine;

public class VersionCheck {

	/// <summary>
	/// アプリのバージョンを取得する (Android)
	/// </summary>
	/// <returns>バージョン</returns>
	private string GetAppVersionName_Android()
	{
		AndroidJavaObject packageInfo = GetPackageInfo();
		if (null != packageInfo) {
			var verName = packageInfo.Get<string> ("versionName");
			packageInfo.Dispose ();
			return verName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns milliseconds since the Unix epoch, or 0 when the package info is unavailable.
	/// </summary>
	private long GetAppLastUpdateTime () {
		AndroidJavaObject packageInfo = GetPackageInfo();
		if (null != packageInfo) {
			var updateTime = packageInfo.Get<long> ("lastUpdateTime");
			packageInfo.Dispose ();
			Debug.Log ("updateTime:" + updateTime);
			return updateTime;
		}
		return 0;
	}

	private AndroidJavaObject GetPackageInfo ()
	{
		// Walks from the current Unity activity to the application context and package manager,
		// then asks for this package's info. Intermediate objects are disposed, the returned
		// object is left for the caller to dispose, and any exception yields null.
		try {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
			AndroidJavaObject packageManager = context.Call<AndroidJavaObject> ("getPackageManager");
			AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject> (
				                                "getPackageInfo", context.Call<string> ("getPackageName"), packageManager.GetStatic<int> ("GET_ACTIVITIES"));

			unityPlayer.Dispose ();
			context.Dispose ();
			packageManager.Dispose ();

			return packageInfo;
		} catch {
		}
		return null;
	}

	// 外部からアプリのバージョンを取得するメソッド
	public string GetAppVersion () {
		string version = "1.0.3";
		version = GetAppVersionName_Android ();
		return version;
	}

	public int GetAppVersionToInt () {
		string version = GetAppVersion ();
		// An empty version, as when the package info cannot be read, maps to 0.
		if (string.IsNullOrEmpty (version)) {
			return 0;
		}
		return ConvertCompareInteger (version);
	}

	public bool IsDataOld () {

		var path = Application.persistentDataPath + "/../shared_prefs/net.renrolix.goriojump.xml";
		// Without a saved creation date the default parses to DateTime.MinValue, and the final
		// check then returns false.
		var createDateString = PlayerPrefs.GetString ("PlistCreateDate", System.DateTime.MinValue.ToString ());
		var createDate = System.DateTime.Parse (createDateString);
		Debug.Log ("plistTime:" + createDateString);

		var time = GetAppLastUpdateTime(); //mill second

		System.TimeZone tzone = System.TimeZone.CurrentTimeZone;
		var sec = System.TimeSpan.FromMilliseconds (time);

		// Converts the epoch milliseconds to a local time with the current UTC offset, then adds
		// 60 seconds; the method returns true when the saved date is earlier than this.
		System.DateTime dt = new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Local);
		dt = dt.AddTicks (time * System.TimeSpan.TicksPerMillisecond);
		dt = dt.Add(tzone.GetUtcOffset (System.DateTime.Now));
		dt = dt.AddSeconds (60);

		Debug.Log ("access!! : " + dt);

		if (dt != System.DateTime.MinValue && createDate != System.DateTime.MinValue) {
			return createDate < dt;
		}

		return false;
	}

	public int GetOldVersion () {
		int version = 0;

		version = SingletonMonoBehaviour<GameData>.Instance.Data().AppVersion;
		if (version == 0) {
			// A 0 from GameData falls back to PlayerPrefs, where -1 means no version was ever
			// recorded.
			version = PlayerPrefs.GetInt ("appVersion", -1);
		}
		return version;
	}

	public bool CheckLatestVersion () {

		string bundleVer = GetAppVersion();
		if (false == string.IsNullOrEmpty (bundleVer)) {
			var version = ConvertCompareInteger (bundleVer);

			var oldVersion = GetOldVersion ();

			Debug.Log ("bundleVer:" + version + ", oldVer:" + oldVersion);

			// For example, a stored 10002 against bundle version 1.0.3, which converts to 10003,
			// returns true.
			if (oldVersion == -1 || oldVersion < version) {
				return true;
			}
		}
		return false;
	}

	public void UpdateVersion () {
		string bundleVer = GetAppVersion();
		if (false == string.IsNullOrEmpty (bundleVer)) {
			SingletonMonoBehaviour<GameData>.Instance.Data().AppVersion = ConvertCompareInteger(bundleVer);
			SingletonMonoBehaviour<GameData>.Instance.Save ();
		}
	}

	/// <summary>
	/// Joins the first three dot-separated parts, padding the last two to two digits: 1.2.3 becomes
	/// 10203 and 1.10.0 becomes 11000. Fewer than three parts, or a non-numeric part, throws.
	/// </summary>
	private int ConvertCompareInteger (string bundleVersion) {
		var versions = bundleVersion.Split ('.');
		var values = System.Array.ConvertAll (versions, int.Parse);
		var formatString = string.Format ("{0}{1:D2}{2:D2}", values[0], values[1], values[2]);
		return int.Parse (formatString);
	}
}
