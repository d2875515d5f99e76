using System;

namespace Pridelio.ActivationTool.Core
{
	internal class LoggerHelper
	{
		/// <summary>
		/// Shared by every method; stays null until Initialize runs, and each method checks it, so
		/// calls made earlier are dropped without error.
		/// </summary>
		private static log4net.ILog log;

		/// <summary>
		/// A later call replaces the logger for all callers, and passing null turns logging off.
		/// </summary>
		internal static void Initialize(log4net.ILog log)
		{
			LoggerHelper.log = log;
		}

		internal static void LogError(object message)
		{
			if (log != null)
				log.Error(message);
		}

		internal static void LogError(object message, Exception ex)
		{
			if (log != null)
				log.Error(message, ex);
		}

		/// <summary>
		/// log4net's ErrorFormat fills the placeholders in the message with args.
		/// </summary>
		internal static void LogErrorFormatted(string formattedMessage, params object[] args)
		{
			if (log != null)
				log.ErrorFormat(formattedMessage, args);
		}

		internal static void LogInfo(object message)
		{
			if (log != null)
				log.Info(message);
		}

		internal static void LogInfo(object message, Exception ex)
		{
			if (log != null)
				log.Info(message, ex);
		}

		internal static void LogInfoFormatted(string formattedMessage, params object[] args)
		{
			if (log != null)
				log.InfoFormat(formattedMessage, args);
		}
	}
}
