/*
 * Wraps the RMCManager calls of a remote service behind one scene-wide instance and a small status
 * machine. Awake sets the status to None, and Init moves it through NotInit to CompetitionOK when
 * the init call succeeds. Check, Start and End call the service only in CompetitionOK, and they
 * return -1 otherwise or when an exception occurs. Regist passes a pending URL scheme saved in
 * PlayerPrefs to the service and can send the status back to NotInit so Init runs again. Every
 * call's endpoint comes from _CreateURL, which depends on the debug flag.
 */
using UnityEngine;
using System;
using round1;

//------------------------------------------------------------------------------
//	説明：RMC管理クラス
//------------------------------------------------------------------------------
public class RMCHelper : MonoBehaviour {

	private static RMCHelper s_RMCHelper;

    private const string ROUND1_URL = "http://rmc.round1.jp/proto";
    private const string ROUND1_DEBUG_URL = "http://rmc-appdev.round1.jp/proto";

    /// <summary>
    /// Serialized response numbers. When m_Init is non-zero, Init uses it, and Check, Start and End
    /// use their own field instead of the response argument; in debug the chosen number is appended
    /// to the endpoint.
    /// </summary>
    [SerializeField]private int m_Init = 0;
    [SerializeField]private int m_Check = 0;
    [SerializeField]private int m_Start = 0;
    [SerializeField]private int m_End = 0;
    /// <summary>
    /// Selects the development endpoint in _CreateURL and enables response suffixes; when false,
    /// response numbers are ignored.
    /// </summary>
    [SerializeField]
    private bool m_isDebug = true;
    
    //RMCステータス
    public enum Status {
        None=0,         //なし
        NotInit,        //初期化OK
        Failed,         //ネットワークエラー
        CompetitionOK,  //競技可能状態
    }
    
    /// <summary>
    /// Awake starts this at None; after that only SetupRMC, Init and Regist change it.
    /// </summary>
    private Status m_Status;

    private string m_URLScheme;
    private string m_ID = "YOUR_RMC_GAME_ID";
    
    //*************************************************
    /// <summary>
    /// インスタンスを取得
    /// </summary>
	public static RMCHelper Instance {
		get {
			return s_RMCHelper;
		}
	}
	//*************************************************
	/// <summary>
	/// RMCステータスを取得
    /// </summary>
	public Status RMCStatus {
		get {
			return m_Status;
		}
	}
	
	//*************************************************
	// 初期化
    //*************************************************
    void Awake() {
        s_RMCHelper = this;
        m_Status = Status.None;
        // The scheme plus a fixed suffix becomes the callback address passed to rmc_app_init.
        m_URLScheme = "new.renrolix.goriojump";
    }
	void Start () {	
	}
	
	void Update () {	
	}
	//*************************************************
	// RMC
    //*************************************************
    /// <summary>
    /// 初期化しているかチェック。
    /// </summary>
    public bool SetupRMC() {
        // Moves a None status to NotInit and leaves any other status alone.
        if (m_Status == Status.None) {
            try {
                m_Status = Status.NotInit;

            } catch {
                return false;
            }
        }
        return true;
    }
    //*************************************************    
    /// <summary>
    /// RMCの初期化を行う。
    /// </summary>
    /// <param name="response">レスポンス番号</param>
    /// <returns>success:OK, fail:NG</returns>
    public bool Init(int response = 0) {
        try {
            if (m_Status == Status.None) {
                SetupRMC();
            }
            
            // Init does work only from NotInit. After Failed or CompetitionOK it returns false
            // without calling the service until Regist resets the status.
            if (m_Status == Status.NotInit) {
                string url;
                if (m_Init == 0) {
                    url = _CreateURL(response);
                } else {
                    url = _CreateURL(m_Init);
                }
                
                // Regist runs before the init call, so a scheme saved since the last launch is
                // passed on first.
                Regist(response);

                int result = 
                        RMCManager.getInstance().rmc_app_init(
                            url,
                            m_ID,
                            "1",
                            m_URLScheme+"://round1_rmc"
                        );

                Debug.Log("rmc_app_init : " + result + "," + RMCManager.getInstance().rmc_get_message());
                // Results 0 and 10 both mean success. Result 10 with no "first_check" key in
                // PlayerPrefs also stores today's date under "linkDay" as yyyy/MM/dd, where the
                // slash is the current culture's date separator.
                if (result == 0 || result == 10) {
                    if ((result == 10) && (PlayerPrefs.GetInt("first_check", -1) == -1)) {
                        string scoreShareDay;
                        DateTime date = DateTime.Now;
                        scoreShareDay = date.ToString("yyyy/MM/dd");
                        PlayerPrefs.SetString("linkDay", scoreShareDay);
                        PlayerPrefs.Save();
                        Debug.Log("linkDay:" + scoreShareDay);
                    }
                    
                    m_Status = Status.CompetitionOK;
                    return true;
                } else if (result == 12 || result == 13) {
                    //なにもしない。もう１度起動して直してくれ。
                } else {
                    // Results 12 and 13 leave the status at NotInit so a later Init retries; any
                    // other code marks Failed.
                    m_Status = Status.Failed;
                }
            }
        } catch (Exception e) {
            // An exception sends the status back to NotInit so the next Init call tries again.
            m_Status = Status.NotInit;
            Debug.Log(e);
            Debug.Log(e.Message);
        }
        return false;
    }
    //*************************************************
    /// <summary>
    /// Round1花火を表示させることができるかチェックする。
    /// </summary>
    /// <param name="response">レスポンス番号</param>
    /// <returns>RMCConst文字列</returns>
    public int Check(int response = 0) {
        try {
            // Check, Start and End share this shape: act only in CompetitionOK, pick the URL,
            // return the service's result code, and otherwise fall back to -1.
            if (m_Status == Status.CompetitionOK) {
                string url;
                if (m_Init == 0) {
                    url = _CreateURL(response);
                } else {
                    url = _CreateURL(m_Check);
                }
                
                int result = RMCManager.getInstance().rmc_app_check(
                              url,
                              m_ID
                            );
                Debug.Log("rmc_app_check : " + result + "," + RMCManager.getInstance().rmc_get_message());

                return result;
            }
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
        return -1;
    }
    
    /// <summary>
    /// ラウンド１からくるメッセージを取得。
    /// </summary>
    /// <returns>string:メッセージ文字列</returns>
    public string GetMessage() {
        // Passes straight through to RMCManager with no status check.
        return RMCManager.getInstance().rmc_get_message();
    }
    
    /// <summary>
    /// RMCを開始したことを通知する。
    /// </summary>
    /// <param name="response">レスポンス番号</param>
    /// <returns>RMCConst文字列</returns>
    public int Start(int response = 0) {
        try {
            if (m_Status == Status.CompetitionOK) {
                string url;
                if (m_Init == 0) {
                    url = _CreateURL(response);
                } else {
                    url = _CreateURL(m_Start);
                }
                
                int result = RMCManager.getInstance().rmc_app_start(
                            url,
                            m_ID
                            );
                Debug.Log("rmc_app_start : " + result + "," + RMCManager.getInstance().rmc_get_message());
                return result;
            }
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
        return -1;
    }
    
    /// <summary>
    /// RMCを終了したことを通知する。
    /// </summary>
    /// <param name="score">該当スコア</param>
    /// <param name="response">レスポンス番号</param>
    /// <returns>RMCConst文字列</returns>
    public int End(int score, int response = 0) {
        try {
            if (m_Status == Status.CompetitionOK) {
                string url;
                if (m_Init == 0) {
                    url = _CreateURL(response);
                } else {
                    url = _CreateURL(m_End);
                }
                
                // The score is sent as its decimal string, e.g. 1234 becomes "1234".
                int result = RMCManager.getInstance().rmc_app_end(
                            url,
                            m_ID,
                            "" + score
                            );
                Debug.Log("rmc_app_end : " + result + "," + RMCManager.getInstance().rmc_get_message());
                return result;
            }
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
        return -1;
    }

    /// <summary>
    /// URLスキーマの登録
    /// </summary>
    public bool Regist(int response = 0) {
        try {
            string scheme = PlayerPrefs.GetString("urlScheme", string.Empty);
            //URLスキーマ登録
            if (!string.IsNullOrEmpty(scheme)) {
                // The key is deleted before the registration call, so each saved scheme is tried
                // once even if the call fails or throws.
                PlayerPrefs.DeleteKey("urlScheme");
                int result = RMCManager.getInstance().rmc_app_regist(scheme);
                Debug.Log("rmc_app_regist : " + result + "," + scheme);
                if (result == 0) {
                    // On success, a status that has left None goes back to NotInit so Init calls
                    // the service again; a None status is left for SetupRMC.
                    if (m_Status != Status.None) {
                        m_Status = Status.NotInit;
                    }
                    return true;
                }
            }
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
        return false;
    }
    
    private string _CreateURL(int response) {
        
        // In debug, a non-zero response number is appended to the development endpoint, e.g.
        // response 3 gives that base followed by "3". Otherwise the other endpoint is returned and
        // response is ignored.
        if (m_isDebug) {
            string url = ROUND1_DEBUG_URL;
            if (response != 0) {
                url += response;
            }
            Debug.Log("_CreateURL:" + url);
            return url;
        } else {
            return ROUND1_URL;
        }
    }
}
