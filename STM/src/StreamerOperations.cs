/*
 * Implements the streamer operation interface for the STM layer. Events hands back the shared
 * Utils.Events object typed as IStreamerEvents, and disposal follows the two-stage Dispose
 * pattern.
 */
using System;
using System.Collections;
using System.Threading;
using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;
using Logger;

namespace STM
{
	internal class StreamerOperations : IStreamerOperations, IDisposable
	{
		public StreamerOperations()
		{
			m_GetServersThread = null;
		}

		private void ReleaseResources()
		{
		}

		#region IStreamerOperations Members

		public virtual void Join(IClassRoom a_pClassRoom, IItem a_pDestination, Hashtable a_pServer, Hashtable a_StreamInfo)
		{
		}

		public virtual void Start(IClassRoom a_pClassRoom, IItem a_pDestination, Hashtable a_pServer, Hashtable a_StreamInfo)
		{
		}

		public virtual void Stop(IClassRoom a_pClassRoom, IItem a_pDestination)
		{
		}
        
		public virtual void Stop(Hashtable a_pServer, Hashtable a_pStream)
		{
		}
        
		public virtual void GetServers()
		{
		}

		public virtual void ConfigureLocalStreamer(int a_iStreamerId)
		{
		}

		public virtual void SetLocalStreamerConfigFilePath(string a_Path)
		{
		}

		public virtual void AddServer(Hashtable a_Server)
		{
		}

		public virtual void RemoveServer(string a_Server)
		{
		}
		/// <summary>
		/// Access exposed events of streamer operations
		/// </summary>
		public virtual IStreamerEvents Events
		{
			// Returns the shared Utils.Events object. GC.KeepAlive holds this instance alive until
			// the value has been read.
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}

		#endregion

		#region IDisposable Members

		private void GetServersThread(object state)
		{

		}

		
		/// <summary>
		/// With disposing true this calls ReleaseResources; derived classes can override it to
		/// extend cleanup.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( disposing )
			{
				ReleaseResources();
			}
		}

		/// <summary>
		/// Runs Dispose(true) and suppresses finalization; the trailing GC.KeepAlive keeps this
		/// instance reachable through both calls.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
			GC.KeepAlive(this);
		}

		#endregion

		private Thread m_GetServersThread;
	}
}
