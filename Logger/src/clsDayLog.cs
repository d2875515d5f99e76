using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace DayLog
{
	/// <summary>
	/// A log written to one file a day, NameBody_yyyyMMdd.log in FilePath; files older than
	/// DaysToKeepFiles days are deleted when a new day's file is started.
	/// </summary>
	public class clsDayLog : IDisposable
	{
		public enum LOG_ENTRYTYPE
		{
			INFORMATION,
			WARNING,
			ERROR,
			DEBUG
		}

		private readonly object fileLock = new object();
		private DateTime currentDay = DateTime.MinValue;

		public int DaysToKeepFiles = 5;
		public bool DebugLines = true;
		public bool DisableLogWriting = false;
		public bool TraceOutput = false;
		public string TraceOutputPrefix = "";
		public string FilePath = "";
		public string NameBody = "";

		/// <summary>The name of today's file.</summary>
		public string FileName
		{
			get { return Path.Combine(FilePath, NameBody + "_" + DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log"); }
		}

		public void WriteLine(string lineOfText)
		{
			WriteLine(LOG_ENTRYTYPE.INFORMATION, lineOfText);
		}

		/// <summary>Appends one time-stamped line; DEBUG lines only while DebugLines is set.</summary>
		public void WriteLine(LOG_ENTRYTYPE type, string lineOfText)
		{
			if (DisableLogWriting || (type == LOG_ENTRYTYPE.DEBUG && !DebugLines))
				return;
			string line = DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + type + " " + lineOfText;
			if (TraceOutput)
				Trace.WriteLine(TraceOutputPrefix + ": " + lineOfText);
			lock (fileLock)
			{
				if (currentDay != DateTime.Today)
				{
					currentDay = DateTime.Today;
					Directory.CreateDirectory(FilePath);
					DeleteOldFiles();
				}
				File.AppendAllText(FileName, line + Environment.NewLine);
			}
		}

		private void DeleteOldFiles()
		{
			string oldest = NameBody + "_" + DateTime.Today.AddDays(-DaysToKeepFiles).ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log";
			foreach (string file in Directory.GetFiles(FilePath, NameBody + "_????????.log"))
			{
				if (string.CompareOrdinal(Path.GetFileName(file), oldest) <= 0)
					File.Delete(file);
			}
		}

		public void Dispose()
		{
		}
	}
}
