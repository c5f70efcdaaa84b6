/*
 * Startup version check and one-off compensation flow. Awake registers the static instance, loads
 * DataLoadScene additively when no "Managers" object exists, and asks VersionCheck whether the app
 * version changed. When it did, or when the "UpdateApp" preference still holds a CheckError
 * marker, it records the version, runs the takeover step for stored versions below 10003, and for
 * version 10001 starts the 1.0.1 flow. That flow keeps its state in the "UpdateApp" PlayerPrefs
 * key as "Updated10001", "Checking10001" or "CheckError10001". CheckError and RewordUpdate read
 * that state later, and RewordUpdate ends the flow by deleting the key.
 */
using UnityEngine;

public class CheckVersionLoader : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so Instance is null until a CheckVersionLoader has woken, and after that
	/// it returns the most recently woken one.
	/// </summary>
	private static CheckVersionLoader s_Instance;
	private string kabukiName = "GorioKabuki";
	private string IkemenName = "GorioIkemen";
	
	public static CheckVersionLoader Instance
	{
		get 
		{
			return s_Instance;
		}
	}
	private void Awake()
	{
		s_Instance = this;
		
		// When no GameObject named "Managers" exists in the loaded scenes, DataLoadScene is added
		// on top of the current scene instead of replacing it.
		GameObject manager = GameObject.Find("Managers");

		if (manager == null)
		{
			Application.LoadLevelAdditive("DataLoadScene");
		}

		VersionCheck check = new VersionCheck();
		bool bCheck = check.CheckLatestVersion();
		
		// A stored value containing "CheckError" forces this path even when the version is
		// unchanged, so a failed 1.0.1 check is retried on the next launch.
		if (bCheck || PlayerPrefs.GetString("UpdateApp", string.Empty).IndexOf("CheckError") >= 0)
		{
			// Both numbers are read before UpdateVersion is called. The two checks below are
			// independent, so both can run in one Awake: old 10001 with version 10001 runs
			// UpdateVersion103 and then UpdateVersion101.
			int old = check.GetOldVersion();
			int version = check.GetAppVersionToInt();

			check.UpdateVersion();
			
			if (old < 10003)
			{
				Debug.Log("UpdateVersion103");
				UpdateVersion103();
			}
			if (version == 10001)
			{
				Debug.Log("Version 1.0.1");
				UpdateVersion101();
			}
			else
			{
				Debug.Log("Version any");
			}
		}
		else 
		{
			Debug.Log("Not Update!!");
		}
	}
	
	public string GetUpdateAppString()
	{
		return PlayerPrefs.GetString("UpdateApp", string.Empty);
	}
	/// <summary>
	/// Only acts for app version 10001, and only turns a "Checking" state into "CheckError10001";
	/// any other stored value is left as it is.
	/// </summary>
	public void CheckError()
	{
		int version = SingletonMonoBehaviour<GameData>.Instance.Data().AppVersion;
		
		if (version == 10001)
		{
			string check = PlayerPrefs.GetString("UpdateApp", string.Empty);
			if (check.IndexOf("Checking") >= 0)
			{
				PlayerPrefs.SetString("UpdateApp", "CheckError10001");
			}
		}
	}
	
	
	public void RewordUpdate()
	{
		int version = SingletonMonoBehaviour<GameData>.Instance.Data().AppVersion;
		
		if (version == 10001)
		{
			RewordUpdate101();
		}
	}
	/// <summary>
	/// True when the PlayerParam found under this name is marked as bought.
	/// </summary>
	private bool CheckParchaseItem(string paramName)
	{

		PlayerParam param = StatusManager.Instance.GetPlayerParamWithName(paramName);

		return param.IsBuyItem;
	}
	private void Update()
	{
	}
	
	/// <summary>
	/// When both named items are bought, it stores "Updated10001". Otherwise it stores
	/// "Checking10001" and starts a store restore, so that a later RewordUpdate can test the
	/// purchases again.
	/// </summary>
	private void UpdateVersion101()
	{
		bool kabuki = false;
		bool ikemen = false;
		
		if (CheckParchaseItem(kabukiName))
		{
			PlayerParam p = StatusManager.Instance.GetPlayerParamWithName(kabukiName);
			kabuki = true;
		}
		if (CheckParchaseItem(IkemenName))
		{
			PlayerParam p = StatusManager.Instance.GetPlayerParamWithName(IkemenName);
			ikemen = true;
		}
		
		if (ikemen && kabuki)
		{
			// 歌舞伎選手とイケメンエージェントにレベル最大!コイン500枚!
			PlayerPrefs.SetString("UpdateApp", "Updated10001");
		}
		else
		{
			PlayerPrefs.SetString("UpdateApp", "Checking10001");
			
			StoreManager.Instance.Initialize();
			StoreManager.Instance.Restore(null);
		}
	}
	/// <summary>
	/// Grants to both params when the state contains "Updated". A "CheckError" state returns early
	/// and keeps the key. A "Checking" state grants only if both items are now bought. Every other
	/// outcome just deletes the key.
	/// </summary>
	private void RewordUpdate101()
	{
		bool isRetore = false;
		PlayerParam kabuki = null;
		PlayerParam ikemen = null;
		
		string update = PlayerPrefs.GetString("UpdateApp", string.Empty);
		if (update.IndexOf("Updated") >= 0)
		{
			ikemen = StatusManager.Instance.GetPlayerParamWithName(IkemenName);
			kabuki = StatusManager.Instance.GetPlayerParamWithName(kabukiName);
			isRetore = true;            
		}
		else 
		{
			if (update.IndexOf("CheckError") >= 0)
			{
				return;
			}
			else if (update.IndexOf("Checking") >= 0)
			{
				bool isKabuki = false;
				bool isIkemen = false;
				if (CheckParchaseItem(kabukiName))
				{
					kabuki = StatusManager.Instance.GetPlayerParamWithName(kabukiName);
					isKabuki = true;
				}
				if (CheckParchaseItem(IkemenName))
				{
					ikemen = StatusManager.Instance.GetPlayerParamWithName(IkemenName);
					isIkemen = true;
				}
				
				if (isKabuki && isIkemen)
				{
					isRetore = true;
				}
			}
		}
		
		if (isRetore)
		{
			// The key is removed before the dialog is shown, so this grant is not offered again by
			// a later call.
			PlayerPrefs.DeleteKey("UpdateApp");
			string message = "Ver1.0 不具合のお詫びとしてコインを５００枚付与いたしました。";
			DialogManager.Instance.ShowSubmitDialog(message, (result) => 
			                                        {
				// Applied only from the dialog callback: 500 silver coins always, and max level
				// for each param that was found.
				StatusManager.Instance.AddCoin(500, Coin.Type.Silver, false);
				if (kabuki != null)
					kabuki.SetLevelMax();
				if (ikemen != null)
					ikemen.SetLevelMax();
			});
		}
		else 
		{
			PlayerPrefs.DeleteKey("UpdateApp");
		}
	}
	// 1.0.3
	private void UpdateVersion103()
	{
		// Runs the GameData takeover step; Awake calls it when the stored old version is below
		// 10003.
		SingletonMonoBehaviour<GameData>.Instance.Data().Takeover();
	}
}
