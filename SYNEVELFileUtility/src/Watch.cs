/*
 * Holds one watched folder, keyed by classroom, destination and path, together with the file list
 * from its last scan and the clients to notify. A new Watch built from the same three keys
 * compares equal to a stored one, so callers find stored watches in a list by constructing a
 * temporary Watch. Files is null until the first scan.
 */
using System;
using System.Collections;
using System.IO;
using System.Timers;
using System.DirectoryServices;
using Logger;

namespace SYNEVEL.FileUtility {
  // Watches one folder.
  // Has a list of watcher clients
  class Watch : IDisposable {
    #region Construction / destruction
    /// <summary>
    /// All three keys must be non-null or ArgumentNullException is thrown, so Equals can call them
    /// without null checks.
    /// </summary>
    public Watch(object a_Classroom, object a_Dest, string a_Path) {
      if (a_Classroom != null && a_Dest != null && a_Path != null) {
        Classroom = a_Classroom;
        Dest = a_Dest;
        Path = a_Path;
        Files = null;
        Listeners = new ArrayList();
      } else
        throw new ArgumentNullException("Add watch");
    }

    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        Listeners = null;
      }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion//Construction / destruction

    #region Listeners
    /// <summary>
    /// A client already in the list is not added again, so each change reaches it at most once per
    /// watch.
    /// </summary>
    public void AddListener(object a_Client) {
      if (!Listeners.Contains(a_Client))
        Listeners.Add(a_Client);
    }//AddListener

    public void RemoveListener(object a_Client) {
      try {
        Listeners.Remove(a_Client);
      } catch (Exception e) {
        LoggerClient.Log.LogInformation("File", "FILE: " + e);
      }
    }
    #endregion//Listeners

    /// <summary>
    /// Only an object whose runtime type is exactly Watch can match; the three keys are compared
    /// with their own Equals.
    /// </summary>
    public override bool Equals(object o) {
      if (o != null && o.GetType().Equals(typeof(Watch))) {
        Watch compare = o as Watch;
        if (Classroom.Equals(compare.Classroom) &&
            Dest.Equals(compare.Dest) &&
            Path.Equals(compare.Path))
          return true;
      }

      return false;
    }

    public int Count {
      get {
        return Listeners.Count;
      }
    }

    #region Members
    public object Classroom;
    public object Dest;
    public string Path;
    public FileInfo[] Files;
    public ArrayList Listeners;
    #endregion
  }//Watch
}
