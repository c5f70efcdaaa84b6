// Stand-in for the Round1 RMC client library (round1.RMCManager), the score competition server
// client called by src/RMCHelper.cs. The server is not reachable from here: every call answers 99,
// the code src/Round1Panel.cs handles as a communication error, and rmc_get_message() returns the
// message of the last failed call.

namespace round1
{
	public class RMCManager
	{
		/// <summary>Result of a call whose server could not be reached.</summary>
		public const int CONNECTION_ERROR = 99;

		private static RMCManager s_Instance;

		private string m_Message = string.Empty;

		public static RMCManager getInstance()
		{
			if (s_Instance == null) {
				s_Instance = new RMCManager();
			}
			return s_Instance;
		}

		public string rmc_get_message()
		{
			return m_Message;
		}

		public int rmc_app_init(string url, string gameId, string version, string urlScheme)
		{
			return Unreachable(url);
		}

		public int rmc_app_check(string url, string gameId)
		{
			return Unreachable(url);
		}

		public int rmc_app_start(string url, string gameId)
		{
			return Unreachable(url);
		}

		public int rmc_app_end(string url, string gameId, string score)
		{
			return Unreachable(url);
		}

		public int rmc_app_regist(string urlScheme)
		{
			return Unreachable(urlScheme);
		}

		private int Unreachable(string target)
		{
			m_Message = "could not connect: " + target;
			return CONNECTION_ERROR;
		}
	}
}
