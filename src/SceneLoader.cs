/*
 * Startup loading screen. Start sets quality level 2 and runs two coroutines side by side.
 * LoadScene adds each m_LoadScenes entry in order with async loads, updating the gauge and the
 * percentage label. RMCConnect initializes RMCHelper after 0.1 seconds and stores first_check.
 * GetFileTimeStamp and GetAndroidAppPath are standalone helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SceneLoader : MonoBehaviour
{
	[SerializeField] private UILabel m_LoadingLabel;
	[SerializeField] private string[] m_LoadScenes;
	// ロード中のゲージ
	[SerializeField] private BananaGaugeManager m_Gauge;
	
	private void Awake()
	{
	}
	
	/// <summary>
	/// Asks the current Android activity for its files directory and returns its canonical path
	/// with "/.." appended, which points to the parent folder; each Java object is disposed by its
	/// using block.
	/// </summary>
	private string GetAndroidAppPath()
	{
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject file = obj_Activity.Call<AndroidJavaObject>("getFilesDir"))
				{
					return file.Call<string>("getCanonicalPath") + "/..";
				}
			}
		}
	}
	
	private void Start()
	{
		QualitySettings.SetQualityLevel(2, true);
		
		// Coroutines are started by name, so these strings must match the method names.
		StartCoroutine("LoadScene");
		StartCoroutine("RMCConnect");

	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	
	/// <summary>
	/// Returns the file's last write time in local time, or DateTime.MinValue when the file does
	/// not exist.
	/// </summary>
	public DateTime GetFileTimeStamp(string fileName)
	{
		if (File.Exists(fileName))
		{
			//ファイルが存在するとき
			
			//更新日時
			Debug.Log("access!! : " + fileName);
			FileInfo fileInfo = new FileInfo(fileName);
			Debug.Log(fileInfo.LastWriteTime.ToString());
			return fileInfo.LastWriteTime;
		}
		
		Debug.Log("not access : " + fileName);
		
		//ファイルが存在しないとき
		return System.DateTime.MinValue;
	}
	
	private IEnumerator RMCConnect()
	{
		yield return new WaitForSeconds(0.1f);
		
		try
		{
			
			// Any exception from Init skips both PlayerPrefs writes and is only logged.
			RMCHelper.Instance.Init(0);
			
			//チェック完了
			PlayerPrefs.SetInt("first_check", 0);
			PlayerPrefs.Save();

			
		}
		catch
		{
			Debug.Log("error");
		}
		yield return null;
	}
	
	private IEnumerator LoadScene()
	{
		m_Gauge.SetValue(0);
		
		yield return new WaitForSeconds(0.1f);
		
		double buf = 0.0d;
		double active = 0.0d;
		string val = String.Empty;
		
		for (int i = 0; i < m_LoadScenes.Length; i++) 
		{
			AsyncOperation asyncScene = Application.LoadLevelAdditiveAsync(m_LoadScenes[i]);
			
			asyncScene.allowSceneActivation = false;
			
			double c = 0.0d;
			// With activation held back, Unity stops an async load's progress at 0.9, so this loop
			// waits for that point.
			while (asyncScene.progress < 0.9f)
			{
				// Each scene fills a 1/n share of the gauge. With 2 scenes and the second at
				// progress 0.45, c = 0.5 + 0.225 = 0.725, shown as "72%". active only ever
				// increases.
				c = buf + (asyncScene.progress / (float)m_LoadScenes.Length);
				if(active < c)
				{
					active = c;
					m_Gauge.SetValue(active*100.0d);
					
					val = (int)(c*100)+"%";
					if (m_LoadingLabel.text != val)
					{
						m_LoadingLabel.text = val;
					}
				}
				Debug.Log("Active:" + active);
				yield return new WaitForSeconds(0.2f);
			}
			
			// After each load the value snaps to (i+1)/n, and the last scene sets exactly 1.0 so
			// the label reads "100%".
			if(i == (m_LoadScenes.Length-1))
			{
				active = 1.0d;
			}
			else
			{
				active = (1.0f/(float)m_LoadScenes.Length)*(i+1);
			}
			buf = active;
			m_Gauge.SetValue(active*100.0d);
			
			val = (int)(active*100)+"%";
			if (m_LoadingLabel.text != val)
			{
				m_LoadingLabel.text = val;
			}
			
			yield return new WaitForSeconds(0.2f);
			asyncScene.allowSceneActivation = true;
			
			yield return new WaitForEndOfFrame();
			
			// After the first scene, waits up to about 2 seconds in 0.2-second steps until
			// BpAdsenceManager reports its AdMob load finished; later scenes wait a flat second.
			if (i == 0)
			{
				yield return new WaitForEndOfFrame();

				yield return new WaitForEndOfFrame();
				
				float time = 0.0f;
				while(time < 2.0f)
				{
					time += 0.2f;
					
					if(BpAdsenceManager.Instance.IsAdmobLoadEnd)
						break;
					
					yield return new WaitForSeconds(0.2f);
				}
				
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
			}
			
		}
		
		// Forces a garbage collection once all scenes are loaded.
		GC.Collect();
		
		yield return new WaitForSeconds(0.2f);
		
		
		Debug.Log("Finish");
	}
}
