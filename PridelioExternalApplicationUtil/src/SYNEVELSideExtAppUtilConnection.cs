/*
 * Listening end of the link. It gets its socket from ListeningSocketHandler and tracks, per util
 * type, which classroom and session pairs have started it. Start registers a pair and either
 * starts the socket or, if it already runs, sends start messages to the matching pairs. Stop sends
 * a stop message, removes the pair and stops the socket once no sessions remain. When the
 * application sends Start, HandleMessage sends each stored pair a start message, its properties,
 * then any data queued while sending failed. Other incoming messages go to the owner, and PassData
 * frames outgoing data for the socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

using SYNEVELCommon;

namespace Pridelio.ExternalApplicationUtil
{
	public class SYNEVELSideExtAppUtilConnection : ExternalAppUtilConnection
	{
		// Session object storage
		ExtUtilConnectionCommons.SessionObjectStorageHash sessionContainer;

		protected SYNEVELSideExtAppUtilConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject) : base(type, ownerObject)
		{
			
			sessionContainer = new ExtUtilConnectionCommons.SessionObjectStorageHash();
			
			socketHandler = ListeningSocketHandler.GetListeningSocketHandler(this);
		}
		
		public static void InitExtAppConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject)
		{
			// Only the first call creates the shared connection; later calls are ignored, even if
			// they pass another owner.
			if (ExternalAppUtilConnection.extAppConnetion == null)
			{
				ExternalAppUtilConnection.extAppConnetion = new SYNEVELSideExtAppUtilConnection(type, ownerObject);
			}			
		}		
		
		/// <summary>
		/// Connection state changes are ignored on this side.
		/// </summary>
		public override void ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState conState)
		{			
		}
		
		public override void Start(int utilId, object aClassroom, object aSession)
		{			
			try
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Start: Start command received");					
				// The pair is registered before the socket starts, so it is already known when the
				// application's start arrives in HandleMessage.
				sessionContainer.AddSessionObjects(aClassroom, aSession, utilId);
				
				if (!socketHandler.IsStarted())
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Start: Sockethandler wasn't started. Starting socketHandler");
					socketHandler.Start();	
				}
				else
				{
				
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Start: Sockethandler was started Initializing connection with utilId [" + utilId.ToString() + "]");				
					// Only stored pairs equal to this classroom and session get a start message;
					// other sessions of the same util type do not.
					InitConnection(utilId, aClassroom, aSession);
				}
			}
			catch(ArgumentException e)
			{
				// Unless this happens when setting the Delegate, which shouldn't happen ever. 
				throw new ApplicationException("Fatal error: failed to pass delegate as parameter.", e);
			}			
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Start: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		public override void Stop(int utilId, object aClassroom, object aSession) 
		{
			try
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Stop command received");
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Sending Stop message to PlugIn");
				// The stop message is sent while the pair is still stored.
				SendData(utilId, utilId, 1, null, aClassroom, aSession);
				
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Removing session objects from the container");
				sessionContainer.RemoveSessionObjects(aClassroom, aSession, utilId);
				
				// A count of 0 stops the whole socket handler. Otherwise, if this util type has no
				// list or an empty one, only that util type is stopped through Stop(utilId).
				if (sessionContainer.Count == 0)
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Session container empty -> Stopping the socketHandler");					
					socketHandler.Stop();
				}
				else
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Session container not empty, manually checking the amount of sessions");					
					ArrayList list = sessionContainer.GetSessionObjects(utilId);
					
					if ((list == null) || (list.Count == 0))
					{
						ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: No sessions, Stopping the socketHandler");									
						//Ok, no sessions, lets close the socket.
						socketHandler.Stop(utilId);
					}
				}				
			}
			catch(Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Stop: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		/// <summary>
		/// Merges properties into each stored pair equal to the given classroom and session, then
		/// sends them. If none are stored yet, the given Hashtable itself is kept. For a different
		/// table, each key is copied into the stored one and equal keys are overwritten: stored
		/// {a:1} plus {a:2, b:3} gives {a:2, b:3}. Passing the very same table again only resends
		/// it.
		/// </summary>
		public override void Properties(int utilType, object aClassroom, object aSession, Hashtable aProperties)
		{
			try
			{
				ArrayList sessionList = sessionContainer.GetSessionObjects(utilType);
				
				if (sessionList == null)
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Properties: No sessions, returning");
					return;
				}
				
				// Check the amount of properties sent
				int sentProperties = 0;
							
				foreach(ExtUtilConnectionCommons.SessionObjectContainer container in sessionList)
				{
					if (container.Classroom.Equals(aClassroom) && container.Session.Equals(aSession))
					{
						if (container.Properties == null)
						{
							container.Properties = aProperties;
						}
						else if (!object.ReferenceEquals(container.Properties, aProperties))
						{
							// There were already propeties
							IDictionaryEnumerator iEnum = aProperties.GetEnumerator();
							while (iEnum.MoveNext())
							{
								container.Properties[iEnum.Key] = iEnum.Value;
							}							
						}

						// SendProperties looks the pair up again by util type and equality rather
						// than using this container directly.
						SendProperties(utilType, container.Classroom, container.Session);
						sentProperties++;
					}									
				}
			}
			catch(ArgumentException e)
			{
				// Unless this happens when setting the Delegate, which shouldn't happen ever. 
				throw new ApplicationException("Fatal error: failed to pass delegate as parameter.", e);
			}			
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.Properties: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		
		/// <summary>
		/// Sends a start message with no payload to each stored pair of this util type equal to the
		/// given classroom and session. If the util type has no list, nothing is sent.
		/// </summary>
		void InitConnection(int utilType, object aClassroom, object aSession)
		{	
			try
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: Initializing connection");

				ArrayList sessionList = sessionContainer.GetSessionObjects(utilType);
				
				if (sessionList == null)
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: No sessions, returning");
					return;
				}
				
				// Check the amount of messages sent
				int startMessagesSent = 0;
								
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: Sending Start messages to classrooms and sessions");
								
				foreach(ExtUtilConnectionCommons.SessionObjectContainer container in sessionList)
				{
					if (container.Classroom.Equals(aClassroom) && container.Session.Equals(aSession))
					{						
						// Send start message
						SendData(utilType, utilType, 0, null, container.Classroom, container.Session);
						startMessagesSent++;
					}
				}
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: [" + startMessagesSent + "] Start messages sent"); 
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		/// <summary>
		/// Serializes each matching pair's properties with BinaryFormatter and sends them to that
		/// pair's classroom and session as message id 3.
		/// </summary>
		void SendProperties(int utilType, object aClassroom, object aSession)
		{
				ArrayList sessionList = sessionContainer.GetSessionObjects(utilType);
				
				if (sessionList == null)
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.InitConnection: No sessions, returning");
					return;
				}

				// Check the amount of messages sent
				int propertyMessagesSent = 0;
				
				
				foreach(ExtUtilConnectionCommons.SessionObjectContainer container in sessionList)
				{
					if (container.Classroom.Equals(aClassroom) && container.Session.Equals(aSession))
					{
						// Send properties

						// Serialize properties
						byte[] sendData=null;
						try
						{
							MemoryStream stream = new MemoryStream();
							BinaryFormatter bFormatter = new BinaryFormatter();
							bFormatter.Serialize(stream, container.Properties);
							// GetBuffer returns the stream's whole internal buffer, which can be
							// longer than what was written. Position is the written length, so the
							// copy below trims it: a 256-byte buffer with Position 180 yields 180
							// bytes.
							sendData = stream.GetBuffer();
							
							// Resize array to actual length
							if (stream.Position < sendData.Length)
							{
								byte[] finalData = new byte[stream.Position];
								Array.Copy(sendData, 0, finalData, 0, stream.Position);						
								sendData = finalData;
							}	
						}
						catch (InvalidOperationException e)
						{
							throw new ApplicationException("Properties serialization failed.", e);
						}
						
						// Send the data
						SendData(utilType, utilType, 3, sendData, container.Classroom, container.Session);
						propertyMessagesSent++;
					}
				}
		}	
		
		/// <summary>
		/// Start and Stop messages from the application never reach the owner; they are sent out to
		/// every stored pair of message.UtilId. For Start, each pair gets its start message, then
		/// its properties, then its queued data in order. For Stop, the queue is dropped unsent.
		/// Any other message goes to the owner as originalData rather than Payload.
		/// </summary>
		protected override void HandleMessage(ExternalApplicationUtilMessage message)
		{
			try
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.HandleMessage: Starting to handle the message");							
				if ((message.MessageId == (int)ExtUtilConnectionCommons.MessageId.Start) || (message.MessageId == (int)ExtUtilConnectionCommons.MessageId.Stop))
				{	
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.HandleMessage: Start or Stop message received");													

					ArrayList sessionList = sessionContainer.GetSessionObjects(message.UtilId);
					
					if (sessionList != null)
					{
						ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.HandleMessage: Sessions found, sending start or stop message to sessions and classrooms");																
						
						foreach(ExtUtilConnectionCommons.SessionObjectContainer container in sessionList)
						{
							// done. send
							SendData(message.UtilId, message.UtilId, message.MessageId, null, container.Classroom, container.Session);
							
							// The properties are needed by the start handler, so they are sent before the queue is flushed
							if (message.MessageId == (int)ExtUtilConnectionCommons.MessageId.Start)
							{							
								// Send properties
								if (container.Properties != null)
								{
									SendProperties(message.UtilId, container.Classroom, container.Session);
								}
								
								// Read all data in the data queue
								if (container.messageQueue != null)
								{							
									MessageQueueItem item;
									// If a send throws, the finally still drops whatever remains
									// in the queue.
									try
									{
										while ((item = container.messageQueue.DequeueMessage() )!= null)
										{
											// This will send all the data which has accumulated while the Unknown status was received.
											socketHandler.Send(item.Data, item.DataLen, message.UtilId);																					
										}
									}
									finally
									{
										// Dispose buffer regardless of the result.
										container.messageQueue = null;
									}
								}
							}
							else
							{
								// Stop discards any messages still queued for this pair.
								container.messageQueue = null;													
							}
						}
					}
				}
				else
				{
					ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.HandleMessage: Passing message to SYNEVEL");														
					owner.ReceiveMessage(message.originalData, message.originalData.Length, message.MessageId, message.Classroom, message.Destination);
				}
			}
			catch (Exception e)
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.HandleMessage: Unknown exception occured: " + e.ToString());
				throw e;
			}
		}
		
		
		/// <summary>
		/// ParseMessage takes data by ref to read the target UtilId, and AddHeader then frames
		/// whatever data holds after that call. Only when Send returns false is the framed data
		/// queued, on each stored pair equal to the classroom and session, and the queue is created
		/// on first use. If the util type has no stored list, the data is dropped.
		/// </summary>
		public override void PassData(byte[] data, object aClassroom, object aSession)
		{
			
			ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.PassData: Received message from SYNEVEL");	
				
			ExternalApplicationUtilMessage message = ExternalApplicationUtilMessage.ParseMessage(ref data);
			data = ExternalApplicationUtilMessage.AddHeader(data, data.Length);
			
			ExternalApplicationUtilLogger.WriteLog(string.Format("SYNEVELSideExtAppUtilConnection.PassData: Sending message to AppSide ({0})", message.UtilId));	
			if(!socketHandler.Send(data, data.Length, message.UtilId))
			{
				ExternalApplicationUtilLogger.WriteLog("SYNEVELSideExtAppUtilConnection.PassData: Sending failed...queueing");				

				ArrayList sessionList = sessionContainer.GetSessionObjects(message.UtilId);

				if (sessionList != null)
				{										
					foreach(ExtUtilConnectionCommons.SessionObjectContainer container in sessionList)
					{
						if ((container.Classroom.Equals(aClassroom)) && (container.Session.Equals(aSession)))
						{
							// Queue the message until the application side is available
							if (container.messageQueue == null)
							{
								container.messageQueue = new DynamicMessageQueue();
							}	
							
							container.messageQueue.QueueMessage(data, data.Length, message.UtilId);
												
						}
					}
				}
			}			
		}
		
		public override void PassData(byte[] data, int aSendToUtilType, object aClassroom, object aSession)
		{
			ExternalApplicationUtilMessage message = new ExternalApplicationUtilMessage();
			message.Classroom = aClassroom;
			message.Destination = aSession;
			// Wraps raw data in a Data-type message addressed to aSendToUtilType, then frames it
			// through the other overload.
			message.MessageId = (int)ExtUtilConnectionCommons.MessageId.Data;
			message.UtilId = aSendToUtilType;
			message.Payload = data;

			// GetBytes produces the message bytes, which the other overload parses again to read
			// UtilId before framing.
			byte[] parsedMessage = message.GetBytes();
			
			PassData(parsedMessage, aClassroom, aSession);
		}
	}
}
