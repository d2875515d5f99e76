using System;
using System.Threading;
using System.Windows.Forms;

using Logger;
using DayLog;

namespace StudentApplication
{
  /// <summary>
  /// Four day logs (error, event, component, action). Each write is marshalled to the parent form's
  /// thread and then guarded by a monitor that waits at most 200 ms.
  /// </summary>
  public class LogWriter
  {
  #region Constructor and Destructor
    /// Constructor
    public LogWriter(string appName, string postfix, bool startLogWriting, bool errorLogWriting, Form parentForm, string logPath)
    {
      // Every write method calls parent.InvokeRequired, so the form must not be null.
      parent = parentForm;

      // Toggle to correct initial value
      // -------------------------------
      

      enableErrorLog = errorLogWriting;

      // The event, action and component logs share one start flag; only the error log has its own.
      enableEventLog = startLogWriting;
      enableActionLog = startLogWriting;
      enableComponentLog = startLogWriting;
      

      // For example, appName "Student" and postfix "A" give file name bodies such as
      // "Student_A_error".
      string logIdPrefix = appName + "_" + postfix;

      // Log specification
      // -----------------
      errorLog = new clsDayLog();
      // Each log keeps five days of files.
      errorLog.DaysToKeepFiles = 5;
      errorLog.DebugLines = true;
      errorLog.FilePath = logPath;
      errorLog.NameBody = logIdPrefix + "_error";
      errorLog.DisableLogWriting = !enableErrorLog;
      

      // Time-out on monitor waits
      monitorTryEnterWaitTime = new TimeSpan(2000000);  // 2.000.000 HCT => 200 ms

      // Log specification
      // -----------------
      eventLog = new clsDayLog();
      eventLog.DaysToKeepFiles = 5;
      eventLog.DebugLines = true;
      eventLog.FilePath = logPath;
      eventLog.NameBody = logIdPrefix + "_event";
      eventLog.DisableLogWriting = !enableEventLog;
      

      // Log specification
      // -----------------
      eventComponentLog = new clsDayLog();
      eventComponentLog.DaysToKeepFiles = 5;
      eventComponentLog.DebugLines = true;
      eventComponentLog.FilePath = logPath;
      eventComponentLog.NameBody = logIdPrefix + "_eventComponent";
      eventComponentLog.DisableLogWriting = !enableComponentLog;


      // Log specification
      // -----------------
      actionLog = new clsDayLog();
      actionLog.DaysToKeepFiles = 5;
      actionLog.DebugLines = true;
      actionLog.FilePath = logPath;
      actionLog.NameBody = logIdPrefix + "_action";
      actionLog.DisableLogWriting = !enableActionLog;

      // The headers go out only after all four logs exist. Each one is dropped if its log is
      // disabled, because the write methods check their flag first.
      Error(HEADERSEPARATORLINE_TEXT, null);
      Error(appName + " started (errorlog).", null);
      Error(HEADERSEPARATORLINE_TEXT, null);

      Event(HEADERSEPARATORLINE_TEXT);
      Event(appName + " started(eventlog).");
      Event(HEADERSEPARATORLINE_TEXT);

      Component(HEADERSEPARATORLINE_TEXT);
      Component(appName + " started(eventComponentlog).");
      Component(HEADERSEPARATORLINE_TEXT);
      
      Action(HEADERSEPARATORLINE_TEXT);
      Action(appName + " started(actionlog).");
      Action(HEADERSEPARATORLINE_TEXT);
    }
    
    // Destructor - close the log files
    ~LogWriter()
    {
      // Make sure to close log files
      if (errorLog != null)
      {
        errorLog.Dispose();
        errorLog = null;
      }
      
      // Make sure to close log files
      if (eventLog != null)
      {
        eventLog.Dispose();
        eventLog = null;
      }
      
      // Make sure to close log files
      if (eventComponentLog != null)
      {
        eventComponentLog.Dispose();
        eventComponentLog = null;
      }
      
      // Make sure to close log files
      if (actionLog != null)
      {
        actionLog.Dispose();
        actionLog = null;
      }
    }
  #endregion
  
  /**
   * Query functions
   *
   *
   */
    public string ErrorLogFileName()
    {
       return errorLog.FileName;
    }
    
    public string EventLogFileName()
    {
       return eventLog.FileName;
    }
    
    public string ActionLogFileName()
    {
       return actionLog.FileName;
    }
    
    public string ComponentLogFileName()
    {
       return eventComponentLog.FileName;
    }
  
  /**
   * OpenStartStop functions (The functions that decides when logging should take place).
   *
   *
   */
    public void ToggleLog(LogType type, bool downValue)
    {
      // Error and None fall through to the default branch, so the error log's state is fixed at
      // construction.
      switch(type)
      {
        case LogType.Event:
           enableEventLog = downValue;
           eventLog.DisableLogWriting = !enableEventLog;
           break;
           
        case LogType.Action:
           enableActionLog = downValue;
           actionLog.DisableLogWriting = !enableActionLog;
           break;

        case LogType.Component:
           enableComponentLog = downValue;
           eventComponentLog.DisableLogWriting = !enableComponentLog;
           break;
           
        default:
           break;
      }
    }  // ^^^ ToggleLog


    // Delegates for calling self in correct thread.
    public delegate void ErrorCallback(string errorText, Exception ex);
    public delegate void EventCallback(string eventText);
    public delegate void ActionCallback(string actionText);
    public delegate void ComponentCallback(string componentText);

  /**
   *  Error() - write text with error date/time and thread information
   */
    public void Error(string errorText, Exception ex)
    {
      // The flag is checked before marshalling, so a disabled log never posts to the UI thread.
      if (!enableErrorLog) return;

      if (parent.InvokeRequired)
      {
        // BeginInvoke does not wait: the entry is written later on the parent's thread, after this
        // call has returned.
        parent.BeginInvoke(new ErrorCallback(Error), new object[]{errorText, ex});
        return;  // Call is marshalled to the parent's thread.
      }
      
      // Wait for other (parallel) write jobs to release before writing to log
      try
      {
        // If the lock is not obtained within 200 ms, the entry is dropped and only a console line
        // is written.
        if (!Monitor.TryEnter(errorLogLockObject, monitorTryEnterWaitTime))
        {
          Console.WriteLine("LogWriter Error Monitor error");
          return;
        }

        // Write text to log
        errorLog.WriteLine(clsDayLog.LOG_ENTRYTYPE.ERROR, errorText);
        // The exception's message, source and stack trace each become a separate error line.
        if (ex != null)
        {
          errorLog.WriteLine(clsDayLog.LOG_ENTRYTYPE.ERROR, ex.Message);
          errorLog.WriteLine(clsDayLog.LOG_ENTRYTYPE.ERROR, ex.Source);
          errorLog.WriteLine(clsDayLog.LOG_ENTRYTYPE.ERROR, ex.StackTrace);
        }
      }
      finally     
      {
        // Release the monitor
        Monitor.Exit(errorLogLockObject);
      }
    }
    


  /**
   *  Event() - write text with event date/time and thread information
   */
    public void Event(string eventText)
    {
      if (!enableEventLog) return;

      if (parent.InvokeRequired)
      {
        parent.BeginInvoke(new EventCallback(Event), new object[]{eventText});
        return;  // Call is marshalled to the parent's thread.
      }
      
      // Wait for other (parallel) write jobs to release before writing to log
      try
      {
        // The event and component logs share one lock object, so writes to either wait on each
        // other.
        if (!Monitor.TryEnter(eventComponentLockObject, monitorTryEnterWaitTime))
        {
          Console.WriteLine("LogWriter Event Monitor error");
          return;
        }

        // Write text to log
        eventLog.WriteLine(eventText);
      }
      finally     
      {
        // Release the monitor
        Monitor.Exit(eventComponentLockObject);
      }
    }


  /**
   *  Action() - write text with event date/time and thread information
   */
    public void Action(string actionText)
    {
      if (!enableActionLog) return;

      if (parent.InvokeRequired)
      {
        parent.BeginInvoke(new ActionCallback(Action), new object[]{actionText});
        return;  // Call is marshalled to the parent's thread.
      }
      
      // Wait for other (parallel) write jobs to release before writing to log
      try
      {
        if (!Monitor.TryEnter(actionLogLockObject, monitorTryEnterWaitTime))
        {
          Console.WriteLine("LogWriter Action Monitor error");
          return;
        }

        // Write text to log
        actionLog.WriteLine(clsDayLog.LOG_ENTRYTYPE.DEBUG, actionText);
      }
      finally     
      {
        // Release the monitor
        Monitor.Exit(actionLogLockObject);
      }
    }

  
  /**
   *  Component() - write text with event date/time and thread information
   */
    public void Component(string componentText)
    {
      if (!enableComponentLog) return;

      if (parent.InvokeRequired)
      {
        parent.BeginInvoke(new ComponentCallback(Component), new object[]{componentText});
        return;  // Call is marshalled to the parent's thread.
      }
      
      // Wait for other (parallel) write jobs to release before writing to log
      try
      {
        // This is the same lock as in Event(), so component and event writes are serialised
        // together.
        if (!Monitor.TryEnter(eventComponentLockObject, monitorTryEnterWaitTime))
        {
          Console.WriteLine("LogWriter Component Monitor error");
          return;
        }

        // Write text to log
        eventComponentLog.WriteLine(componentText);
      }
      finally     
      {
        // Release the monitor
        Monitor.Exit(eventComponentLockObject);
      }
    }

    public enum LogType
    {
       None      = 0,
       Event     = 1,
       Error     = 2,
       Action    = 3,
       Component = 4
    }

    /// <summary>
    /// The three prefixes all have the same 11-character width, so text placed after them lines up.
    /// </summary>
    public string NoteText
    {
      get { return NOTE_TEXT; }
    }

    public string WarningText
    {
      get { return WARNING_TEXT; }
    }

    public string ErrorText
    {
      get { return ERROR_TEXT; }
    }

  private TimeSpan monitorTryEnterWaitTime;

  private DayLog.clsDayLog errorLog;
  private DayLog.clsDayLog eventLog;
  private DayLog.clsDayLog eventComponentLog;
  private DayLog.clsDayLog actionLog;

  private bool     enableErrorLog;
  private bool     enableEventLog;
  private bool     enableActionLog;
  private bool     enableComponentLog;

  private Form     parent;

  private object   errorLogLockObject      = new object();  // an empty secondary "thread queue object"
  private object   eventLogLockObject      = new object();  // an empty secondary "thread queue object"
  private object   eventComponentLockObject = new object();  // an empty tertiary "thread queue object"
  private object   actionLogLockObject      = new object();  // an empty secondary "thread queue object"
  
  const string HEADERSEPARATORLINE_TEXT = "--------------------------------------";
  const string NOTE_TEXT        = "- Note    -";
  const string WARNING_TEXT     = "- Warning -";
  const string ERROR_TEXT       = "- Error   -";
}
}
