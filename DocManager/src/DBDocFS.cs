/*
 * Tracks files opened in their associated applications and drives each file's process from a set
 * of string properties. A document-state property and an exit-type property decide whether the
 * file is started, its window is asked to close, its process is killed or the file is deleted.
 * DocumentOpener keeps the DocItem entries in a list guarded by a lock on that list. Open, Close
 * and SetProperties (when asked to apply) edit an entry and queue DocItem.ApplyProperties on the
 * thread pool, so processes start and stop off the caller's thread. When a started process exits,
 * its entries are dropped and DocumentClosed is raised with the file name.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DocManager
{
  /// <summary>
  /// Name is both the key the opener matches entries by and the path given to Process.Start and
  /// File.Delete.
  /// </summary>
  public class DocItem
  {
    public String Name;
    public System.Diagnostics.Process Process;
    public Dictionary<String, String> Properties;
    /// <summary>
    /// Without properties or a state value nothing happens. The opened state starts the file, and
    /// the closed state ends the process as the exit type says. Any state other than opened or
    /// closed, such as do-not-close, does nothing.
    /// </summary>
    public void ApplyProperties()
    {
      String val, val2;
      // Records that an exit-type branch already ended or closed the process, so the fallback
      // below does not call CloseMainWindow a second time.
      Boolean close = false;

      if(Properties != null)
      {
        Properties.TryGetValue(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, out val);
        Properties.TryGetValue(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_EXITTYPE, out val2);
        if (val != null)
        {
          if (val.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_CLOSED))
          {
            if (val2 != null)
            {
              if (val2.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCEXITTYPE_NAME_NOSAVE))
              {
                if (Process != null)
                {
                  if (!Process.HasExited)
                  {
                    Process.Kill();
                    close = true;
                  }
                }
              }
              else if (val2.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCEXITTYPE_NAME_ALLOWSAVE))
              {
                if (Process != null)
                {
                  if (!Process.HasExited)
                  {
                    Process.CloseMainWindow();
                    close = true;
                  }
                }
              }
              else if (val2.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCEXITTYPE_NAME_DELETE))
              {
                Boolean cont = false;

                if(Process != null)
                {
                  if(!Process.HasExited)
                  {
                    Process.Kill();
                    close = true;
                  }
                }

                // A process that was just killed may still hold the file, so deletion is tried up
                // to 10 times, 200 ms apart, which is about 2 seconds at most. Only an IOException
                // triggers a retry; any other exception leaves the method.
                if(System.IO.File.Exists(Name))
                {
                  for(Int32 n = 0; n < 10; n++)
                  {
                    cont = false;
                    try
                    {
                      System.IO.File.Delete(Name);
                    }
                    catch (System.IO.IOException) { cont = true; }

                    if(!cont) { break; }
                    Thread.Sleep(200);
                  }
                }
              }
            }

            // Fallback for a missing or unrecognised exit type, or a process that had already
            // exited: the main window is asked to close.
            if (Process != null)
            {
              if (!close)
              {
                Process.CloseMainWindow();
                close = true;
              }
            }
          }
          else if (val.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_OPENED))
          {
            // Process.Start on a file name opens it in its associated application; it returns
            // null when an existing process handles the file, and then there is no process to watch.
            Process = System.Diagnostics.Process.Start(Name);
            if (Process != null)
            {
              // Needed for the Exited event that DocumentOpener attaches to be raised at all.
              Process.EnableRaisingEvents = true;
            }
          }
        }
      }
    }
  }

  public class DocumentOpener
  {
    /// <summary>
    /// Shared by callers, thread-pool work items and the Exited handler, so every access to it
    /// locks the list.
    /// </summary>
    private System.Collections.ObjectModel.Collection<DocItem> List;

    public delegate void eventDocumentClosed(String a_Name);
    public event eventDocumentClosed DocumentClosed;

    public DocumentOpener()
    {
      List = new System.Collections.ObjectModel.Collection<DocItem>();
    }

    /// <summary>
    /// Thread-pool callback. It notes whether a process existed before applying, so Process_Exited
    /// is attached only to a process this call started and only while it is still running.
    /// Exceptions are traced so that none escapes the pool thread.
    /// </summary>
    public void ApplyProperties(object a_Item)
    {
      DocItem item = (DocItem)a_Item;
      Boolean exists;

      if (item == null) { return; }
      try
      {
        exists = (item.Process != null);
        item.ApplyProperties();

        if(!exists)
        {
          if (item.Process != null)
          {
            if (!item.Process.HasExited)
            {
              item.Process.Exited += new EventHandler(Process_Exited);
            }
          }
        }
      }
      catch(Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
      }
    }
    public void Open(String a_File)
    {
      Open(a_File, null);
    }
    /// <summary>
    /// The same file may be added more than once; later calls act on every entry whose Name
    /// matches. With null properties the queued apply finds no state, so the file is only listed
    /// and no application starts.
    /// </summary>
    public void Open(String a_File, Dictionary<String, String> a_Properties)
    {
      if(List == null) { return; }
      lock (List)
      try
      {
        DocItem item = new DocItem();

        item.Name = a_File;
        item.Properties = a_Properties;
        List.Add(item);
        System.Threading.ThreadPool.QueueUserWorkItem(ApplyProperties, item);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
      }
    }
    public void Close(String a_File)
    {
      Close(a_File, null);
    }
    /// <summary>
    /// The properties are merged first without being applied. Each matching entry then has its
    /// state forced to closed, unless it is already closed or set to do-not-close. For example,
    /// state opened with exit type allow-save becomes closed, and the queued apply calls
    /// CloseMainWindow. A do-not-close entry is still removed, but its process is left running.
    /// </summary>
    public void Close(String a_File, Dictionary<String, String> a_Properties)
    {
      String State;
      System.Collections.ArrayList toRemove = new System.Collections.ArrayList();
      if(List == null) { return; }
      lock (List)
      try
      {
        if(a_Properties != null)
        {
          SetProperties(a_File, a_Properties, false);
        }

        foreach (DocItem dit in List)
        {
          if(dit.Name.Equals(a_File))
          {
            // A document opened through Open(a_File) has no properties, so an empty set is made
            // here before the state is read.
            if (dit.Properties == null) { dit.Properties = new Dictionary<String, String>(); }
            if(dit.Properties.TryGetValue(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, out State))
            {
              if(!State.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_CLOSED) &&
                 !State.Equals(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_DO_NOT_CLOSE))
              {
                dit.Properties.Remove(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE);
              }
            }
            if (!dit.Properties.TryGetValue(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, out State))
            {
              dit.Properties.Add(SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, SYNEVELCommon.SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_CLOSED);
            }
            toRemove.Add(dit);
          }
        }

        foreach(DocItem dit in toRemove)
        {
          List.Remove(dit);
          // Raised only while the process is still running. Because the entry has left the list,
          // the Exited handler will not find it and raise the event again.
          if (DocumentClosed != null)
          {
            if (dit.Process != null)
            {
              if (!dit.Process.HasExited)
              {
                DocumentClosed(dit.Name);
              }
            }
          }
          // The entry is already out of the list, so the apply acts on the process and file alone.
          System.Threading.ThreadPool.QueueUserWorkItem(ApplyProperties, dit);
        }

      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
      }
    }
    public void SetProperties(String a_File, Dictionary<String, String> a_Properties)
    {
      SetProperties(a_File, a_Properties, true);
    }
    /// <summary>
    /// An existing key is replaced by removing it and then adding the new value. With a_Apply true,
    /// each matching entry gets an apply queued, so setting the state to opened starts that file.
    /// </summary>
    public void SetProperties(String a_File, Dictionary<String, String> a_Properties, Boolean a_Apply)
    {
      if (List == null) { return; }
      lock (List)
      try
      {
        foreach (DocItem dit in List)
        {
          if (dit.Name.Equals(a_File))
          {
            if (dit.Properties == null) { dit.Properties = new Dictionary<String, String>(); }
            foreach(KeyValuePair<String, String> kvp in a_Properties)
            {
              if (dit.Properties.ContainsKey(kvp.Key))
              {
                dit.Properties.Remove(kvp.Key);
              }
              dit.Properties.Add(kvp.Key, kvp.Value);
            }

            if (a_Apply) { System.Threading.ThreadPool.QueueUserWorkItem(ApplyProperties, dit); }
          }
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
      }
    }
    /// <summary>
    /// Only the keys of a_Properties are used; their values are ignored, and no apply is queued, so
    /// running processes are not affected.
    /// </summary>
    public void RemoveProperties(String a_File, Dictionary<String, String> a_Properties)
    {
      if (List == null) { return; }
      lock (List)
      try
      {
        foreach (DocItem dit in List)
        {
          if (dit.Name.Equals(a_File))
          {
            foreach (KeyValuePair<String, String> kvp in a_Properties)
            {
              if (dit.Properties.ContainsKey(kvp.Key))
              {
                dit.Properties.Remove(kvp.Key);
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine(e.ToString());
      }
    }
    /// <summary>
    /// Matches entries by the exited Process object, raises DocumentClosed for each one, then
    /// removes them after the loop, because the list cannot be changed while it is being
    /// enumerated.
    /// </summary>
    void Process_Exited(object sender, EventArgs e)
    {
      System.Diagnostics.Process processx = (System.Diagnostics.Process)sender;
      System.Collections.ArrayList toRemove = new System.Collections.ArrayList();
      lock (List)
      try
      {
        foreach (DocItem dit in List)
        {
          if (dit.Process != null)
          {
            if (dit.Process.Equals(processx))
            {
              if (DocumentClosed != null)
              {
                DocumentClosed(dit.Name);
              }
              toRemove.Add(dit);
            }
          }
        }

        foreach (DocItem dit in toRemove)
        {
          List.Remove(dit);
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
      }
    }
  }
}
