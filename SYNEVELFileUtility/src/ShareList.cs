using System;
using System.Collections;
using System.IO;
using System.DirectoryServices;
using System.Threading;
using Logger;

namespace SYNEVEL.FileUtility {
  // the Share
  class ShareList : IDisposable {
    /// <summary>
    /// Raised with false after a share is added and with true after one is removed; handlers run
    /// while Misc.MonitorObject is held.
    /// </summary>
    public virtual event FileUtilFolderShare eventFolderShare;

    public ShareList() {
      m_Monitor = new object();
      m_Shares = new ArrayList();
    }

    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        RemoveAll();
      }
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The path is normalised before the lookup, so an existing share that compares equal is
    /// removed first (raising a removal event) and the list never holds duplicates.
    /// </summary>
    public void Add(ShareItem a_Share) {
      Monitor.Enter(Misc.MonitorObject);
      try {
        a_Share.Path = CheckPath(a_Share.Path);
        if (m_Shares.Contains(a_Share))
          Remove(a_Share);
        m_Shares.Add(a_Share);
        if (eventFolderShare!=null)
          eventFolderShare(new FolderShareEventArgs(a_Share, false));
      } finally {
        Monitor.Exit(Misc.MonitorObject);
      }
    }

    public void Remove(ShareItem a_Share) {
      Monitor.Enter(Misc.MonitorObject);
      try {
        int index = m_Shares.IndexOf(a_Share);
        // check path
        if (a_Share.Path != null)
          a_Share.Path = CheckPath(a_Share.Path);
        if (index != -1) {
          m_Shares.RemoveAt(index);
          if (eventFolderShare!=null)
            eventFolderShare(new FolderShareEventArgs(a_Share, true));
        }
      } finally {
        Monitor.Exit(Misc.MonitorObject);
      }
    }

    public void RemoveAll() {
      Monitor.Enter(Misc.MonitorObject);
      try {
        // Walks backwards so RemoveAt does not shift the entries still to visit; one removal event
        // is raised per share.
        for (int i = m_Shares.Count - 1; i >= 0; i--) {
          ShareItem share = m_Shares[i] as ShareItem;
          m_Shares.RemoveAt(i);
          if (eventFolderShare!=null)
            eventFolderShare(new FolderShareEventArgs(share, true));
        }
      } finally {
        Monitor.Exit(Misc.MonitorObject);
      }
    }

    /// <summary>
    /// Searches the given array, not this list; a null array returns null and the path must match
    /// exactly, including the trailing separator CheckPath adds.
    /// </summary>
    public ShareItem GetShareByPath(ShareItem[] a_Shares, string a_Path) {
      if (a_Shares == null)
        return null;

      for (int i = 0; i < a_Shares.Length; i++) {
        if (a_Shares[i].Path.Equals(a_Path))
          return a_Shares[i];
      }
      return null;
    }

    public ShareItem GetShare(ShareItem[] a_Shares, string a_ShareName) {
      if (a_Shares == null)
        return null;

      for (int i = 0; i < a_Shares.Length; i++) {
        if (a_Shares[i].Name.Equals(a_ShareName))
          return a_Shares[i];
      }
      return null;
    }

    /// <summary>
    /// Reads m_Shares while holding Misc.MonitorObject, like Add and Remove. Returns an empty
    /// array when nothing matches.
    /// </summary>
    public ShareItem[] GetShares(ShareCompareObject a_CompareObject)
    {
      ArrayList shareList = new ArrayList();
      IEnumerator enumerator;
      Monitor.Enter(Misc.MonitorObject);
      try {
        for (enumerator = m_Shares.GetEnumerator(); enumerator.MoveNext();) {
          ShareItem shareItem = enumerator.Current as ShareItem;
          if (shareItem.ContainsCompareObject(a_CompareObject))
            shareList.Add(shareItem);
        }//for
      } finally {
        Monitor.Exit(Misc.MonitorObject);
      }
      ShareItem[] shares = new ShareItem[shareList.Count];
      for (int i = 0; i < shareList.Count; i++)
        shares[i] = shareList[i] as ShareItem;
      return shares;
    }
    public bool IsShared(ShareItem a_Share) {
      Monitor.Enter(Misc.MonitorObject);
      try {
        return (m_Shares.Contains(a_Share)==true);
      } finally {
        Monitor.Exit(Misc.MonitorObject);
      }
    }

    #region Static
    /// <summary>
    /// Strips every trailing separator ('\\' or this system's) and space, then adds exactly one
    /// separator of this system, so on Windows "C:\Data \\" and "C:\Data" both become "C:\Data\".
    /// A null path throws.
    /// </summary>
    public static string CheckPath(string a_Path) {
      string path;
      path = a_Path.TrimEnd(new char[] {'\\', Path.DirectorySeparatorChar, ' '}) + Path.DirectorySeparatorChar;

      return path;
    }
    #endregion

    #region Members
    private object m_Monitor;
    private ArrayList m_Shares;
    #endregion
  }
}
