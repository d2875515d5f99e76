/*
 * Controls audio mixer devices, sidetone and device associations by forwarding each call to
 * Utils.Camelot.Mixer on the local machine. The three-argument SelectMixerDevice is the exception:
 * it wraps the device index in a CLIENT MIXER packet and sends it to a destination in a classroom.
 * Getters that take a ref argument fill it from a value the mixer writes.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

namespace STM
{
	internal class MixerOperations : IMixerOperations, IDisposable
	{
		public MixerOperations()
		{
		}

		#region IMixerOperations Members

		/// <summary>
		/// Returns the shared Utils.Events object as IMixerEvents; GC.KeepAlive holds this instance
		/// until the read is done.
		/// </summary>
		public virtual IMixerEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		/// <summary>
		/// Local selection: the device index goes straight to the mixer, with no packet.
		/// </summary>
		public virtual void SelectMixerDevice(int a_Device )
		{
			Utils.Camelot.Mixer.SYNEVELSelectMixerDevice( a_Device );
		}

		public virtual void SelectMixerDevice( IClassRoom a_pClassRoom, IItem a_pDestination, int a_Device )
		{
			// Selects mixer device but only affects the device being used when recording
			Packet l_pPacket = new Packet();
			l_pPacket.Class = PacketClass.CLIENT;
			l_pPacket.Type = PacketType.MIXER;
			l_pPacket.Command = PacketCommand.RECORDING;
			l_pPacket.Operation = STM.Enums.StateOperation.Add;
			l_pPacket.FromClassRoom = a_pClassRoom;
			l_pPacket.AddData( a_Device );
			// Sent through Communication.Send to the named destination rather than to the state
			// manager, with no null checks on the classroom or destination.
			Utils.Communication.Send( a_pClassRoom, a_pDestination, l_pPacket );
		}

		/// <summary>
		/// The mixer writes into a local that starts at 0, and that local is then copied to
		/// a_Volume, so a_Volume gets whatever the mixer left there.
		/// </summary>
		public virtual void GetMixerDeviceVolume(int a_Device, ref float a_Volume) 
		{
			float l_Volume = 0;
			Utils.Camelot.Mixer.SYNEVELGetMixerDeviceVolume( a_Device, ref l_Volume );
			a_Volume = l_Volume;
		}

		public virtual void SetMixerDeviceVolume(int a_Device, float a_Volume)
		{	
			Utils.Camelot.Mixer.SYNEVELSetMixerDeviceVolume( a_Device, a_Volume);
		}

		public virtual void SetApplicationType(string appType)
		{
			Utils.Camelot.Mixer.SYNEVELSetApplicationType(appType);
		}

		public virtual void GetSelectedMixerDevice(ref int a_Device)
		{
			// Read into a local and then copied, as the other getters do.
			int device = 0;
			Utils.Camelot.Mixer.SYNEVELGetSelectedMixerDevice( ref device );
			a_Device = device;
		}

		/// <summary>
		/// Unlike the other getters, a_Name is passed by reference straight to the mixer.
		/// </summary>
		public virtual void GetDeviceName(int a_Device, ref string a_Name)
		{
			Utils.Camelot.Mixer.SYNEVELGetMixerDeviceName( a_Device, ref a_Name );
		}

		/// <summary>
		/// Asks the mixer on every access; the answer is not cached.
		/// </summary>
		public virtual bool IsSidetoneSupported
		{
			get
			{
				bool bRetVal = Utils.Camelot.Mixer.SYNEVELIsSidetoneSupported;
				GC.KeepAlive( this );
				return bRetVal;
			}
		}

		public virtual void SetSidetoneMute(bool @mute)
		{
			Utils.Camelot.Mixer.SYNEVELSetSidetoneMute(@mute);
		}

		public virtual bool GetSidetoneMute()
		{
			bool bRetVal = Utils.Camelot.Mixer.SYNEVELGetSidetoneMute();
			GC.KeepAlive( this );
			return bRetVal;
		}

		public virtual void SetSidetoneVolume(float volume)
		{
			Utils.Camelot.Mixer.SYNEVELSetSidetoneVolume(volume);
		}

		public virtual float GetSidetoneVolume()
		{
			float fRetVal = Utils.Camelot.Mixer.SYNEVELGetSidetoneVolume();
			GC.KeepAlive( this );
			return fRetVal;
		}

		/// <summary>
		/// Returns the mixer's device associations as one string; ImportDeviceAssociations hands a
		/// string to the mixer in the other direction.
		/// </summary>
		public virtual string ExportDeviceAssociations()
		{
			string strRetVal = Utils.Camelot.Mixer.SYNEVELExportDeviceAssociations();
			GC.KeepAlive( this );
			return strRetVal;
		}
	
		public virtual void ImportDeviceAssociations(string associations)
		{
			Utils.Camelot.Mixer.SYNEVELImportDeviceAssociations(associations);
		}

		public virtual void UnMute()
		{
			Utils.Camelot.Mixer.SYNEVELMixerUnMute();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// With disposing true this calls ReleaseResources; derived classes may override it.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				ReleaseResources();
			}
		}
		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Runs Dispose(true) and then suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
