using System;
using System.IO;

namespace Logger
{
	/// <summary>
	/// Where the logs are kept: the user's log folder, with the day logs of the programs in its
	/// System subfolder.
	/// </summary>
	public static class Common
	{
		public static string GetLogFileFolder()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanguageLab", "Logs");
		}

		public static string GetSystemLogFileFolder()
		{
			return Path.Combine(GetLogFileFolder(), "System");
		}

		/// <summary>The day log of a log id, per user and Windows session.</summary>
		public static string GetDayLogFileName(string userName, int sessionId, string logId)
		{
			return Path.GetFileName(CreateDayLog(userName, sessionId, logId, "").FileName);
		}

		internal static DayLog.clsDayLog CreateDayLog(string userName, int sessionId, string logId, string folder)
		{
			return new DayLog.clsDayLog { FilePath = folder, NameBody = logId + "_" + userName + "_" + sessionId };
		}
	}
}
