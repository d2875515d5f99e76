/*
 * Launches an external command or document and reports the launch to subscribers of CallbackEvent.
 * An instance is built with the command, and optionally an argument, and then one of its three
 * ...Proc methods is called. Each of these logs the command, raises Start, calls Process.Start and
 * raises End; on failure it logs, raises Exception and rethrows. Events go through OnMyEvent,
 * which moves each handler onto the thread of its target control when needed. Process.Start
 * returns once the process is launched, so End marks the launch, not the process exit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Logger;

namespace StudentApplication
{
  // ==========================================================================
  // class ProcessThread
  //
  // Used for calling a process as a thread.
  //
  // ==========================================================================
  public class ProcessThread
  {
    private string logIdPrefix;
    private string processCommandString;
    private string processArgumentString;
    private Form   parent;

    // ------------------------------------------------
    // Event interface
    public event ProcessThreadCallbackEventHandler CallbackEvent;

    /// <summary>
    /// Carries the event kind plus either the failing exception or the command and argument;
    /// members not filled by the chosen constructor stay null.
    /// </summary>
    public class ProcessThreadEventArgs : EventArgs
    {
      private ProcessThreadEventType type;
      private Exception exception;
      private string commandString;
      private string argumentString;

      public ProcessThreadEventArgs(ProcessThreadEventType typeParameter)
      {
        type = typeParameter;
      }

      public ProcessThreadEventArgs(ProcessThreadEventType typeParameter, Exception ex)
      {
        type = typeParameter;
        exception = ex;
      }

      public ProcessThreadEventArgs(ProcessThreadEventType typeParameter, string command, string argument)
      {
        type = typeParameter;
        commandString = command;
        argumentString = argument;
      }

      // Get the Event type parameter...
      public ProcessThreadEventType Event
      {
        get { return type; }
      }
      public Exception ErrorException
      {
        get { return exception; }
      }
      public string Command
      {
        get { return commandString; }
      }
      public string Argument
      {
        get { return argumentString; }
      }
    }


    public enum ProcessThreadEventType
    {
      None      = 0,
      Exception = 1,
      Finally   = 2,
      Start     = 3,
      End       = 4,
      OutputIsReady = 5,
      /// <summary>
      /// Alias with the same value as End, so a handler testing for ExitProcess also matches End
      /// events.
      /// </summary>
      ExitProcess = End,
    }

    // Event proxy...
    private void OnMyEvent(ProcessThreadEventArgs e)
    {
      // Copying to a local means an unsubscribe on another thread cannot turn the delegate null
      // between the check and the loop.
      ProcessThreadCallbackEventHandler callbackEvent = CallbackEvent;
      if (callbackEvent != null)
      {
        // Handlers are called one at a time so each can be sent to its own thread.
        foreach (ProcessThreadCallbackEventHandler handler in callbackEvent.GetInvocationList())
        {
          // A handler whose target is a control or form implements ISynchronizeInvoke; other
          // targets give null and run directly.
          System.ComponentModel.ISynchronizeInvoke synch = handler.Target as System.ComponentModel.ISynchronizeInvoke;
          try
          {
            if (synch != null && synch.InvokeRequired)
            {
              // Invoke is synchronous, so this thread blocks until the handler has run on the
              // control's thread.
              synch.Invoke(handler, new object[] {this, e});
            }
            else
            {
              // An exception from one handler is swallowed by the empty catch, so the remaining
              // handlers in the list still get the event.
              handler.Invoke(this, e);
            }
          }
          catch {}
        }
      }
    }
    // End of event interface
    // ------------------------------------------------


    public ProcessThread(string logPrefix, string command)
    {
      // No argument is stored, so only ProcessThreadProc and HelpThreadProc suit an instance built
      // this way.
      logIdPrefix = logPrefix;
      processCommandString = command;
    }

    public ProcessThread(Form parentForm, string logPrefix, string command)
    {
      parent = parentForm;
      logIdPrefix = logPrefix;
      processCommandString = command;
    }

    public ProcessThread(string logPrefix, string command, string argument)
    {
      logIdPrefix = logPrefix;
      processCommandString = command;
      processArgumentString = argument;
    }
    
    public void ProcessThreadProc()
    {
      try
      {
        // A null command makes ToString throw here, which lands in the general catch below.
        LoggerClient.Log.LogInformation(logIdPrefix + "_action", "ProcessThreadProc Command:" + processCommandString.ToString());

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Start, processCommandString.ToString(), null));

        // A Win32Exception here, which Process.Start throws when the target cannot be started,
        // goes to the first catch, so neither End nor Exception is raised.
        Process.Start(processCommandString);

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.End, processCommandString.ToString(), null));
      }
      catch (System.ComponentModel.Win32Exception ex)
      {
        // This path only logs, under a fixed prefix rather than logIdPrefix, and does not rethrow,
        // so the call returns normally.
        LoggerClient.Log.LogWarning("Student_main", "Win32Exception: " + ex.ToString());
      }
      catch (Exception ex)
      {
        LoggerClient.Log.LogError(logIdPrefix + "_error", "ProcessThreadProc " + processCommandString + ex.ToString());
        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Exception, ex));
        // Rethrowing keeps the original stack trace after subscribers have seen the Exception
        // event.
        throw;
      }
    }

    public void ProcessArgumentThreadProc()
    {
      try
      {
        // This needs the three-argument constructor; without an argument, the ToString call on
        // null throws and goes through the catch below.
        LoggerClient.Log.LogInformation(logIdPrefix + "_action", "ProcessArgumentThreadProc Command:" + processCommandString.ToString()
            + " argument:" + processArgumentString.ToString());

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Start, processCommandString, processArgumentString));

        // Unlike ProcessThreadProc, a Win32Exception is not handled separately here; it is logged,
        // reported and rethrown like any other failure.
        Process.Start(processCommandString, processArgumentString);

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.End, processCommandString, processArgumentString));
      }
      catch (Exception ex)
      {
        LoggerClient.Log.LogError(logIdPrefix + "_error", "ProcessArgumentThreadProc " + processCommandString + " "
            + processArgumentString + ex.ToString());
        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Exception, ex));
        throw;
      }
    }

    /// <summary>
    /// Works the same way as ProcessThreadProc, but every failure, including a Win32Exception,
    /// raises Exception and is rethrown.
    /// </summary>
    public void HelpThreadProc()
    {
      try
      {
        LoggerClient.Log.LogInformation(logIdPrefix + "_action", "HelpThreadProc Command:" + processCommandString.ToString());

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Start, processCommandString, null));

        Process.Start(processCommandString);

        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.End, processCommandString, null));
      }
      catch (Exception ex)
      {
        LoggerClient.Log.LogError(logIdPrefix + "_error", "HelpThreadProc " + processCommandString + ex.ToString());
        OnMyEvent(new ProcessThreadEventArgs(ProcessThreadEventType.Exception, ex));
        throw;
      }
    }
  }
}
