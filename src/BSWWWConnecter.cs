/*
 * Downloads a text file from a fixed server folder. LoadFileData appends the file name to the base
 * address and runs WWWConnect as a coroutine on this component. The coroutine checks the request
 * every 0.2 s for up to 60 s of real time. It then passes the callback either the cleaned-up text
 * or a string beginning with "error : ", and disposes the request.
 */
using UnityEngine;
using System;
using System.Collections;

public class BSWWWConnecter : MonoBehaviour
{
    /// <summary>
    /// LoadFileData appends the file name to this string directly, adding no separator.
    /// </summary>
    private string m_ServerURL = "http://dev.studio.example/Valrevel/GorioJumpToolSettingData/";

    /// <summary>
    /// Receives the requested URL and either the body text or an error string; success, failure and
    /// timeout all come through this one callback.
    /// </summary>
    public delegate void WWWLoadEnd( string url, string text );
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// WEBテキストファイル読み込み
    /// </summary>
    public void LoadFileData( string fileName, WWWLoadEnd loadEnd )
    {
        StartCoroutine( WWWConnect( m_ServerURL+fileName, loadEnd ) );
    }

    /// <summary>
    /// WEBデータ取得
    /// </summary>
    private IEnumerator WWWConnect( string url, WWWLoadEnd end = null, WWWForm form = null )
    {
        WWW w;
        if( null == form )
        {
            w = new WWW( url );            
        }
		else
		{
            w = new WWW( url, form );
        }
        // realtimeSinceStartup ignores Time.timeScale, so the 60 s limit still runs out while the
        // game is paused at time scale zero.
        float st = Time.realtimeSinceStartup;
		bool finish = false;
		while( Time.realtimeSinceStartup - st < 60f )
        {
            if( w.isDone )
            {
                // With no callback the loop still stops when the request is done, but nothing is
                // reported and no timeout message is sent either.
                if( null != end )
                {
                    if( !string.IsNullOrEmpty( w.error ) )
                    {
                        end( url, "error : " + w.error );
                        finish = true;
                        break;
                    }
                    // 通信処理して終了
                    string text = w.text;
                    // Trim strips outer whitespace and every carriage return is removed, so
                    // "a\r\nb\r\n" becomes "a\nb".
                    text = text.Trim().Replace( "\r", string.Empty );
                    end( url, text );
					finish = true;
                }
                break;
			}
			yield return new WaitForSeconds( 0.2f );
		}
		if( !finish && null != end )
		{
			// タイムアウト発生
			end( url, "error : timeout" );
		}
		w.Dispose();
    }
}
