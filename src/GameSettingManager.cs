/*
 * Keeps game settings as string key/value pairs in a Hashtable, read from a two-column CSV in
 * Application.persistentDataPath and returned through typed getters that fall back to a default.
 * Awake loads gameSetting.csv, and ReloadDefaultFile swaps in defGameSetting.csv. The server calls
 * each start the WWWConnect coroutine, which passes the trimmed reply to an End... handler. That
 * handler writes the files, refreshes the table and fires whichever callback the caller set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// ゲーム設定管理
public class GameSettingManager : MonoBehaviour
{
	public delegate void WWWLoadFileNamesEnd ();
	/// <summary>
	/// Each callback property only assigns, so setting it again replaces the earlier handler
	/// instead of adding one; unset callbacks are skipped.
	/// </summary>
	public WWWLoadFileNamesEnd LoadFileNamesEnd {
		set{
			m_WWWLoadFileNamesEnd = value;
		}
	}

	public delegate void WWWLoadFileDataEnd ();
	public WWWLoadFileDataEnd LoadFileDataEnd {
		set{
			m_WWWLoadFileDataEnd = value;
		}
	}

	public delegate void WWWLoadError (string error);
	public WWWLoadError LoadError {
		set{
			m_WWWLoadError = value;
		}
	}

	public delegate void WWWSaveFileSuccess ();
	public WWWSaveFileSuccess SaveFileSuccess {
		set{
			m_WWWSaveFileSuccess = value;
		}
	}

	public delegate void WWWSaveFileExists ();
	public WWWSaveFileExists SaveFileExists {
		set{
			m_WWWSaveFileExists = value;
		}
	}

	public delegate void WWWSaveFileError (string error);
	public WWWSaveFileError SaveFileError {
		set{
			m_WWWSaveFileError = value;
		}
	}

	public string[] ServerFileNames {
		get{
			return m_FileURLs;
		}
	}

	private delegate void WWWLoadEnd (string url, string text);

	string[] m_FileURLs = null;
	string m_ServerURL = "http://settings.example/Valrevel/Setting/";

	private WWWLoadFileNamesEnd m_WWWLoadFileNamesEnd = null;
	private WWWLoadFileDataEnd m_WWWLoadFileDataEnd = null;
	private WWWLoadError m_WWWLoadError = null;

	private WWWSaveFileSuccess m_WWWSaveFileSuccess = null;
	private WWWSaveFileExists m_WWWSaveFileExists = null;
	private WWWSaveFileError m_WWWSaveFileError = null;

	private Hashtable m_SettingDatas = null;

	//----------------------------------------------------------------
	void Awake ()
	{
		// Created before the first load because LoadLocaleFile clears and fills it without a null
		// check.
		m_SettingDatas = new Hashtable ();

		// デフォルトのファイルを読む
		LoadLocaleFile ("gameSetting.csv");
	}

	void Update ()
	{
	}

	public int GetIntValue (string key, int def)
	{
		if (m_SettingDatas != null && m_SettingDatas.ContainsKey (key)) {
			// If the text doesn't parse, TryParse overwrites result with 0, so def comes back only
			// for a missing key.
			int result = def;
			int.TryParse (m_SettingDatas [key] as string , out result );
			return result;
		}
		return def;
	}

	public float GetFloatValue (string key, float def)
	{
		if (m_SettingDatas != null && m_SettingDatas.ContainsKey (key)) {
			float result = def;
			float.TryParse (m_SettingDatas [key] as string , System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result );
			return result;
		}
		return def;
	}

	public bool GetBoolValue (string key, bool def)
	{
		if (m_SettingDatas != null && m_SettingDatas.ContainsKey (key)) {
			bool result = def;
			// bool.TryParse ignores case, so "True" and "true" both read as true; unparsable text
			// gives false, not def.
			bool.TryParse (m_SettingDatas [key] as string , out result );
			return result;
		}
		return def;
	}

	public string GetValue (string key, string def)
	{
		if (m_SettingDatas != null && m_SettingDatas.ContainsKey (key)) {
			return m_SettingDatas [key] as string;
		}
		return def;
	}

	public void SetIntValue (string key, int v)
	{
		SetValue (key, v + string.Empty);
	}

	public void SetFloatValue (string key, float v)
	{
		SetValue (key, v + string.Empty);
	}

	public void SetBoolValue (string key, bool v)
	{
		if (v)
			SetValue (key, "true");
		else
			SetValue (key, "false");
	}

	public void SetValue (string key, string v)
	{
		if (m_SettingDatas.ContainsKey (key)) {
			m_SettingDatas [key] = v;
		} else {
			m_SettingDatas.Add (key , v);
		}
	}

	public void ReloadDefaultFile ()
	{
		LoadLocaleFile ("defGameSetting.csv");
	}

	private void LoadLocaleFile (string fileName)
	{
		// Clearing first means a missing or unreadable file leaves the table empty, and every
		// getter returns its default.
		m_SettingDatas.Clear ();

		string savePath = GetSavePath (fileName);
		if (File.Exists (savePath)) {
			try {
				StreamReader sr = new StreamReader (savePath);
				while (sr.Peek() >= 0) {
					string line = sr.ReadLine ();
					string [] datas = line.Split (new char[1] {
							','
						});
					// Only the first two fields count: "speed,3,x" stores "3" under "speed", and a
					// line without a comma is skipped. The name line written by SaveFile loads as
					// an ordinary key.
					if( datas.Length >= 2 ) {
						// A repeated key makes Add throw; the catch logs it, and the lines after
						// it are not read.
						m_SettingDatas.Add (datas [0], datas [1]);
					}
				}
				sr.Close ();
			} catch (System.Exception ex) {
				Debug.Log (ex.Message);
			}
		}
	}

	// サーバー上にある設定ファイル一覧を取得
	public void LoadFileNames ()
	{
		StartCoroutine (WWWConnect (m_ServerURL , EndLoadFileNames));
	}

	// サーバー上にある設定ファイルを取得
	public void LoadFileData (string fileUrl)
	{
		StartCoroutine (WWWConnect (m_ServerURL + fileUrl, EndLoadFileData));
	}

	// サーバー上にある設定ファイルを更新・新規作成
	public void WriteServerFileData (string fileName, bool fileCheck)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("fileName", fileName);

		string data = string.Empty;

		// Keys come in Hashtable order, not file order; the file-name entry is left out because
		// the name goes in the fileName field.
		foreach (string key in this.m_SettingDatas.Keys) {
			if (key != "ファイル名") {
				data += (key + "," + (m_SettingDatas [key] as string) + "\n");
			}
		}

		form.AddField ("data", data);

		if (fileCheck) {
			form.AddField ("fileCheck", "1");
		} else {
			form.AddField ("fileCheck", "0");
		}

		StartCoroutine (WWWConnect (m_ServerURL + "WriteFileData.php" , EndWriteServerFileData , form));
	}

	//----------------------------------------------------------------
	public void EndLoadFileNames (string url, string text)
	{
		if (!string.IsNullOrEmpty (text)) {
			// Any "error" substring counts as failure, including WWWConnect's own "error : ..."
			// texts; an empty reply fires no callback.
			if (text.IndexOf ("error") >= 0) {
				// 失敗
				if (m_WWWLoadError != null)
					m_WWWLoadError (text);
			} else {
				// Entries are separated by <br>: "a.csv<br>b.csv" gives {"a.csv", "b.csv"}.
				text = text.Replace ("<br>" , "@");
				m_FileURLs = text.Split ('@');
				
				for (int cou=0; cou<m_FileURLs.Length; cou++) {
					m_FileURLs [cou] = m_FileURLs [cou];
				}
				
				if (m_WWWLoadFileNamesEnd != null)
					m_WWWLoadFileNamesEnd ();
			}
		}
	}

	public void EndLoadFileData (string url, string data)
	{
		if (!string.IsNullOrEmpty (data)) {
			if (data.IndexOf ("error") >= 0) {
				// 失敗
				if (m_WWWLoadError != null)
					m_WWWLoadError (data);
			} else {

				// The table is reloaded from gameSetting.csv afterwards, whether or not the saves
				// succeeded.
				string savePath = GetSavePath ("gameSetting.csv");
				string savePath2 = GetSavePath ("defGameSetting.csv");

				// The name line of both CSVs gets the last URL segment, e.g. "x/b.csv" gives
				// "b.csv".
				string fileName = Path.GetFileName (url);
				bool isSuccess = true;

				// The second file is written only if the first succeeds; either failure reports
				// the plain text "error".
				isSuccess = SaveFile (savePath, fileName, data);
				if (isSuccess) {
					// デフォルトファイルにも新しい設定を保存する
					isSuccess = SaveFile (savePath2, fileName, data);
					if (isSuccess) {
						if (m_WWWLoadFileDataEnd != null)
							m_WWWLoadFileDataEnd ();
					} else {
						if (m_WWWLoadError != null)
							m_WWWLoadError ("error");	
					}
				} else {
					if (m_WWWLoadError != null)
						m_WWWLoadError ("error");
				}

				// 保存したファイルデータを反映
				LoadLocaleFile ("gameSetting.csv");
			}
		}
	}

	// サーバー上にある設定ファイルを更新・新規作成
	public void EndWriteServerFileData (string url, string data)
	{
		if (!string.IsNullOrEmpty (data)) {
			if (data.IndexOf ("exists") >= 0) {
				// 既に存在するファイル名です
				if (m_WWWSaveFileExists != null)
					m_WWWSaveFileExists ();
			} else if (data.IndexOf ("error") >= 0) {
				// 書き込みエラーです
				if (m_WWWSaveFileError != null)
					m_WWWSaveFileError (data);
			} else {
				// 成功
				if (m_WWWSaveFileSuccess != null)
					m_WWWSaveFileSuccess ();
			}
		}
	}

	// 現在の編集データを反映
	public void SaveActiveData ()
	{
		string data = string.Empty;
		string fileName  = string.Empty;

		foreach (string key in this.m_SettingDatas.Keys) {
			// The file-name entry, loaded from the CSV's first line, goes back out as the name
			// line instead of a data row; if it is absent, the name is written empty.
			if (key == "ファイル名") {
				fileName = m_SettingDatas [key] as string;
			} else {
				data += (key + "," + (m_SettingDatas [key] as string) + "\n");
			}
		}
		SaveFile (GetSavePath ("gameSetting.csv") , fileName , data);
	}


	private bool SaveFile (string filePath, string fileName, string data)
	{
		try {
			// append false overwrites the file; the name line always comes first, and
			// LoadLocaleFile reads it back as the file-name key.
			StreamWriter sw = new StreamWriter (filePath, false, Encoding.GetEncoding ("UTF-8"));
			sw.WriteLine ("ファイル名," + fileName);

			sw.Write (data);
			sw.Close ();
			return true;
		} catch (Exception ex) {
			Debug.Log (ex);
		}
		return false;
	}

	private string GetSavePath (string fileName)
	{
		string savePath = string.Empty;
		savePath = Application.persistentDataPath + "/" + fileName;
		return savePath;
	}

	//----------------------------------------------------------------
	private IEnumerator WWWConnect (string url, WWWLoadEnd end = null, WWWForm form = null)
	{
		WWW w = null;

		if (form == null) {
			w = new WWW (url);
		} else {
			w = new WWW (url , form);
		}

		// Real time keeps the 60-second limit independent of Time.timeScale; the request is polled
		// every 0.2 seconds.
		float st = Time.realtimeSinceStartup;
		bool finish = false;
		while (Time.realtimeSinceStartup - st < 60.0f) {
			if (w.isDone) {
				if (end != null) {
					// サーバー上のデータ末尾には禁則コードが付与されている為、取り除く。
					string text = w.text;
					text = text.Trim ().Replace ("\r", string.Empty);
					// A body that is empty after trimming becomes an "error : ..." text only when
					// WWW reports an error, so the handlers treat it as a failure.
					if (string.IsNullOrEmpty (text) && !string.IsNullOrEmpty (w.error))
						text = "error : " + w.error;
					end (url, text);
					finish = true;
				}
				break;
			}
			yield return new WaitForSeconds (0.2f);
		}
		// Also reached after a timeout while finish is still false; with no handler, the request
		// is simply disposed.
		if (finish == false && end != null)
			end (url, "error : timeout");
		w.Dispose ();
	}
}
