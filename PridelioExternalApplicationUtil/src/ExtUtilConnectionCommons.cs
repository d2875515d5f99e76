/*
 * Shared settings and helper types for the socket link between the host side and external utils.
 * It defines message ids, connection states and side types, the loopback address and listen
 * backlog, and a port kept in the current user's registry so both sides find the same listener.
 * Internal helpers hold per-socket receive buffers and group classroom and session pairs by util
 * type.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using SYNEVELCommon;
using Logger;
using Microsoft.Win32;


namespace Pridelio.ExternalApplicationUtil
{
  public class ExtUtilConnectionCommons
  {
    public enum MessageId
    {
      Start,
      Stop,
      Data,
      Properties,
      /// <summary>
      /// Start to Properties take 0 to 3, and Custom begins at 100.
      /// </summary>
      Custom = 100
    }

    public enum ConnectionState
    {
      Closed = 1,
      Opening = 2,
      Open = 3,
      Closing =4
    }

    public enum ConnectionType
    {
      SYNEVELConnection = 1,
      ExtAppConnection = 2
    }

    /// <summary>
    /// Read from the registry on every get. A missing key returns the last cached value, which is
    /// 2441 at first, and a missing Port value returns 2441. The cast needs a DWORD, which is how
    /// the setter stores it.
    /// </summary>
    public static int Port
    {
      get
      {
        RegistryKey cuh = Registry.CurrentUser;
        RegistryKey cmckey = cuh.OpenSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\SYNEVEL\\ExternalApp", false);

        if (cmckey != null)
        {
          sPort = (int) cmckey.GetValue("Port", 2441);
          cmckey.Close();
        }

        cuh.Close();

        return sPort;
      }

      set
      {
        // The cache is updated first, so a later get still returns this value if the key cannot be
        // opened.
        sPort = value;

        RegistryKey cuh = Registry.CurrentUser;
        // this creates these registry keys if not existing already
        cuh.CreateSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\SYNEVEL\\ExternalApp",
          RegistryKeyPermissionCheck.ReadWriteSubTree);

        RegistryKey cmckey = cuh.OpenSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\SYNEVEL\\ExternalApp", true);

        if (cmckey != null)
        {
          cmckey.SetValue("Port", sPort, RegistryValueKind.DWord);
          cmckey.Close();
        }

        cuh.Close();
      }
    }
    private static int sPort = 2441; //default value

    internal class SocketStateObject
		{
      public DateTime startTime;

      /// <summary>
      /// 131072 bytes, the largest chunk one receive call may deliver.
      /// </summary>
      public const int BufferSize = 65536*2;

      public byte[] ReceiveBuffer = new byte[BufferSize];
      public Socket UtilSocket;
      public DynamicByteQueue ReceiveQueue = new DynamicByteQueue();

      public SocketStateObject(Socket socket)
      {
        this.UtilSocket = socket;
        this.startTime = DateTime.Now;
        this.ReceiveBuffer.Initialize();
      }

      public SocketStateObject(Socket socket, byte[] recvbuf)
      {
        this.UtilSocket = socket;
        this.startTime = DateTime.Now;
        // Keeps the given buffer so a receive loop can reuse one array across reads, while
        // startTime restarts from now.
        this.ReceiveBuffer = recvbuf;
        this.ReceiveBuffer.Initialize();
      }

		}

    internal class SessionObjectContainer
    {
      private object session = null;
      private object classroom = null;
      private Hashtable properties = null;

      /// <summary>
      /// Stays null until a caller assigns it.
      /// </summary>
      public DynamicMessageQueue messageQueue = null;

      public object Session
      {
        get
        {
          return session;
        }
        set
        {
          session = value;
        }
      }

      public object Classroom
      {
        get
        {
          return classroom;
        }
        set
        {
          classroom = value;
        }
      }

      public Hashtable Properties
      {
        get
        {
          return properties;
        }
        set
        {
          properties = value;
        }
      }
    }

    internal class SessionObjectStorageHash
    {
      /// <summary>
      /// Keys are util type ints, and values are ArrayLists of SessionObjectContainer.
      /// </summary>
      private Hashtable storageHash = null;
      
      public SessionObjectStorageHash()
      {
        storageHash = new Hashtable();
      }
      
      public void AddSessionObjects(object aClassroom, object aSession, int type)
      {
        SessionObjectContainer cont = new SessionObjectContainer();
        cont.Session = aSession;
        cont.Classroom = aClassroom;

        ArrayList objArray = null;
        if (!storageHash.ContainsKey(type))
        {
          objArray = new ArrayList();
          storageHash.Add(type, objArray);
        }
        else
        {
          objArray = storageHash[type] as ArrayList;
        }

        if (objArray != null)
        {
          bool exists = false;
          // A pair already stored, matched by Equals on both Classroom and Session, is not added
          // again, so repeated adds for one pair keep a single entry.
          foreach (SessionObjectContainer cont2 in objArray)
          {
            if (cont2.Classroom.Equals(cont.Classroom) && cont2.Session.Equals(cont.Session))
            {
              exists = true;
              break;
            }
          }

          if (!exists)
          {
            objArray.Add(cont);
          }

        }

      }

      public ArrayList GetSessionObjects(int type)
      {
        // Hashtable returns null for an unknown key, so callers get null rather than an empty
        // list.
        return storageHash[type] as ArrayList;
      }

      public void RemoveSessionObjects(object aClassroom, object aSession, int type)
      {
        ArrayList objArray = storageHash[type] as ArrayList;
        if (objArray != null)
        {
          SessionObjectContainer cont;
          // Walks backwards so RemoveAt does not shift entries not yet checked.
          for (int i = objArray.Count - 1; i >=0; i--)
          {
            cont = objArray[i] as SessionObjectContainer;
            if (cont.Classroom.Equals(aClassroom) && cont.Session.Equals(aSession))
            {
              objArray.RemoveAt(i);
            }
          }
        }

        // An emptied list is removed, so Count and GetSessionObjects treat the type as absent.
        if (objArray != null && objArray.Count == 0)
        {
          storageHash.Remove(type);
        }
      }

      public int Count
      {
        get
        {
          // Counts util types that have stored pairs, not the pairs themselves.
          return storageHash.Count;
        }
      }

    }

    public static string Ip = "127.0.0.1";
    /// <summary>
    /// Backlog handed to Listen by ListeningSocketHandler.
    /// </summary>
    public static int MaxConnections = 32;
    
  }
}
