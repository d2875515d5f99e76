using System;
using System.Runtime.InteropServices;

using STM.Enums;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// Handles operations within screens
	/// and sending/recieving data between screens.
	/// </summary>
	internal class ScreenOperations : STM.OperationInterfaces.IScreenOperations, IDisposable
	{
		/// <summary>
		/// Properties sent along with the next thumbnail transfer command.
		/// </summary>
		private STM.Objects.IPropertyBag m_pProperties;
		/// <summary>
		/// Defaults merged ahead of the per-call source and destination bags in screen transfer
		/// start and source change. When null, the per-call bags are sent unchanged.
		/// </summary>
		private STM.Objects.IPropertyBag m_pGlobalProperties;

		/// <summary>
		/// Constructor for ScreenOperations.
		/// </summary>
		public ScreenOperations()
		{
			this.m_pProperties = null;
		}


		/// <summary>
		/// Events are shared through Utils, not held per instance.
		/// </summary>
		public virtual STM.Events.IScreenEvents Events
		{
			get
			{
				STM.Events.IScreenEvents result = Utils.Events;
				// Keeps this instance reachable until the call returns.
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Marshalled as a one-byte boolean for callers outside .NET.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool SetGlobalProperties(STM.Objects.IPropertyBag a_pProperties)
		{
			// Replaces any earlier global bag, and passing null turns merging off. The method
			// always reports success.
			this.m_pGlobalProperties = a_pProperties;

			return true;
		}

		/// <summary>
		/// Sends a screen transfer command to STM-Server.
		/// </summary>
		/// <remarks>
		/// STM-Server will look into the ScreenTransfer table for the specific
		/// <see cref="IClass" /> and create a list of users in that <see cref="IClass" /> that
		/// are currently recipients of screen transfers from <em>SourceItem</em>.<br />
		/// This list will be sent out to clients in that <see cref="IClass" />
		/// with data about where to send the transfer data to.
		/// </remarks>
		/// <seealso cref="IClass" /><seealso cref="IItem" />
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool StartScreenTransfer(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pSourceProperties, STM.Objects.IPropertyBag a_pDestinationProperties)
		{
			STM.Objects.IPropertyBag pProperties = null;
			STM.Objects.IPropertyBag pPropertiesD = null;
			Packet pPacket = new Packet();

			// Checked before any merging, so a null required item returns false without touching
			// the properties.
			if (a_pClassRoom == null || a_pSource == null || a_pDestination == null)
			{
				return false;
			}

			// Global properties are added first and the per-call bag second, so the per-call
			// entries come later in the merged bag. With no per-call bag, the global bag itself is
			// sent, not a copy.
			if (this.m_pGlobalProperties != null)
			{
				if (a_pSourceProperties != null)
				{
					pProperties = new STM.Objects.PropertyBag();
					pProperties.Add(this.m_pGlobalProperties);
					pProperties.Add(a_pSourceProperties);
					a_pSourceProperties = pProperties;
				}
				else
				{
					a_pSourceProperties = this.m_pGlobalProperties;
				}
			}

			// Same merge for the destination side. The two merges are separate, so source and
			// destination each get their own combined bag.
			if (this.m_pGlobalProperties != null)
			{
				if (a_pDestinationProperties != null)
				{
					pPropertiesD = new STM.Objects.PropertyBag();
					pPropertiesD.Add(this.m_pGlobalProperties);
					pPropertiesD.Add(a_pDestinationProperties);
					a_pDestinationProperties = pPropertiesD;
				}
				else
				{
					a_pDestinationProperties = this.m_pGlobalProperties;
				}
			}

			pPacket.Class = PacketClass.SERVER;
			pPacket.Type = PacketType.SCREEN;
			pPacket.Command = PacketCommand.SCREENTRANSFER;
			pPacket.Operation = StateOperation.INSERT;
			pPacket.FromClassRoom = a_pClassRoom;
			pPacket.AddData(a_pSource.SimpleItem);
			pPacket.AddData(a_pDestination.SimpleItem);
			// Either bag may be null here when no global properties are set and the caller passed
			// none.
			pPacket.AddData(a_pSourceProperties);
			pPacket.AddData(a_pDestinationProperties);

			bool result = Utils.Communication.SendToStateManager(pPacket);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Sends a screen transfer stop command to STM-Server.
		/// </summary>
		/// <remarks>
		/// STM-Server will look into the ScreenTransfer table for the specific
		/// <see cref="IClass" /> and update that table so that the <see cref="IItem" />
		/// is no longer receiving screen transfer from the specific source.<br />
		/// This update will be sent out to clients in that <see cref="IClass" />.
		/// </remarks>
		/// <seealso cref="IClass" /><seealso cref="IItem" />
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool StopScreenTransfer(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
			if (a_pClassRoom == null || a_pSource == null || a_pDestination == null)
			{
				return false;
			}

			// When this machine is the source, local transfers where it acts as server are stopped
			// first. The DELETE packet to the server is sent afterwards in every case, even when
			// no local transfer was found.
			if (a_pSource.Equals(Utils.Communication.Me) == true)
			{
				STM.Objects.IClassRoom pClass = Utils.Database.GetClassRoomInterface(a_pClassRoom.Name);
				if (pClass != null)
				{
					IUser pUser = pClass.UserListInterface.GetUserInterface(Utils.Communication.Me);
					if (pUser != null)
					{
						// The cast assumes the user's state list is the concrete StateList. Any
						// other implementation makes the "as" yield null, and the call then throws
						// instead of skipping.
						IStateList pState = (pUser.StateListInterface as StateList).GetState(Names.Screen._Transfer);
						if (pState != null)
						{
							// Each child of the transfer state describes one transfer. Only
							// children that have both an IP value and an is-server flag equal to
							// the string "True" cause a local stop, and the comparison is
							// case-sensitive.
							for (int i = 0; i < pState.Count; i++)
							{
								IStateList pSL = pState.GetStateListInterface(i).GetStateListInterface(Names.Screen.Transfer.IP._This);
								if (pSL != null && pSL.Value != null)
								{
									String pIP = pSL.Value as String;
									pSL = pState.GetStateListInterface(i).GetStateListInterface(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER);
									if (pSL != null && pSL.Value != null &&
										pSL.Value.Equals("True") == true)
									{
										// The stop request identifies the transfer by the server
										// flag together with the connection IP read from the same
										// state entry.
										SYNEVELCommon.SYNEVELPropertyBag pPB = new SYNEVELCommon.SYNEVELPropertyBag();
										pPB.CCMAdd(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_IS_SERVER,
											new SYNEVELCommon.SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.PROP_STRING, "True"));
										pPB.CCMAdd(SYNEVELCommon.SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_IP,
											new SYNEVELCommon.SYNEVELPropertyValue(SYNEVELCommon.etPropValueType.PROP_STRING, pIP));
										Utils.Camelot.Screen.StopScreenTransfer(pPB);
									}
								}
							}
						}
					}
				}
			}

			Packet pPacket = new Packet();
			pPacket.Class = PacketClass.SERVER;
			pPacket.Type = PacketType.SCREEN;
			pPacket.Command = PacketCommand.SCREENTRANSFER;
			pPacket.Operation = StateOperation.DELETE;
			pPacket.FromClassRoom = a_pClassRoom;
			pPacket.AddData(a_pSource.SimpleItem);
			pPacket.AddData(a_pDestination.SimpleItem);

			bool result = Utils.Communication.SendToStateManager(pPacket);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Sends a screen transfer source changing command to STM-Server.
		/// </summary>
		/// <remarks>
		/// STM-Server will look into the ScreenTransfer table for the specific
		/// <see cref="IClass" /> and create a list of users in that <see cref="IClass" /> that
		/// are currently recipients of screen transfers from <em>SourceItem</em>.<br />
		/// This list will be sent out to clients in that <see cref="IClass" />
		/// with data about where to send the transfer data to.
		/// </remarks>
		/// <seealso cref="IClass" /><seealso cref="IItem" />
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool ChangeScreenTransferSource(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pOldSource, STM.Objects.IItem a_pNewSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pSourceProperties, STM.Objects.IPropertyBag a_pDestinationProperties)
		{
			STM.Objects.IPropertyBag pProperties = null;
			STM.Objects.IPropertyBag pPropertiesD = null;
			Packet pPacket = new Packet();

			// All four items are required, and the old source identifies the existing transfer.
			if (a_pClassRoom == null || a_pOldSource == null || a_pNewSource == null || a_pDestination == null)
			{
				return false;
			}

			if (this.m_pGlobalProperties != null)
			{
				if (a_pSourceProperties != null)
				{
					pProperties = new STM.Objects.PropertyBag();
					pProperties.Add(this.m_pGlobalProperties);
					pProperties.Add(a_pSourceProperties);
					a_pSourceProperties = pProperties;
				}
				else
				{
					a_pSourceProperties = this.m_pGlobalProperties;
				}
			}

			if (this.m_pGlobalProperties != null)
			{
				if (a_pDestinationProperties != null)
				{
					pPropertiesD = new STM.Objects.PropertyBag();
					pPropertiesD.Add(this.m_pGlobalProperties);
					pPropertiesD.Add(a_pDestinationProperties);
					a_pDestinationProperties = pPropertiesD;
				}
				else
				{
					a_pDestinationProperties = this.m_pGlobalProperties;
				}
			}

			pPacket.Class = PacketClass.SERVER;
			pPacket.Type = PacketType.SCREEN;
			pPacket.Command = PacketCommand.SCREENTRANSFER_CHANGE;
			pPacket.Operation = StateOperation.INSERT;
			pPacket.FromClassRoom = a_pClassRoom;
			pPacket.AddData(a_pOldSource.SimpleItem);
			pPacket.AddData(a_pDestination.SimpleItem);
			pPacket.AddData(a_pSourceProperties);
			pPacket.AddData(a_pDestinationProperties);
			// The new source is appended last, after both property bags. The server reads the
			// fields by position, so this order must stay as it is.
			pPacket.AddData(a_pNewSource.SimpleItem);

			bool result = Utils.Communication.SendToStateManager(pPacket);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Sends a thumbnail transfer command to STM-Server.
		/// </summary>
		/// <remarks>
		/// STM-Server will look into the ThumbnailTransfer table for the specific
		/// <see cref="IClass" /> and create a list of users in that <see cref="IClass" /> that
		/// are currently recipients of thumbnail transfers to <em>DestinationItem</em>
		/// from <em>SourceItem</em>.<br />
		/// This list will be sent out to clients in that <see cref="IClass" />
		/// with data about where to send the transfer data to.
		/// </remarks>
		/// <seealso cref="IClass" /><seealso cref="IItem" />
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool StartThumbnailTransfer(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
			Packet pPacket = new Packet();

			// The pending properties are kept when the arguments are rejected, because the return
			// happens before they are read.
			if (a_pClassRoom == null || a_pSource == null || a_pDestination == null)
			{
				return false;
			}

			pPacket.Class = PacketClass.SERVER;
			pPacket.Type = PacketType.SCREEN;
			pPacket.Command = PacketCommand.THUMBNAIL;
			pPacket.Operation = StateOperation.INSERT;
			pPacket.FromClassRoom = a_pClassRoom;
			pPacket.AddData(a_pSource.SimpleItem);
			pPacket.AddData(a_pDestination.SimpleItem);
			// The pending properties are used once. They go out with this command and are then
			// cleared, so the next thumbnail command carries none unless SetProperties is called
			// again.
			STM.Objects.IPropertyBag pProperties = this.m_pProperties;
			if(pProperties != null)
			{
				pPacket.AddData(pProperties);
				this.m_pProperties = null;
			}

			bool result = Utils.Communication.SendToStateManager(pPacket);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Sends a thumbnail transfer stop command to STM-Server.
		/// </summary>
		/// <remarks>
		/// STM-Server will look into the ThumbnailTransfer table for the specific
		/// <see cref="IClass" /> and update that table so that the <em>DestinationItem</em>
		/// is no longer receiving thumbnail transfers from <em>SourceItem</em>.<br />
		/// This update will be sent out to clients in that <see cref="IClass" />.
		/// </remarks>
		/// <seealso cref="IClass" /><seealso cref="IItem" />
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool StopThumbnailTransfer(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination)
		{
			Packet pPacket = new Packet();

			if (a_pClassRoom == null || a_pSource == null || a_pDestination == null)
			{
				return false;
			}

			pPacket.Class = PacketClass.SERVER;
			pPacket.Type = PacketType.SCREEN;
			pPacket.Command = PacketCommand.THUMBNAIL;
			pPacket.Operation = StateOperation.DELETE;
			pPacket.FromClassRoom = a_pClassRoom;
			pPacket.AddData(a_pSource.SimpleItem);
			pPacket.AddData(a_pDestination.SimpleItem);
			// The stop command also consumes any pending properties, so a stop issued between
			// SetProperties and a start takes them away from that start.
			STM.Objects.IPropertyBag pProperties = this.m_pProperties;
			if(pProperties != null)
			{
				pPacket.AddData(pProperties);
				this.m_pProperties = null;
			}

			bool result = Utils.Communication.SendToStateManager(pPacket);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Requests a snapshot of an item, the size of the snapshot
		/// is decided by specifying <em>a_iWidth</em> and <em>a_iHeight</em>.
		/// </summary>
		/// <remarks>
		/// All users in a classroom recieve stocks stored in
		/// StateManagment.Tables.Stocks indexed on Stocks.Snapshot_Full
		/// and Stocks.Snapshot_Thumbnail by STM-Server.
		/// </remarks>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetSnapshot(STM.Objects.IClassRoom a_pClassRoom, STM.Objects.IItem a_pFrom, UInt32 a_iWidth, UInt32 a_iHeight)
		{
			if (a_pClassRoom == null || a_pFrom == null)
			{
				return false;
			}

			// The item is expanded to the users it covers in the classroom, and one snapshot is
			// requested per user. The method returns true even when the list is empty and whatever
			// the individual requests did.
			STM.Objects.IUserList pTargets = Converting.ItemToUserList(a_pClassRoom, a_pFrom);

			for (int i = 0; i < pTargets.Count; i++)
			{
				Utils.Camelot.Screen.GetSingleSnapshot(a_pClassRoom, pTargets.GetUserInterface(i), a_iWidth, a_iHeight);
			}
			GC.KeepAlive(this);
			return true;
		}

		/// <summary>
		/// Any null argument makes this a silent no-op. Nothing is sent and nothing is reported,
		/// and the send result is discarded too.
		/// </summary>
		private void SetProperties(STM.Objects.IClassRoom a_pClassroom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pProperties, PacketCommand a_Command, UtilPropertySetType a_SetType)
		{
			Packet pPacket = new Packet();

			if (a_pClassroom == null ||
				a_pSource == null ||
				a_pDestination == null ||
				a_pProperties == null)
			{
				// No valid object(s) exist.
			}
			else
			{
				pPacket.Class = PacketClass.SERVER;
				pPacket.Type = PacketType.SCREEN;
				pPacket.Command = PacketCommand.PROPERTIES;
				pPacket.Operation = StateOperation.INSERT;
				pPacket.FromClassRoom = a_pClassroom;
				pPacket.AddData(a_pSource.SimpleItem);
				pPacket.AddData(a_pDestination.SimpleItem);
				pPacket.AddData(a_pProperties);
				// The packet command is PROPERTIES. The command that the properties apply to, such
				// as THUMBNAIL, travels as data after the bag.
				pPacket.AddData(a_Command);
				pPacket.AddData(a_SetType);

				Utils.Communication.SendToStateManager(pPacket);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Sets local properties used in both future thumbnail transfers and
		/// snapshots.
		/// </summary>
		public virtual void SetProperties(STM.Objects.IPropertyBag a_pProperties)
		{
			// Throws if the bag is null. The bag is stored by reference and marked Inherit, so
			// later changes made by the caller before the next thumbnail command are sent along
			// with it.
			a_pProperties.Inherit = true;
			this.m_pProperties = a_pProperties;
		}

		/// <summary>
		/// Sets thumbnail transfer properties on a thumbnail transfer source
		/// <see cref="IItem" />  enabling it to change the output from
		/// the transfer source.
		/// </summary>
		public virtual void SetThumbnailProperties(STM.Objects.IClassRoom a_pClassroom, STM.Objects.IItem a_pSource, STM.Objects.IItem a_pDestination, STM.Objects.IPropertyBag a_pProperties, UtilPropertySetType a_SetType)
		{
			this.SetProperties(a_pClassroom, a_pSource, a_pDestination, a_pProperties, PacketCommand.THUMBNAIL, a_SetType);
		}

		/// <summary>
		/// Start recording the screen to specified file.
		/// </summary>
		/// <remarks>
		/// We assume files are using the extension '.wmv', if any other
		/// extension is used the recording will fail. Currently only AVI
		/// file container format is supported, refer to online documentation
		/// to find out more about screen recording.<br />
		/// The recording process will continue to write new frames until either
		/// it is cancelled with <see cref="CancelScreenRecord" /> or finished
		/// with <see cref="SaveScreenRecord" />.
		/// </remarks>
		/// <param name="filename">A filename denoting the name and path
		/// to the recorded screen file.</param>
		/// <seealso cref="SaveScreenRecord" /><seealso cref="CancelScreenRecord" />
		public virtual void StartScreenRecord(string filename)
		{
			Utils.Camelot.Screen.StartScreenRecording(filename);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Save a previously started recording to file, this method should be called
		/// when you want to finish recording, the recorded file will be specified
		/// with <em>filename</em>.
		/// </summary>
		/// <remarks>
		/// We assume files are using the extension '.wmv', if any other
		/// extension is used the recording will fail. Currently only AVI
		/// file container format is supported, refer to online documentation
		/// to find out more about screen recording.
		/// </remarks>
		/// <param name="filename">A filename denoting the name and path
		/// to the recorded screen file.</param>
		/// <seealso cref="StartScreenRecord" /><seealso cref="CancelScreenRecord" />
		public virtual void SaveScreenRecord(string filename)
		{
			Utils.Camelot.Screen.SaveScreenRecording(filename);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Cancels any ongoing screen recording right now, no data can be retrieved
		/// after calling this method.
		/// </summary>
		/// <seealso cref="StartScreenRecord" /><seealso cref="SaveScreenRecord" />
		public virtual void CancelScreenRecord()
		{
			Utils.Camelot.Screen.CancelScreenRecording();
			GC.KeepAlive(this);
		}
		/// <summary>
		/// This class holds nothing to release, and there is no finalizer, so the disposing flag
		/// only guards the empty managed release.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseManaged();
			}
		}
		private void ReleaseManaged()
		{
		}

		/// <summary>
		/// Standard dispose pattern. Suppressing finalization keeps a derived finalizer from
		/// running after an explicit dispose.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
