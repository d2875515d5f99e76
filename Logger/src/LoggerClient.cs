using System;
using System.Collections.Generic;
using System.Diagnostics;
using DayLog;

namespace Logger
{
	/// <summary>
	/// The programs' log: each log id (a name, or the type that logs) has its day log in the
	/// system log folder. Logging never throws.
	/// </summary>
	public static class LoggerClient
	{
		public static class Log
		{
			private static readonly Dictionary<string, clsDayLog> logs = new Dictionary<string, clsDayLog>();

			public static void LogInformation(object source, params string[] lines)
			{
				Write(source, clsDayLog.LOG_ENTRYTYPE.INFORMATION, lines);
			}

			public static void LogWarning(object source, params string[] lines)
			{
				Write(source, clsDayLog.LOG_ENTRYTYPE.WARNING, lines);
			}

			public static void LogError(object source, params string[] lines)
			{
				Write(source, clsDayLog.LOG_ENTRYTYPE.ERROR, lines);
			}

			private static void Write(object source, clsDayLog.LOG_ENTRYTYPE type, string[] lines)
			{
				try
				{
					string logId = Convert.ToString(source);
					clsDayLog log;
					lock (logs)
					{
						if (!logs.TryGetValue(logId, out log))
						{
							log = Common.CreateDayLog(Environment.UserName, Process.GetCurrentProcess().SessionId, logId, Common.GetSystemLogFileFolder());
							logs.Add(logId, log);
						}
					}
					foreach (string line in lines)
						log.WriteLine(type, line);
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
