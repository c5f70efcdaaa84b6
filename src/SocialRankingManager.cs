/*
 * Signs in to Google Play Games and, once sign-in has succeeded, shows the leaderboard or reports
 * scores to it. A static flag records the result of Auth for the other methods.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GooglePlayGames;

/**
 * ソーシャル・ランキング管理クラス
 * */

public class SocialRankingManager
{
	private static bool s_isAuthSuccess = false;

	/**
	 * Android
	 */
	//ランキングID(Android)
	private static string GPL_ID_HEIGHT_RECORD = "YOUR_LEADERBOARD_ID";//日本酒をルーレットで上に飛ばした高さの最高記録

	/**
	 * 認証処理結果取得
	 */
	public static bool IsAuthFinish(){
		return s_isAuthSuccess;
	}


	/**
	 * 認証処理
	 */
	public static void Auth(){

		//Google play サービスを初期化
		GooglePlayGames.PlayGamesPlatform.Activate ();
		//GooglePlay にログイン
		Social.localUser.Authenticate ((bool  success) => ProcessAuthentication(success));
	}

	/**
	 * ログアウト処理
	 */
	public static void LogOut(){
	}

	/**
	 * 認証処理結果
	 * @param : success : 成否
	 */
	private static void ProcessAuthentication(bool success){	

		if (success){
			// Only success changes the flag, and nothing shown clears it.
			s_isAuthSuccess = true;
		}
	}
		
	/**
	 * フレンドの情報を取得
	 * */
	public static void LoadFriendsData(){
	}
		


	/**
	 * GPGランキングを表示
	 * */
	public static bool ShowLeaderboradUI(){
		// Returns false without showing anything until sign-in succeeds.
		if (s_isAuthSuccess) {
				GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI (GPL_ID_HEIGHT_RECORD);
			return true;
		}
		return false;
	}

	/**
	 * GPGランキングへ登録
	 * */
	public static void ReportScore(string leaderboardID , int score){

		if (s_isAuthSuccess) {

			string ids = string.Empty;

			// Only the "Valrevel.HeightRecord" ID maps to a leaderboard; other IDs are ignored,
			// and the report result is not used.
			if( leaderboardID == "Valrevel.HeightRecord" ) {
				ids = GPL_ID_HEIGHT_RECORD;
			}
				
			if (!string.IsNullOrEmpty (ids)) {
				Social.ReportScore(score, ids, ( bool success ) => 
					{
					}
				);
			}
		}
	}
		
}
