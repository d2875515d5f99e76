/*
 * Accepts TCP connections from external utils on a loopback port chosen by the system, and records
 * that port in the registry so utils can find it. One instance exists per process, created through
 * GetListeningSocketHandler. Each accepted socket gets a UtilContainerItem in utilContainer and an
 * asynchronous receive loop whose bytes go to the owner's ReceiveData, which writes the sender's
 * util id back as the item's UtilType. Send then routes by that type. Accept and receive callbacks
 * run on pool threads, so every use of utilContainer is under its lock.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SYNEVELCommon;

namespace Pridelio.ExternalApplicationUtil
{
  internal class ListeningSocketHandler : IExtUtilSocketInterface
  {
    ///  ************* interface implementation ******************  ///

    #region IExtUtilSocketInterface Members

    public void Start()
    {
      // isStarted is set again after the inner Stop, which clears it, so a restart ends marked as
      // started.
      isStarted = true;

      try
      {
        if (listeningSocket != null)
        {
          // Restarting closes every util connection and the old listener first.
          Stop();
          isStarted = true;
        }

        listeningSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // use IPAddress.Loopback if you want sockets only locally and not open to internet
        IPEndPoint newAddress = new IPEndPoint(IPAddress.Loopback, 0);
        listeningSocket.Bind(newAddress);
        listeningSocket.Listen(ExtUtilConnectionCommons.MaxConnections);
        listeningSocket.BeginAccept(new AsyncCallback(OnUtilConnect), listeningSocket);
        ExtUtilConnectionCommons.Port = ((IPEndPoint)listeningSocket.LocalEndPoint).Port;
      }
      catch (SocketException se)
      {
        // Socket errors reach the caller as ApplicationException, and other errors are logged and
        // rethrown.
        throw new ApplicationException(se.Message, se);
      }
      catch (Exception e)
      {
        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Start: Unknown exception occured: " + e.ToString());
        throw e;
      }
    }

    public void Stop()
    {
      isStarted = false;

      lock (utilContainer)
      {
        try
        {
          // Walks backwards so RemoveAt leaves unvisited indexes intact. The finally removes each
          // entry even when Shutdown or Close failed.
          for (int i = utilContainer.Count - 1; i >= 0; i--)
          {
            Socket sock = ((UtilContainerItem)utilContainer[i]).UtilSocket;

            if (sock != null)
            {
              try
              {
                try
                {
                  sock.Shutdown(SocketShutdown.Both);
                  sock.Close();
                }
                catch (SocketException se)
                {
                  ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Socket exception occured: " + se.ToString());
                }
                catch (ObjectDisposedException ode)
                {
                  ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Object disposed exception occured: " + ode.ToString());
                }
              }
              finally
              {
                sock.Close();
                utilContainer.RemoveAt(i);
              }
            }
          }
        }
        catch (Exception e)
        {
          ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Unknown exception occured: " + e.ToString());
          throw e;
        }
      }

      // The listener is closed last. Its pending accept then completes, and OnUtilConnect logs the
      // resulting ObjectDisposedException without re-arming.
      if (listeningSocket != null)
      {
        try
        {
          listeningSocket.Close();
        }
        catch (SocketException se)
        {
          ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Socket exception occured: " + se.ToString());
        }
        catch (Exception e)
        {
          ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Unknown exception occured: " + e.ToString());
          throw e;
        }
      }
    }

    /// <summary>
    /// Drops only the connections tagged with utilType. The listener and isStarted are untouched,
    /// and entries whose socket is null stay listed.
    /// </summary>
    public void Stop(int utilType)
    {
      lock (utilContainer)
      {
        try
        {
          for (int i = utilContainer.Count - 1; i >= 0; i--)
          {
            UtilContainerItem item = (UtilContainerItem)utilContainer[i];

            if (item.UtilType == utilType)
            {
              Socket sock = item.UtilSocket;

              if (sock != null)
              {
                try
                {
                  try
                  {
                    sock.Shutdown(SocketShutdown.Both);
                    sock.Close();
                  }
                  catch (SocketException se)
                  {
                    ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Socket exception occured: " + se.ToString());
                  }
                  catch (ObjectDisposedException ode)
                  {
                    ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Object disposed exception occured: " + ode.ToString());
                  }
                }
                finally
                {
                  utilContainer.RemoveAt(i);
                }
              }
            }
          }
        }
        catch (Exception e)
        {
          ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Stop: Unknown exception occured: " + e.ToString());
          System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
          throw e;
      }
    }
    }

    /// <summary>
    /// Sends the whole array to every connection whose UtilType equals type, and returns true when
    /// at least one matched. A util that has not sent anything yet still has UtilType 0, so it
    /// cannot be addressed by its id. The blocking Socket.Send runs inside the lock.
    /// </summary>
    public bool Send(byte[] data, int length, int type)
    {
      ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: Sending data PlugIn App socket");

      bool sendOk = false;
      ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: Entering Monitor(utilContainer) ");

      lock (utilContainer)
      {
        try
        {
          ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: utilContainer.Count: " + utilContainer.Count.ToString());

          for (int i = utilContainer.Count - 1; i >= 0 ; i--)
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: Util item [" + i.ToString() + "]");

            UtilContainerItem item = (UtilContainerItem)utilContainer[i];

            if (item != null && item.UtilType == type)
            {
              try
              {
                sendOk = true;
                item.UtilSocket.Send(data);
              }
              catch (SocketException se)
              {
                // A failed connection is closed and removed, and the exception leaves the loop, so
                // matching connections at lower indexes get nothing.
                if (item.UtilSocket != null)
                {
                  item.UtilSocket.Close();
                }
                if (item != null)
                {
                  utilContainer.RemoveAt(i);
                }
                throw new ApplicationException("Message sending failed.", se);
              }
              catch (ObjectDisposedException ode)
              {
                if (item != null)
                {
                  utilContainer.RemoveAt(i);
                }
                throw new ApplicationException("Message sending failed.", ode);
              }
            }
            else 
            {
              if (item == null)
              {
                ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: ERROR Container item == null");
              }
              else if (item.UtilType != type)
              {
                // Non-matching connections are only logged.
                ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: ERROR Container item utiltype != type: item.utilType == " + item.UtilType.ToString() + ", type == " + type.ToString());
              }

            }
          }
        
          return sendOk;
        }
          catch (Exception e)
        {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.Send: Unknown exception occured: " + e.ToString());
          System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
          throw e;
        }
      }
    }

    /// <summary>
    /// Accept callback: it registers the new socket with UtilType 0, starts its receive loop, then
    /// posts the next accept, so only one accept is pending at a time.
    /// </summary>
    public void OnUtilConnect(IAsyncResult result)
    {
      Socket utilSock = null;
      UtilContainerItem utilContItem = null;

      try
      {
        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Util has connected");

        utilSock = ((Socket)result.AsyncState).EndAccept(result);
        utilContItem = new UtilContainerItem();
        utilContItem.UtilSocket = utilSock;

        lock (utilContainer)
        {
          try
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Adds the util to utilContainer");

            utilContainer.Add(utilContItem);
          }
          catch (Exception e)
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Unknown exception occured: " + e.ToString());
            System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
            throw e;
          }
        }

        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Starts asyncronous listening for incoming data");

        ExtUtilConnectionCommons.SocketStateObject receiveState = new ExtUtilConnectionCommons.SocketStateObject(utilSock);
        // The state object carries the socket and a fresh 131072-byte buffer into OnReceive.
        utilSock.BeginReceive(receiveState.ReceiveBuffer, 0, ExtUtilConnectionCommons.SocketStateObject.BufferSize, SocketFlags.Partial, new AsyncCallback(OnReceive), receiveState);

        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Continues listening for connections");

        if (listeningSocket == null)
        {
          throw new NullReferenceException("listeningSocket is NULL. Happened once while debugging, is this a bug? -Dev");
        }
        listeningSocket.BeginAccept(new AsyncCallback(OnUtilConnect), listeningSocket);
      }
      catch (SocketException se)
      {
        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Socket exception occured: " + se.ToString());
        
        // On a socket error the new connection is closed and unlisted, and accepting is re-armed.
        // If even that fails with a SocketException, Start closes every util connection and
        // rebuilds the listener, which picks and saves a new port.
        if (utilSock != null)
        {
          utilSock.Shutdown(SocketShutdown.Both);
          utilSock.Close();
        }
        if (utilContItem != null)
        {
          lock (utilContainer)
          {
            try
            {
              utilContainer.Remove(utilContItem);
            }
            catch (Exception e)
            {
              System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
              throw e;
            }
          }
        }
        if (listeningSocket != null)
        {
          try
          {
            listeningSocket.BeginAccept(new AsyncCallback(OnUtilConnect), listeningSocket);
          }
          catch (SocketException)
          {
            Start();
          }
          catch (ObjectDisposedException ode)
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Object disposed exception occured: " + ode.ToString());
          }
        }
      }
      catch (ObjectDisposedException ode)
      {
        // No new accept is posted on this path, so a disposed listener ends the accept loop.
        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Object disposed exception occured: " + ode.ToString());
        if (utilContItem != null)
        {
          lock (utilContainer)
          {
            try
            {
              utilContainer.Remove(utilContItem);
            }
            catch (Exception e)
            {
              System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
              throw e;
            }
          }
        }
      }
      catch (Exception e)
      {
        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnUtilConnect: Unknown exception occured: " + e.ToString());
        System.Diagnostics.Trace.WriteLine("ExtAppUtil Exception: " + e);
        throw e;
      }
    }

    /// <summary>
    /// Receive callback for one util socket. It schedules the next read itself, so each connection
    /// has one read pending at a time.
    /// </summary>
    public void OnReceive(IAsyncResult result)
    {
      ExtUtilConnectionCommons.SocketStateObject dataStateObj = (ExtUtilConnectionCommons.SocketStateObject)result.AsyncState;
      UtilContainerItem contItem;
      

      try
      {
        int bytesRead = dataStateObj.UtilSocket.EndReceive(result);

        lock (utilContainer)
        {
          contItem = new UtilContainerItem();
          contItem.UtilSocket = dataStateObj.UtilSocket;
          // IndexOf works with a temporary item because UtilContainerItem equality compares its
          // socket's hash code, so it finds the stored entry for the same socket. An unlisted
          // socket throws and is handled below.
          int i = utilContainer.IndexOf(contItem);
          if (i != -1)
          {
            contItem = utilContainer[i] as UtilContainerItem;
          }
          else
          {
            throw new InvalidOperationException( "Socket should be listed in UtilContainer.");
          }
        }

        if (bytesRead > 0)
        {
          dataStateObj.ReceiveQueue.Enqueue(dataStateObj.ReceiveBuffer, bytesRead);
          // The container entry's UtilType is passed by reference so the owner can store the
          // sender's util id on it for Send routing.
          owner.ReceiveData(dataStateObj.ReceiveQueue, ref contItem.UtilType);          
        }
        else
        {
          // Zero bytes means the util closed its end. If that came within 2 ms of this state
          // object's creation, the thread waits 20 ms before the entry is removed and the socket
          // closed.
          if (DateTime.Now - dataStateObj.startTime < TimeSpan.FromMilliseconds(2))
          {
            Thread.Sleep(20);
          }
          lock (utilContainer)
          {
            utilContainer.Remove(contItem);
          }
          dataStateObj.UtilSocket.Close();
          return;
        }


        // The next read reuses the same buffer with a new state object, which restarts startTime
        // for the check above.
        dataStateObj.UtilSocket.BeginReceive(dataStateObj.ReceiveBuffer, 0, ExtUtilConnectionCommons.SocketStateObject.BufferSize, SocketFlags.Partial, new AsyncCallback(OnReceive), new ExtUtilConnectionCommons.SocketStateObject(dataStateObj.UtilSocket, dataStateObj.ReceiveBuffer));
      }      
      catch (Exception e)
      {
        // Any failure, including one thrown by the owner while handling data, removes every entry
        // for this socket and closes it. The exception is logged and not rethrown from the
        // callback.
        lock (utilContainer)
        {
          for (int i = utilContainer.Count - 1; i >= 0 ; i--)
          {
            if (((UtilContainerItem)utilContainer[i]).UtilSocket == dataStateObj.UtilSocket)
            {
              utilContainer.RemoveAt(i);
            }
          }
        }

        if (dataStateObj != null && dataStateObj.UtilSocket != null)
        {
          try
          {
            dataStateObj.UtilSocket.Close();
          }
          catch (SocketException se)
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnReceive: Socket exception occured: " + se.ToString());
          }
          catch (ObjectDisposedException ode)
          {
            ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnReceive: Object disposed exception occured: " + ode.ToString());
          }
        }

        ExternalApplicationUtilLogger.WriteLog("ListeningSocketHandler.OnReceive: Unknown exception occured: " + e.ToString());

      }
    }

    public bool IsStarted()
    {
      return isStarted;
    }

    #endregion
    
    ///  ************* hash table item class ***********************  ///
    
    internal class UtilContainerItem
    {
      /// <summary>
      /// Stays 0 until ReceiveData parses a message arriving on this socket.
      /// </summary>
      public Socket UtilSocket = null;
      public int UtilType = 0;
      
      /// <summary>
      /// Two items are equal when their sockets give the same hash code; UtilType plays no part.
      /// </summary>
      public override bool Equals(Object o)
      {
        if (o == null)
        {
          return false;
        }

        return (this.GetHashCode() == o.GetHashCode());
      }

      public override int GetHashCode()
      {
        return UtilSocket.GetHashCode();
      }
   }

      
    ///  ************* class implementation ******************  //  

    private ListeningSocketHandler(IExternalUtilSocketOwnerInterface socketOwner)
    {
      owner = socketOwner;
      utilContainer = new ArrayList();
    }

    /// <summary>
    /// socketOwner is used only on the first call; later calls return the existing instance with
    /// its first owner.
    /// </summary>
    public static ListeningSocketHandler GetListeningSocketHandler(IExternalUtilSocketOwnerInterface socketOwner)
    {
      if (listeningSocketHandler == null)
      {
        listeningSocketHandler = new ListeningSocketHandler(socketOwner);
      }

      return listeningSocketHandler;
    }
      
    ///  ************* private implementation ******************  //

    static private ListeningSocketHandler listeningSocketHandler = null;
    private Socket listeningSocket = null;
    
    /// <summary>
    /// Every read and change happens under lock (utilContainer).
    /// </summary>
    private ArrayList utilContainer = null;
    
    /// <summary>
    /// Set by Start and cleared by Stop(); Stop(int) leaves it as it is.
    /// </summary>
    private bool isStarted = false;
    private IExternalUtilSocketOwnerInterface owner = null;
    }
}
