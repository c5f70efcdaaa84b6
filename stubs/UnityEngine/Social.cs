// Stand-in for the engine's Social API (UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces it works through). Calls go to the active platform, which src/SocialRankingManager.cs
// sets by activating Google Play Games (stubs/Plugins/GooglePlayGames); no platform is active
// before that.

using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}
	}
}
