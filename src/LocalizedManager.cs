/*
 * Loads a CSV of translated strings from the Resources asset "Data/Localize" when the component
 * wakes, and answers lookups by ID in the player's language. The header row tells the loader which
 * column holds which field, and each content row becomes a LocalizedParam that keeps one string
 * per SystemLanguage. GetLocalizedValue reads the language from StatusManager.Instance and asks
 * the first LocalizedParam with a matching ID. That param falls back to English and then to the
 * caller's default. The most recent Awake to run replaces the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

//------------------------------------------------------------------------------
//	説明：言語管理クラス
//------------------------------------------------------------------------------
public class LocalizedManager : MonoBehaviour {
    //インスタンス
    private static LocalizedManager s_LocalizedManager;
    
    //多言語化内容のリスト
    private List<LocalizedParam> m_LocalizeParams;
    
    //*************************************************
    /// <summary>
    /// インスタンスを取得
    /// </summary>
	public static LocalizedManager Instance {
		get {
			return s_LocalizedManager;
		}
	}
	//*************************************************
	// 初期化
    //*************************************************
    /// <summary>
    /// 初期化
    /// </summary>
	void Awake() {
        // Awake both publishes the instance and loads the table, so lookups work only after this
        // Awake has run.
        s_LocalizedManager = this;
        m_LocalizeParams = new List<LocalizedParam>();
        Load();
	}
	void Start () {	
	}
	
	void Update () {	
	}
	//*************************************************
	// 読み込み
    //*************************************************
    /// <summary>
    /// 読み込み
    /// </summary>
    private void Load() {
        //リソースをバイト配列で取得
        TextAsset resouce = (TextAsset)Resources.Load("Data/Localize", typeof(TextAsset));
        // Resources.Load returns null when the asset is missing, so reading resouce.bytes then
        // throws.
        byte[] bs = resouce.bytes;

        //文字コードは UTF-8
        string dataString = System.Text.Encoding.GetEncoding("UTF-8").GetString(bs);

        //　( "\r" を削除） .
        dataString = dataString.Trim().Replace("\r", string.Empty);

        // 改行単位でデータを分割.
        string[] lines = dataString.Split('\n');
        
        //ヘッダー一覧
        List<string> headers = new List<string>();
        
        //「#M」のセル番号
        int headerStart = 0;
        //「Kind」のセル番号
        int kindIndex = 0;
        
        for (int i = 0; i < lines.Length; i++) {
            
            // 空行の場合は読み飛ばす.
            if (string.IsNullOrEmpty(lines[i])) {
                continue;
            }
            
            // カンマで分割.            
            string[] contents = lines[i].Split(',');
            
            //ヘッダー１行
            if (lines[i].IndexOf("#M") == 0) {
                for (int j = 0; j < contents.Length; j++) {
                    if (!string.IsNullOrEmpty(contents[j]) && contents[j] != "#M" ) {
                        headers.Add(contents[j]);
                        if (contents[j] == "Kind") {
                            kindIndex = j;
                        }
                    }
                    else {
                        headerStart++;
                    }
                }
            }
            else if ((lines[i].IndexOf("#") != 0) && contents.Length > kindIndex &&  contents[kindIndex] == "Contents") {
                LocalizedParam param = new LocalizedParam();
                param.Init(contents, headers, headerStart);
                m_LocalizeParams.Add(param);
            }
        }
    }
	
	/// <summary>
    /// SystemLanguageを文字列に変える
    /// </summary>
    /// <param name="type">SystemLanguage</param>
    /// <returns>文字列</returns>
    public string GetSystemLanguageToString(SystemLanguage type) {
        // Only the listed languages get a name; every other SystemLanguage value gives "Unknown".
        if (type == SystemLanguage.Japanese) return "Japanese";
        else if (type == SystemLanguage.English) return "English";
        else if (type == SystemLanguage.Italian) return "Italian";
        else if (type == SystemLanguage.Swedish) return "Swedish";
        else if (type == SystemLanguage.Spanish) return "Spanish";
        else if (type == SystemLanguage.Danish) return "Danish";
        else if (type == SystemLanguage.Turkish) return "Turkish";
        else if (type == SystemLanguage.German) return "German";
        else if (type == SystemLanguage.French) return "French";
        else if (type == SystemLanguage.Portuguese) return "Portuguese";
        else if (type == SystemLanguage.Russian) return "Russian";
        else if (type == SystemLanguage.ChineseSimplified) return "ChineseSimplified";
        else if (type == SystemLanguage.ChineseTraditional) return "ChineseTraditional";
        else if (type == SystemLanguage.Korean) return "Korean";
        return "Unknown";
    }
    /// <summary>
    /// ローカライズした値を取得する(デフォルトあり)
    /// </summary>
    /// <param name="id">使用したい多言語化のID名</param>
    /// <param name="def">デフォルト値</param>
    /// <returns>多言語化テキスト</returns>
    public string GetLocalizedValue (string id, string def) {
        
        // With no StatusManager there is no language to choose, so the default comes back
        // untouched.
        if (StatusManager.Instance == null) {
            return def;
        }
        
        SystemLanguage lang = StatusManager.Instance.Language;

        // An Unknown language or an ID not in the table returns def. Only the first param with a
        // matching ID is consulted.
        if (lang != SystemLanguage.Unknown) {
            for (int i = 0; i < m_LocalizeParams.Count; i++) {
                if (m_LocalizeParams[i].ID == id) {
                    string text = m_LocalizeParams[i].GetLocalizeValue(lang, def);
                    // Text that already contains a closing "[-]" tag is wrapped in a black colour
                    // tag plus one more "[-]". _ColorToString(Color.black) yields "000000", so
                    // "A[ff0000]B[-]" becomes "[000000]A[ff0000]B[-][-]".
                    if (text.IndexOf("[-]") >= 0 ) {
                        return "[" + _ColorToString(Color.black) + "]" + text + "[-]"; 
                    } else {
                        return text;
                    }
                    
                }
            }
        } 
        
        return def;
    }
    //**************************************************
    // テキスト操作系
    //**************************************************  
    private string _ColorToString(Color c) {
        // Each channel is scaled to 0–255, truncated and written as two upper-case hex digits,
        // e.g. Color(1, 0.5, 0) gives 255, 127 and 0, and so "FF7F00".
        string str = string.Empty;
        str += _GetToString16((int)(c.r * 255));
        str += _GetToString16((int)(c.g * 255));
        str += _GetToString16((int)(c.b * 255));
        return str;
    }
    
    private string _GetToString16(int num) {
        // Pads values below 16 with a leading zero so each channel takes two characters, e.g. 10
        // gives "0A".
        if(num < 16) {
            return "0" + num.ToString("X");
        } else {
            return num.ToString("X");
        }
    }
}

/// <summary>
/// 多言語化クラス(ランゲージ別)
/// </summary>
public class LocalizedParam {
    /// <summary>
    /// Values are parsed by name from the Type column, so the enum names must match the CSV text
    /// exactly.
    /// </summary>
    public enum LocalizeType {
        Text,
        Image,
    }
    //ID
    private string m_ID;
    //タイプ
    private LocalizeType m_Type;
    //ハッシュテーブル
    private Hashtable m_LocalizeStrings;
    
    //*************************************************
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LocalizedParam() {
        // Keys are SystemLanguage values and values are the translated strings.
        m_LocalizeStrings = new Hashtable();
    }
    //*************************************************
    /// <summary>
    /// ID
    /// </summary>
    public string ID {
        get {
            return m_ID;
        }
        set {
            m_ID = value;
        }
    }
    /// <summary>
    /// Type
    /// </summary>
    public LocalizeType Type {
        get {
            return m_Type;
        }
        set {
            m_Type = value;
        }
    }
    //*************************************************
    /// <summary>
    /// パラメータを入れる
    /// </summary>
    /// <param name="datas">CSVから読んだデータ配列</param>
    /// <param name="headers">ヘッダ配列</param>
    /// <param name="start">データスタート位置(全体の1番、2番はデータではないから。)</param>
    public void Init(string[] datas, List<string> headers, int start) {

        // Cells before start are skipped and datas[i] is paired with headers[i - start]; cells
        // beyond the last header are ignored. ID and Type fill their fields, the Kind, 画面 and 内容
        // columns are dropped, and every other header goes to AddLocalizeValue as a language name.
        for (int i = start; i < datas.Length; i++) {
            
            if (i - start < headers.Count) {
                string header = headers[i - start];
                if (header == "ID") {
                    m_ID = datas[i];
                } else if (header == "Type") {
                    // Enum.Parse throws ArgumentException when the cell is not a LocalizeType
                    // name, and nothing on the path up to Load catches it.
                    m_Type = (LocalizeType)System.Enum.Parse(typeof(LocalizeType), datas[i]);
                } else if (header != "Kind" && header != "画面" && header != "内容"){ 
                    AddLocalizeValue(header, datas[i]);
                }
            }
        }
    }
    /// <summary>
    /// ローカライズデータの追加
    /// </summary>
    /// <param name="localizeKind">言語名</param>
    /// <param name="text">ローカライズテキスト</param>
    public void AddLocalizeValue(string localizeKind, string text) {
        if (string.IsNullOrEmpty(localizeKind) == false) {
             
            //¥nは改行文字に変換する。
            text = text.Replace(@"¥n", "\n");
            //<c>は,文字に変換する。
            text = text.Replace("<c>", ",");
            
            // Column names outside the fourteen listed stay Unknown, and their text is discarded.
            SystemLanguage lang = SystemLanguage.Unknown;
            if (localizeKind == "英語") lang = SystemLanguage.English;
            else if (localizeKind == "日本語") lang = SystemLanguage.Japanese;
            else if (localizeKind == "イタリア語") lang = SystemLanguage.Italian;
            else if (localizeKind == "スウェーデン語") lang = SystemLanguage.Swedish;
            else if (localizeKind == "スペイン語") lang = SystemLanguage.Spanish;
            else if (localizeKind == "デンマーク語") lang = SystemLanguage.Danish;
            else if (localizeKind == "トルコ語") lang = SystemLanguage.Turkish;
            else if (localizeKind == "ドイツ語") lang = SystemLanguage.German;
            else if (localizeKind == "フランス語") lang = SystemLanguage.French;
            else if (localizeKind == "ポルトガル語") lang = SystemLanguage.Portuguese;
            else if (localizeKind == "ロシア語") lang = SystemLanguage.Russian;
            else if (localizeKind == "簡体字中国語") lang = SystemLanguage.ChineseSimplified;
            else if (localizeKind == "繁体字中国語") lang = SystemLanguage.ChineseTraditional;
            else if (localizeKind == "韓国語") lang = SystemLanguage.Korean;
            
            if (lang != SystemLanguage.Unknown) {
                // Hashtable.Add throws on a duplicate key, so two columns naming the same language
                // in one row make loading fail.
                m_LocalizeStrings.Add(lang, text);
            }
        }
    }
    /// <summary>
    /// ランゲージごとの文章を返す
    /// </summary>
    /// <param name="language">ランゲージ</param>
    /// <returns>言語文字列</returns>
    public string GetLocalizeValue(SystemLanguage language, string def) {
        string text = string.Empty;
        // Lookup order is the requested language, then English when that entry is missing or
        // empty, then def. For example, an empty Korean cell with English "Start" returns "Start".
        if (m_LocalizeStrings.ContainsKey(language)) {
            text = m_LocalizeStrings[language] as string;
        }
        
        if (string.IsNullOrEmpty(text) && m_LocalizeStrings.ContainsKey(SystemLanguage.English)) {
            text = m_LocalizeStrings[SystemLanguage.English] as string;
        }
        
        if (!string.IsNullOrEmpty(text)) {
            return text;
        }
        
        return def;
    }

    /// <summary>
    /// SystemLanguageを文字列に変える
    /// </summary>
    /// <param name="type">SystemLanguage</param>
    /// <returns>文字列</returns>
    public string GetSystemLanguageToString(SystemLanguage type) {
        // Same mapping as LocalizedManager.GetSystemLanguageToString.
        if (type == SystemLanguage.Japanese) return "Japanese";
        else if (type == SystemLanguage.English) return "English";
        else if (type == SystemLanguage.Italian) return "Italian";
        else if (type == SystemLanguage.Swedish) return "Swedish";
        else if (type == SystemLanguage.Spanish) return "Spanish";
        else if (type == SystemLanguage.Danish) return "Danish";
        else if (type == SystemLanguage.Turkish) return "Turkish";
        else if (type == SystemLanguage.German) return "German";
        else if (type == SystemLanguage.French) return "French";
        else if (type == SystemLanguage.Portuguese) return "Portuguese";
        else if (type == SystemLanguage.Russian) return "Russian";
        else if (type == SystemLanguage.ChineseSimplified) return "ChineseSimplified";
        else if (type == SystemLanguage.ChineseTraditional) return "ChineseTraditional";
        else if (type == SystemLanguage.Korean) return "Korean";
        else return "Unknown";
    }
    
    /// <summary>
    /// typeを文字列に変える
    /// </summary>
    /// <param name="type">LocalizeType</param>
    /// <returns>文字列</returns>
    public string GetLocalizeType(LocalizeType type) {
        // Any value other than Image reports "Text".
        if (type == LocalizeType.Image) return "Image";
        else return "Text";
    }
}
