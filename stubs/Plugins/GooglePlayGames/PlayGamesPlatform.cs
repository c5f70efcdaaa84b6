// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): PlayGamesPlatform, the
// engine Social platform that src/SocialRankingManager.cs activates. There is no Play Games sign-in
// here: authentication answers false (not signed in), so the game's own fallback runs, and score
// reports and the leaderboard UI are refused as for a user who is not signed in.

using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform s_Instance;

		private readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance
		{
			get {
				if (s_Instance == null) {
					s_Instance = new PlayGamesPlatform();
				}
				return s_Instance;
			}
		}

		/// <summary>
		/// Makes Play Games the engine's Social platform.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return m_LocalUser; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[Play Games stand-in] ReportScore(" + score + ", " + board + ") refused: not signed in");
			if (callback != null) callback(false);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("[Play Games stand-in] ShowLeaderboardUI(" + leaderboardId + ") refused: not signed in");
		}
	}

	/// <summary>
	/// The player on this device; never signed in.
	/// </summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("[Play Games stand-in] sign-in: not signed in");
			if (callback != null) callback(false);
		}
	}
}
