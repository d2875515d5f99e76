/*
 * Polls a set of watched folders on one shared background thread and asks the owner to tell each
 * listening client when a folder's file list changes. Callers register a folder with AddFolder,
 * then attach clients with AddListener, which starts the thread; RemoveListener stops it once no
 * watch has a listener. Each pass sleeps Interval milliseconds in 100 ms steps, rescans every
 * folder while holding m_MonitorObject and compares the file names with the previous scan. It then
 * holds Misc.MonitorObject while calling IWatcherOwner.SendFolderUpdated for each listener of
 * every changed watch.
 */
using System;
using System.Resources;
using System.Collections;
using System.IO;
using System.Timers;
using System.DirectoryServices;
using System.Threading;
using Logger;

namespace SYNEVEL.FileUtility {
  // the Watcher
  class Watcher : IDisposable {
    #region Construction / destruction
    public Watcher(IWatcherOwner a_Owner) {
      m_Owner = a_Owner;
      m_Watches = new ArrayList();
      // Milliseconds. The worker sleeps in 100 ms slices, so 10000 means about 100 slices between
      // scans.
      m_Interval = 10000;//10 seconds
      m_MonitorObject = new object();
      m_RunThread = false;
    }

    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        StopThread();
        m_Watches = null;
      }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// After this the watch list is null, so no other method of this object may be called.
    /// </summary>
    public void Close() {
      StopThread();
      m_Watches = null;
    }

    // adds a folder to watch
    public void AddFolder(object a_Classroom, object a_Dest, string a_Path) {
      Monitor.Enter(m_MonitorObject);
      try {//lock me!
        Watch watch = new Watch(a_Classroom, a_Dest, a_Path);
        // Contains uses Watch.Equals, so a second add with the same classroom, destination and
        // path is ignored and the stored watch keeps its listeners.
        if (m_Watches.Contains(watch))//if it's not already in the list
          return;

        m_Watches.Add(watch);
      } finally {//unlock me!
        Monitor.Exit(m_MonitorObject);
      }
    }//AddFolder

    // Removes a folder to watch
    public void RemoveFolder(object a_Classroom, object a_Dest, string a_Path) {
      Monitor.Enter(m_MonitorObject);
      try {//lock me!
        Watch watch = new Watch(a_Classroom, a_Dest, a_Path);
        try {
          m_Watches.Remove(watch);
        } catch (Exception e) {
          LoggerClient.Log.LogInformation("File", "FILE: " + e);
        }
      } finally {//unlock me!
        Monitor.Exit(m_MonitorObject);
      }
    }//RemoveFolder

    public void AddListener(object a_Classroom, object a_Dest, string a_Path,
                            object a_Client) {
      Monitor.Enter(m_MonitorObject);
      try {//lock me!
        Watch watch = new Watch(a_Classroom, a_Dest, a_Path);
        // A client is attached only if the folder was registered with AddFolder first; otherwise
        // nothing is added and no thread starts.
        int index = m_Watches.IndexOf(watch);
        if (index != -1) {
          (m_Watches[index] as Watch).AddListener(a_Client);
          // StartThread returns at once when the thread is already running, so every AddListener
          // call can make this call.
          StartThread();
        }
      } finally {//unlock me!
        Monitor.Exit(m_MonitorObject);
      }
    }//AddListener

    public void RemoveListener(object a_Classroom, object a_Dest, string a_Path,
                               object a_Client) {
      Monitor.Enter(m_MonitorObject);
      try {//lock me!
        Watch watch = new Watch(a_Classroom, a_Dest, a_Path);
        int index = m_Watches.IndexOf(watch);
        if (index != -1) {
          Watch watch2 = m_Watches[index] as Watch;
          watch2.RemoveListener(a_Client);
          // The thread is shared by all watches, so it stops only when no watch has any listener
          // left.
          if (watch2.Count == 0 && !HasListeners())
            StopThread();
        }
      } finally {//unlock me!
        Monitor.Exit(m_MonitorObject);
      }
    }//RemoveListener

    // true if any watch still has a listener; called with m_MonitorObject held
    private bool HasListeners() {
      foreach (Watch w in m_Watches)
        if (w.Count > 0)
          return true;
      return false;
    }

    public bool IsUnderWatch(object a_Classroom, object a_Dest, string a_Path) {
      Monitor.Enter(m_MonitorObject);
      try {
        Watch watch = new Watch(a_Classroom, a_Dest, a_Path);
        return (m_Watches.Contains(watch) == true);
      } finally {
        Monitor.Exit(m_MonitorObject);
      }
    }

    #region Properties
    public int Interval {
      set {
        Monitor.Enter(m_MonitorObject);
        try {
          m_Interval = value;
        } finally {
          Monitor.Exit(m_MonitorObject);
        }
      }
      get {
        Monitor.Enter(m_MonitorObject);
        try {
          return m_Interval;
        } finally {
          Monitor.Exit(m_MonitorObject);
        }
      }
    }

    /// <summary>
    /// Reads and writes go through m_MonitorObject so the worker thread and callers see the same
    /// flag value.
    /// </summary>
    private bool RunThread {
      set {
        Monitor.Enter(m_MonitorObject);
        try {
          m_RunThread = value;
        } finally {
          Monitor.Exit(m_MonitorObject);
        }
      }
      get {
        Monitor.Enter(m_MonitorObject);
        try {
          return m_RunThread;
        } finally {
          Monitor.Exit(m_MonitorObject);
        }
      }
    }
    #endregion

    #region Thread
    private void StartThread() {
      Monitor.Enter(m_MonitorObject);
      try {
        // Monitor is reentrant, so entering the lock again inside the RunThread property while it
        // is held here does not block.
        if (RunThread == true)
          return;

        RunThread = true;
        // create the looper thread
        m_Thread = new Thread(WatcherThread);
        m_Thread.Priority = ThreadPriority.BelowNormal;
        m_Thread.Name = "Folder watcher";
        m_Thread.Start();
      } finally {
        Monitor.Exit(m_MonitorObject);
      }
    }

    /// <summary>
    /// Called with m_MonitorObject already held from RemoveListener, or without it from Dispose and
    /// Close.
    /// </summary>
    private void StopThread() {
      if (RunThread) {
        LoggerClient.Log.LogInformation("File", "FILE: " + "Stopping watcher thread");
        // signal termination
        RunThread = false;

        if (m_Thread != null) {
          // The worker checks the flag after every 100 ms sleep slice, so 500 ms normally lets it
          // exit; otherwise the thread is aborted.
          if (!m_Thread.Join(500)) {
            LoggerClient.Log.LogInformation("File", "FILE: " + "Watcher thread did not respond to terminate command, aborting");
            m_Thread.Abort();
          }
          m_Thread = null;
        }
      }
    }

    private void WatcherThread() {
      FileInfo[] files = null;
      Watch watch;

      ArrayList updatedPaths = new ArrayList();

      LoggerClient.Log.LogInformation("File", "FILE: " + "Watcher thread started");
      while (RunThread) {
        // sleep for a while
        int totalSleep = 0;
        if (RunThread) {
          // Interval is read again on each slice, so a new value takes effect during the current
          // sleep.
          while (totalSleep < Interval) {
            Thread.Sleep(100);
            totalSleep += 100;
            if (!RunThread)
              break;
          }
        }
        // check the paths for update
        if (RunThread) {
          Monitor.Enter(m_MonitorObject);
          try {// lock me!
            updatedPaths.Clear();
            for (int i = 0; i < m_Watches.Count; i++) {
              watch = m_Watches[i] as Watch;
              // get files...
              try {
                // Only DirectoryNotFoundException is caught and treated as an empty folder, so a
                // watch whose folder disappears reports one change. A folder that cannot be read
                // for other I/O or access reasons is skipped for this scan.
                files = FileList.Get(watch.Path);
              } catch (DirectoryNotFoundException e) {
                LoggerClient.Log.LogInformation("File", "FILE: " + e);
                files = new FileInfo[0];
              } catch (IOException e) {
                LoggerClient.Log.LogInformation("File", "FILE: " + e);
                continue;
              } catch (UnauthorizedAccessException e) {
                LoggerClient.Log.LogInformation("File", "FILE: " + e);
                continue;
              }
              // check if there are found changes
              FileInfo[] c_Files;
              // A null Files means the folder has not been scanned yet, and it is reported as
              // updated on its first scan.
              if ((c_Files=watch.Files)!=null) {
                bool changed = false;
                if (files.Length != c_Files.Length)
                  changed = true;
                else {
                  // Only names are compared, position by position: [a, b] against [a, c] differs
                  // at j = 1, and the same names in another order also count as a change, while a
                  // file rewritten under the same name does not.
                  for (int j = 0; j < files.Length; j++)
                    if (!files[j].Name.Equals(watch.Files[j].Name)) {
                      changed = true;
                      break;
                    }
                }

                if (changed == true)
                  updatedPaths.Add(watch);
              } else
                updatedPaths.Add(watch);
              // Stored even when nothing changed, so the next pass compares against this scan.
              watch.Files = files;
              // Pauses about 1 ms after each folder, with m_MonitorObject still held.
              Thread.Sleep(1);
            }//for
          } finally {//unlock me!
            Monitor.Exit(m_MonitorObject);
          }

          // send the notifications
          if (updatedPaths.Count > 0) {
            // Notifications are sent after m_MonitorObject is released, under Misc.MonitorObject,
            // the lock ShareList also uses.
            Monitor.Enter(Misc.MonitorObject);
            try {
              int clnt;
              for (int i = 0; i < updatedPaths.Count; i++) {
                watch = updatedPaths[i] as Watch;
                // One call per listener per changed watch, so two changed watches with three
                // listeners each make six calls.
                for (clnt = 0; clnt < watch.Listeners.Count; clnt++)
                  m_Owner.SendFolderUpdated(watch.Classroom, watch.Dest, watch.Listeners[clnt], watch.Path);
              }
            } finally {//unlock me!
              Monitor.Exit(Misc.MonitorObject);
            }
          }
        }
      }
      LoggerClient.Log.LogInformation("File", "FILE: " + "Watcher thread stopped");
    }
    #endregion

    #region Members
    private bool m_RunThread;
    private object m_MonitorObject;
    private IWatcherOwner m_Owner;
    private ArrayList m_Watches;
    private int m_Interval;
    private Thread m_Thread;
    #endregion
  }
}
