/*
 * Keeps a TCP client connection to the address and port in ExtUtilConnectionCommons and feeds
 * received bytes to its owner. Start sets isStarted and calls Connect, which reports Opening,
 * creates a new socket and begins an asynchronous connect. OnConnect then reports Open and starts
 * a receive loop: each OnReceive appends the bytes to the state object's ReceiveQueue, hands that
 * queue to owner.ReceiveData and posts the next receive. Socket errors in send, connect or receive
 * lead to Reconnect, which runs Disconnect (Closing, then Closed) and then Connect again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Pridelio.ExternalApplicationUtil
{
	/// <summary>
	/// Client socket for the application side. Once started, it keeps reconnecting to the fixed SYNEVEL
	/// endpoint after any socket failure until Stop is called.
	/// </summary>
	public class ClientSocketHandler : IExtUtilSocketInterface
	{
		/// <summary>
		/// Holds the last handler built by GetClientSocketHandler; each call overwrites it.
		/// </summary>
		static ClientSocketHandler socketHandler;
		
		/// <summary>
		/// Replaced by Connect on every connect and reconnect. Callbacks that still touch a closed
		/// socket can raise ObjectDisposedException, which they log and drop.
		/// </summary>
		Socket clientSocket;
		/// <summary>
		/// A string literal; literals are interned, so every instance of this class locks on the
		/// same object.
		/// </summary>
		Object syncObj;
		
		bool isStarted;
		
		IExternalUtilSocketOwnerInterface owner;
		/// <summary>
		/// Random tag from 1000 to 9999, prefixed to every log line to tell handler instances
		/// apart.
		/// </summary>
		private int ID = new Random().Next(1000,9999);
		 
		private ClientSocketHandler(IExternalUtilSocketOwnerInterface socketOwner)
		{
			owner = socketOwner;	
			syncObj = "ClientSocketHandler.syncObj";	
		}

		public static ClientSocketHandler GetClientSocketHandler(IExternalUtilSocketOwnerInterface socketOwner)
		{	
		    // Returns a new handler on every call and also stores it in the static field.
		    socketHandler = new ClientSocketHandler(socketOwner);

			return socketHandler;	
		}	
		
		public void Start()
		{		
			// Set before connecting, so IsStarted already reports true while the connect is
			// pending or being retried.
			isStarted = true; 
			
			try
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Start: Connecting to SYNEVEL-side listening socket");
				// Returns as soon as BeginConnect is posted; the result of the connect arrives in
				// OnConnect.
				Connect();			
			}
			catch (System.ApplicationException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Start: ApplicationException was thrown: " + e.ToString());
				// Connect wraps a SocketException from BeginConnect in this ApplicationException.
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Start: Reconnecting...");
				
				// Shouldn't close, the client can connect to the socket afterwards.
				Reconnect();
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + "ClientSocketHandler.Start: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		public void Stop()
		{
			// Cleared first, so IsStarted already reports false while the socket is being closed.
			isStarted = false;
			
			ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Stop: Disconnecting...");
			Disconnect();
		}
		
		public void Stop(int utilType)
		{
			// Only the parameterless Stop applies to the client; this overload always throws.
			throw new InvalidOperationException("This is for SYNEVEL side only.");
		}
		
		/// <summary>
		/// Posts an asynchronous send of the first length bytes of data and returns without
		/// waiting; type is not used here. Completion and its errors arrive in OnSend. A
		/// SocketException while posting triggers Reconnect. Disposed-socket and null-data errors
		/// are logged and swallowed, and true is still returned.
		/// </summary>
		public bool Send(byte[] data, int length, int type)
		{
			bool var = (data == null)? false: true;
			ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: Verifying data != null: " + var);
			ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: Verifying data length: " + length);			
			
			try
			{
				Monitor.Enter(syncObj);
				
				// The socket itself is passed as async state, so OnSend ends the send on the
				// socket that began it even if clientSocket has since been replaced.
				clientSocket.BeginSend(data, 0, length, SocketFlags.None, new AsyncCallback(OnSend), clientSocket);
			}
			catch (SocketException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: SocketException occured: " + e.ToString());
				
				// Connection has been lost, attempt to reconnect
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: Reconnecting...");
				Reconnect();
			}
			catch (ObjectDisposedException e)
			{
				// Ignore.
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: ObjectDisposedException occured: " + e.ToString());
			}			
			catch (ArgumentNullException e)
			{
				// Ignore.
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: ArgumentNullException occured: " + e.ToString());
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Send: Unknown exception occured: " + e.ToString());
				throw e;
			}			
			finally
			{
				Monitor.Exit(syncObj);
			}	
			
			return true;
		}
		
		/// <summary>
		/// A SocketException here triggers Reconnect. Unexpected errors are rethrown on the
		/// callback thread.
		/// </summary>
		public void OnSend(IAsyncResult result)
		{
			Monitor.Enter(syncObj);
			try
			{							
				((Socket)result.AsyncState).EndSend(result);
			}
			catch (ObjectDisposedException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnSend: ObjectDisposedException occured: " + e.ToString());
			}
			catch (SocketException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnSend: SocketException occured: " + e.ToString());
				
				// Connection has been lost, attempt to reconnect
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnSend: Reconnecting...");
				Reconnect();
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnSend: Unknown exception occured: " + e.ToString());
				throw e;
			}
			finally
			{
				Monitor.Exit(syncObj);
			}
			
		}
		
		/// <summary>
		/// EndConnect throws if the attempt failed, so the Open report and the first receive only
		/// happen after a successful connect.
		/// </summary>
		public void OnConnect(IAsyncResult result)
		{
			ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Socket has made connection succesfully");
			Monitor.Enter(syncObj);
			
			try
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Ending asyncronous connection request");				
				((Socket)result.AsyncState).EndConnect(result);
				
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Setting connection state to OPEN");				
				// The owner hears Open before the first receive is posted. On the application
				// side, the announcement therefore goes out before any incoming data is handled.
				owner.ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState.Open);		
					
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Creating SocketStateObject");				
				ExtUtilConnectionCommons.SocketStateObject stateObject = new ExtUtilConnectionCommons.SocketStateObject(clientSocket);
					
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Assigning clientSocket to the SocketStateObject");									
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Starts asyncronous data waiting");				
				
				// Reads up to 131072 bytes into the state object's buffer, so that buffer must be
				// at least that large.
				clientSocket.BeginReceive(stateObject.ReceiveBuffer, 0, 131072, SocketFlags.Partial, new AsyncCallback(OnReceive), stateObject);				
			}
			catch (SocketException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: SocketException occured: " + e.ToString());
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Sleeping for 1 second and reconnecting");				
				// Connection failed. Pause briefly and attempt to reconnect								
				Thread.Sleep(10);
				// This runs while the lock is held. Monitor is re-entrant, so the nested Enter
				// calls in Disconnect and Connect on this thread do not block.
				Reconnect();
			}
			catch (ObjectDisposedException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: ObjectDisposedException occured: " + e.ToString());
			}			
			catch (Exception e)
			{
				// Each line of the exception text is logged separately so every line carries the
				// ID prefix.
				foreach (string s in e.ToString().Split('\n'))
				{
					ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnConnect: Unknown exception occured: " + s);					
				}
				
				throw e;
			}
			finally
			{
				Monitor.Exit(syncObj);
			}
		}
		
		/// <summary>
		/// One step of the receive loop. Received bytes go into the state object's ReceiveQueue,
		/// and owner.ReceiveData gets the whole queue to consume what it can; toBeRead starts at 0
		/// and is not read again here. A read of 0 bytes means the peer closed, and it is turned
		/// into a SocketException so the same Reconnect path runs.
		/// </summary>
		public void OnReceive(IAsyncResult result)
		{
            try
            {
				ExtUtilConnectionCommons.SocketStateObject stateObject = (ExtUtilConnectionCommons.SocketStateObject)result.AsyncState;
					
				int bytesRead = stateObject.UtilSocket.EndReceive(result);
				int toBeRead = 0;
				
				if (bytesRead  > 0)
				{
					// Only bytesRead bytes are taken, so leftover bytes from earlier reads in the
					// reused buffer are ignored.
					stateObject.ReceiveQueue.Enqueue(stateObject.ReceiveBuffer, bytesRead);
					
					owner.ReceiveData(stateObject.ReceiveQueue, ref toBeRead);
				}
				else
				{
					Monitor.Enter(syncObj);
					try
					{
						// connection has failed, throw exception
						throw new SocketException();
					}
					finally
					{
						Monitor.Exit(syncObj);
					}
				}
			
				// read more:
				Monitor.Enter(syncObj);
				try
				{

					// The same buffer is reused; this is fine because its bytes were already
					// enqueued above.
					clientSocket.BeginReceive(stateObject.ReceiveBuffer, 
						0, 131072, SocketFlags.Partial, new AsyncCallback(OnReceive), 
						new ExtUtilConnectionCommons.SocketStateObject(clientSocket, stateObject.ReceiveBuffer));
					
				}
				finally
				{
					Monitor.Exit(syncObj);
				}
			}			
			catch (SocketException e)
			{
				// Connection has been lost, attempt to reconnect
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnReceive: SocketException occured: " + e.ToString());
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnReceive: Reconnecting...");				

				Reconnect();
			}
			catch (ObjectDisposedException e)
			{
				// Ignore.
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnReceive: ObjectDisposedException occured: " + e.ToString());
			}
			catch (Exception e)
			{
				// Any other error ends the receive loop: nothing is rethrown and no new receive is
				// posted.
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.OnReceive: Unknown exception occured: " + e.ToString());
			}
			
		}
		
		/// <summary>
		/// Opening is reported before the socket exists. A SocketException from BeginConnect closes
		/// the new socket and is rethrown as ApplicationException, which Start catches.
		/// </summary>
		private void Connect()
		{
			ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Connect: Changing connection state to OPENING");	
			owner.ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState.Opening);
			clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// IPAddress.Parse needs a literal address in ExtUtilConnectionCommons.Ip; a host name
			// throws FormatException, which the outer catch paths log and rethrow.
			IPEndPoint serverEP = new IPEndPoint(IPAddress.Parse(ExtUtilConnectionCommons.Ip), ExtUtilConnectionCommons.Port);

			Monitor.Enter(syncObj);
			try
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Connect: Connecting (" + ExtUtilConnectionCommons.Ip + ":" + ExtUtilConnectionCommons.Port.ToString() + ")...");			
				clientSocket.BeginConnect(serverEP, new AsyncCallback(OnConnect), clientSocket);
			}
			catch (SocketException e)
			{
				if (clientSocket != null)
				{
					clientSocket.Close();
				}
				
				throw new ApplicationException("Client connect failed.", e);
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Connect: Unknown exception occured: " + e.ToString());
				throw e;
			}
			finally
			{
				Monitor.Exit(syncObj);
			}
		}
		
		/// <summary>
		/// Errors from Shutdown and Close are swallowed. Closed is reported in the innermost
		/// finally, after the lock is released, so the owner hears Closing and then Closed even
		/// when the socket was never created or was already closed.
		/// </summary>
		private void Disconnect()
		{	
		    owner.ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState.Closing);
			Monitor.Enter(syncObj);
			
			try
			{
				clientSocket.Shutdown(SocketShutdown.Both);
			}
			catch
			{				
			}
			finally
			{
				try
				{
					clientSocket.Close();
				}
				catch
				{	
				}
				finally
				{
					Monitor.Exit(syncObj);
					owner.ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState.Closed);
				}
			}
		}
		
		/// <summary>
		/// Disconnect failures are ignored so that a broken socket does not block the new attempt.
		/// A SocketException escaping Connect starts the whole cycle again recursively.
		/// </summary>
		private void Reconnect()
		{
			try
			{
				Disconnect();
			}
			catch
			{
				
			}
			
			try
			{
				Connect();
			}
			catch (SocketException e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Reconnect: Socket exception occured: " + e.ToString());
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Reconnect: Sleeping for 1 second and reconnect");
				Reconnect();
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog(ID.ToString() + " ClientSocketHandler.Reconnect: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		public bool IsStarted()
		{
			return isStarted;
		}
	}
}
