/*
 * Connects the application end to the listening side through a ClientSocketHandler and speaks for
 * one util type at a time. InitExtAppConnection puts a new instance in the shared base-class slot,
 * and the constructor creates the client socket handler. Start records utilType, then either
 * starts the socket or, if it already runs, sends the announcement at once. When the socket
 * reports Open, ConnectionStatusChanged repeats that announcement, so Start must set utilType
 * before it starts the socket, and it does. Incoming messages reach eventReceiveMessage
 * subscribers first, then the owner.
 */
using System;
using System.Collections;

using SYNEVELCommon;

namespace Pridelio.ExternalApplicationUtil
{
	/// <summary>
	/// Application end of the link: it connects out to the listening SYNEVEL side, announces its util
	/// type and forwards every incoming message to the owner and to any subscribers of
	/// eventReceiveMessage.
	/// </summary>
	public class AppSideExtAppUtilConnection : ExternalAppUtilConnection
	{
		/// <summary>
		/// Arguments follow the same order as owner.ReceiveMessage: payload, its length, message
		/// id, classroom, destination.
		/// </summary>
		public delegate void HandlerReceiveMessage(byte[] data, int length, int messageId, object classroom, object destination);

		public event HandlerReceiveMessage eventReceiveMessage;

		/// <summary>
		/// Set only by Start and zero until then. It is sent as both target and sender in
		/// announcements, and as the sender in both PassData overloads.
		/// </summary>
		int utilType;

		protected AppSideExtAppUtilConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject) : base(type, ownerObject)
		{
			// Each call to GetClientSocketHandler builds a fresh handler with this connection as
			// its owner.
			socketHandler = ClientSocketHandler.GetClientSocketHandler(this);
		}

		public static void InitExtAppConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject)
		{
			ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.InitExpAppConnection: Initializing connection");
			ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.InitExpAppConnection: Connection not alive, connecting");
			// Unlike the listening side, this replaces any shared connection that already exists
			// instead of keeping the first.
			ExternalAppUtilConnection.extAppConnetion = new AppSideExtAppUtilConnection(type, ownerObject);
		}

		public override void ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState conState)
		{
			// Every time the socket opens, including after a reconnect, a start message is sent
			// again so the SYNEVEL side re-binds this util type and flushes its queue.
			if (conState == ExtUtilConnectionCommons.ConnectionState.Open)
			{
				// Announce this application to the SYNEVEL side
				SendData(utilType, utilType, 0, null, null, null);
			}
		}

		public override void Start(int utilId, object aClassroom, object aSession)
		{
			try
			{
				ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.Start: Start command received, setting utilType to [" + utilId.ToString() + "]");
				utilType = utilId;

				// On the first Start the announcement comes later, from ConnectionStatusChanged
				// once OnConnect reports Open. Later Starts send it here directly, so switching
				// from util type 5 to 7 re-announces 7 at once.
				if (!socketHandler.IsStarted())
				{
					ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.Start: Sockethandler wasn't started. Starting socketHandler");
					socketHandler.Start();
				}
				else
				{
					SendData(utilType, utilType, 0, null, null, null);
				}
			}
			catch(ArgumentException e)
			{
				throw new ApplicationException("Fatal error: failed to pass delegate as parameter.", e);
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.Start: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}

		public override void Stop(int utilId, object aClassroom, object aSession)
		{
			ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.Stop: Stop command received");
			// ClientSocketHandler.Stop clears isStarted before it disconnects, so a later Start
			// takes the socketHandler.Start branch again. Errors from Stop are swallowed.
			if (socketHandler.IsStarted())
			{
				ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.Start: socketHandler is started -> stopping");
				try
				{
					socketHandler.Stop();
				}
				catch
				{
				}
			}
		}

		public override void Properties(int utilId, object aClassroom, object aSession, Hashtable aProperties)
		{
			throw new NotSupportedException("Properties can not be set from application end");
		}

		protected override void HandleMessage(ExternalApplicationUtilMessage message)
		{
			ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.HandleMessage: Received message from SYNEVELSide");
			ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.PassData: Forwarding message to PlugIn App");

			// Subscribers run before the owner, so if a subscriber throws, the owner call below
			// never happens.
			if (eventReceiveMessage != null)
			{
				eventReceiveMessage(message.Payload, message.PayloadLength, message.MessageId, message.Classroom, message.Destination);
			}

			owner.ReceiveMessage(message.Payload, message.PayloadLength, message.MessageId, message.Classroom, message.Destination);

			// Stop messages have already been delivered to both receivers above; the connection
			// itself stays up.
			if (message.MessageId == (int)ExtUtilConnectionCommons.MessageId.Stop)
			{
				ExternalApplicationUtilLogger.WriteLog("AppSideExtAppUtilConnection.HandleMessage: Stop message received -> No action");
			}
		}

		/// <summary>
		/// Addresses another util type; this side's utilType travels as the sender.
		/// </summary>
		public override void PassData(byte[] data, int aSendToUtilType, object aClassroom, object aSession)
		{
			SendData(aSendToUtilType, utilType, 2, data, aClassroom, aSession);
		}

		/// <summary>
		/// Addresses the application's own util type as both target and sender.
		/// </summary>
		public override void PassData(byte[] data, object aClassroom, object aSession)
		{
			SendData(utilType, utilType, 2, data, aClassroom, aSession);
		}
	}
}
