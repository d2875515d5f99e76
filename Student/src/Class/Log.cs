/*
 * Writes application log lines through a clsDayLog instance set up once in the constructor.
 * WriteLine reposts itself onto the parent form's UI thread when called from another thread, then
 * writes under a monitor with a 200 ms try-lock. A line is dropped if that lock times out, and any
 * other failure is swallowed.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DayLog;

namespace StudentApplication.Class
{
	/// <summary>
	/// Summary description for Log.
	/// </summary>
	public class Log
	{
		private clsDayLog applicationLog;
        private object eventWriteLineLock = new object();

		// only used as placeholder for error handling but most likely
		// monitor enter failes due to dead lock condition
		private const Int32 tryMonitorEnterTimeout = 200;

        private Form parent;

		public Log(string logName, string logDirectory, Form parentForm)
		{
			applicationLog = new clsDayLog();
            this.parent = parentForm;

			// keep 5 days of logged data
			applicationLog.DaysToKeepFiles = 5; 
									
			// output all lines to log
			applicationLog.DebugLines = true;
            applicationLog.FilePath = logDirectory;

			applicationLog.NameBody = logName;

			// pass to debug as well
			applicationLog.TraceOutput = true;
			applicationLog.TraceOutputPrefix = "Student";
		}

		/// <summary>
		/// The finalizer disposes the log when the object is collected; the class has no Dispose
		/// method of its own.
		/// </summary>
		~Log()
		{
			if (applicationLog != null)
			{
				applicationLog.Dispose();
				applicationLog = null;
			}
		}
		
		// -------------------------------------------------------
		// PUBLIC
		// -------------------------------------------------------
		public void WriteLine(string lineOfText)
		{
            // BeginInvoke queues the call and returns at once, so lines sent from worker threads
            // are written later, on the form's thread, in posting order.
            if (parent != null && parent.InvokeRequired)
            {
                parent.BeginInvoke(new WriteLineCallback(WriteLine), new object[] { lineOfText });
                return;
            }

            bool lockTaken = false;
            try
			{
                // ------------------
                // Locked
                // ------------------
                lockTaken = Monitor.TryEnter(eventWriteLineLock, tryMonitorEnterTimeout);
                // A timeout drops the line; the only trace is the console message.
                if (!lockTaken)
                {
                    System.Console.WriteLine("!! Log.WriteLine: Monitor.TryEnter failed");
                    return;
                }
                // ------------------

                applicationLog.WriteLine(lineOfText);
			}
			catch 
			{
			}
            finally
            {
                // ------------------
                // Release lock
                // ------------------
                if (lockTaken)
                    Monitor.Exit(eventWriteLineLock);
            }
		}

        public delegate void WriteLineCallback(string lineOfText);
    }
}
