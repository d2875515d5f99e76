/*
 * Plays a media file through a DirectShow filter graph and offers play, pause, stop, seek, volume,
 * rate and position queries. The constructor builds the graph. It finds a named filter in the
 * legacy filter category through the system device enumerator, adds it to the graph and renders
 * the file. It then casts the one graph object to the control, event, position, seeking and audio
 * interfaces that the public methods use. Play gives that filter's stream-data interface a
 * callback before running the graph, most public methods lock on the instance and record the last
 * HRESULT in a shared field, and Dispose aborts the graph and drops its COM references.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using NDxNet;
using Device = NDxNet.Device;
using HRESULT = System.Int32;
using GUID = System.Guid;
using DWORD = System.UInt32;


namespace NDxsPlay
{
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class AudioStreamer : IDisposable
	{
		private const int WM_GRAPHNOTIFY = 0x8000 + 1;
		private const int WS_CHILD = 0x40000000;
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		/// <summary>
		/// Passed to the stream-data filter on every Play call.
		/// </summary>
		private DataCallback readCallback;
		
		private string iFilename;

		private IGraphBuilder pIGraphBuilder = null;
		private object m_FilterGraphObject = null;
		private IMediaControl pMC;
		private IMediaEventEx pEX;
		private IMediaPosition pIMediaPosition;
		private IMediaSeeking pIMediaSeeking;
		private IBasicAudio pBasicAudio;
		private IBaseFilter pSpeedFilter = null;

		private IBaseFilter pGraphFilter;
		private IStreamDataPridelio pIStreamData;

		/// <summary>
		/// Last HRESULT from a COM call, shared across methods; GetBaseFilter also drives its
		/// enumeration loop through it.
		/// </summary>
		private int hr = 0;
		/// <summary>
		/// Instance copies of the standard HRESULT success codes, compared with COM return values
		/// and returned by the lookup helpers.
		/// </summary>
		private int S_OK = 0;
		private int S_FALSE = 1;
		private long iPeriod = 0;
		/// <summary>
		/// Last rate accepted by SetRate; 1.0 is normal speed.
		/// </summary>
		private double g_PlaybackRate = 1.0;
		private int m_Running = 0;
		private long m_Position = 0;
		
		private bool disposed = false; 
		
		/// <summary>
		/// Set by the constructor when the built graph has no filter with the looked-up speed
		/// filter name.
		/// </summary>
		private bool iPitch = false;
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this); 
		}

	   
		/// <summary>
		/// Enumerates up to 32 pins of aFilter and returns S_OK with the first pin whose direction
		/// equals aDir, or S_FALSE with a null pin. The finally block releases the raw pointers
		/// from Next and the enumerator, so the returned pin is held only through the runtime
		/// wrapper made by GetObjectForIUnknown.
		/// </summary>
		private int GetPins(IBaseFilter aFilter, PinDirection aDir, out IPin aPin)
		{
			aPin = null;
			int measure = 32;
			IntPtr[] ptrs = null;
			int fetched = 0;
			IPin[] list = null;
			
			IEnumPins pEnum = null; 
			PinDirection pindir;
			
			try
			{ 
				ptrs = new IntPtr[measure];
				aFilter.EnumPins(out pEnum);
				
				pEnum.Next(measure, ptrs, out fetched);
				list = new IPin[fetched];
				for (int i = 0; i < fetched; i++)
				{
					list[i] = (IPin)Marshal.GetObjectForIUnknown(ptrs[i]);
					list[i].QueryDirection(out pindir);
					if (pindir == aDir)
					{
						aPin = list[i];
						return S_OK;
					}
				}
				aPin = null;
				return S_FALSE;
			}
			finally
			{
				if (pEnum != null)
				{
					for (int i = 0; i < fetched; i++)
					{
						Marshal.Release(ptrs[i]);
					}
					list[0] = null;
					ptrs = null;
					list = null;  
					// Loops until the runtime wrapper's reference count reaches zero, fully
					// releasing the COM object however many times it was wrapped; every release in
					// this class uses this pattern.
					while (Marshal.ReleaseComObject(pEnum) > 0)
					{ }
					pEnum = null;
				}
			}
		}

		/// <summary>
		/// Releases the graph under the instance lock. Abort is tried first and any exception is
		/// swallowed so release still happens. The interface fields are all casts of the one graph
		/// object, so releasing m_FilterGraphObject covers them and they are only nulled. The speed
		/// filter is released even on a repeated call.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			lock (this)
			{
				if (!disposed)
				{
					try
					{
						pIGraphBuilder.Abort();
					}
					catch (Exception)
					{
					}
					
					if (m_FilterGraphObject != null)
					{
						while (Marshal.ReleaseComObject(m_FilterGraphObject) > 0)
						{ }
						m_FilterGraphObject = null;
					}
					pBasicAudio = null;
					pIMediaPosition = null;
					pIMediaSeeking = null;
					pIGraphBuilder = null;
					pMC = null;
					pEX = null;
					
					S_OK = 0;
					S_FALSE = 1;
				}
				if (pSpeedFilter != null)
				{
					while (Marshal.ReleaseComObject(pSpeedFilter) > 0)
					{ }
					pSpeedFilter = null;
				}
				disposed = true;
			}
		}

		public bool get_Playing()
		{
			int pfs;
			// A zero timeout asks for the state without waiting; DirectShow reports 0 for stopped,
			// 1 for paused and 2 for running, so only running counts as playing.
			hr = pMC.GetState(0, out pfs);
			// stopped or paused
			if (pfs == 0 || pfs == 1)
			{
				return false;
			}
			return true;
		}

		public long get_CurrentPosition()
		{
			double p;
			pIMediaPosition.get_CurrentPosition(out p);
			// IMediaPosition reports seconds as a double; multiplying by 1000 gives milliseconds,
			// so 12.3456 s becomes 12345.
			return (long)(p * 1000);
		}
		
		/// <summary>
		/// Walks the devices registered under category clsid, reads each moniker's FriendlyName and
		/// binds the one equal to filtername to an IBaseFilter. Returns S_OK with afilter set on a
		/// match. When Next returns anything but S_OK, including running out of entries, that code
		/// is returned at once.
		/// </summary>
		private int GetBaseFilter(GUID clsid, string filtername, out IBaseFilter afilter)
		{
			string guidstr = clsid.ToString();

			Type srvTyp = null;
			Object srvObj = null;
			afilter = null;
			UCOMIEnumMoniker pEnum = null;

			srvTyp = Type.GetTypeFromCLSID(Clsid.SystemDeviceEnum);
			if (srvTyp == null)
			{
				throw new NotImplementedException("System Device Enumerator");
			}
			srvObj = Activator.CreateInstance(srvTyp);

			Device.ICreateDevEnum enumDev = (Device.ICreateDevEnum)srvObj;
			hr = enumDev.CreateClassEnumerator(ref clsid, out pEnum, 0);
			
			pEnum.Reset();
			// Resets the shared hr so the loop starts; after a match the loop is left by break.
			hr = 0;

			UCOMIMoniker[] devMon = new UCOMIMoniker[1];
			while (hr == 0)
			{
				int n;
				hr = pEnum.Next(1, devMon, out n);
				if (hr != S_OK)
				{
					// The enumerator failed.
					return hr;
				}

				// Get the property bag interface from the moniker.
				Device.IPropertyBag bag;
				Object o = null;
				Guid iid = typeof (Device.IPropertyBag).GUID;
				devMon[0].BindToStorage(null, null, ref iid, out o);
				bag = (Device.IPropertyBag) o;

				// Read the friendly name.
				object val = null;
				hr = bag.Read("FriendlyName", ref val, IntPtr.Zero);
				if (hr != S_OK)
				{
					Marshal.ThrowExceptionForHR(hr);
				}
				string ret = val as string;
				// A missing or empty name ends the search with an exception rather than skipping
				// the device.
				if (ret == null || ret.Length < 1)
				{
					throw new NotImplementedException("Device FriendlyName");
				}
				if (ret == filtername)
				{
					Guid id = typeof (IBaseFilter).GUID;
					Object obj = null;
					devMon[0].BindToObject(null, null, ref id, out obj);
					while (Marshal.ReleaseComObject(o) > 0)
					{ }
					while (Marshal.ReleaseComObject(bag) > 0)
					{ }
					// A null bind result means the device could not be built, so the search goes
					// on with the next moniker.
					if (obj != null)
					{
						afilter = (IBaseFilter)obj;
						obj = null;
						break;
					}
					// couldn't construct this device
					while (Marshal.ReleaseComObject(obj) > 0)
					{ }
				}
				while (Marshal.ReleaseComObject(o) > 0)
				{ }
				val = null;
				ret = null;
			}
			while (Marshal.ReleaseComObject(enumDev) > 0)
			{ }
			enumDev = null;
			srvTyp = null;
			while (Marshal.ReleaseComObject(srvObj) > 0)
			{ }
			srvObj = null;
			while (Marshal.ReleaseComObject(pEnum) > 0)
			{ }
			pEnum = null;
			if (devMon[0]!=null)
			{
				while (Marshal.ReleaseComObject(devMon[0]) > 0) 
				{ }
			}
			devMon[0] = null;
			if (afilter != null)
			{
				return S_OK;
			}

			return S_FALSE;
		}

		public AudioStreamer(string aFilename)
		{
			// A null filename returns at once and leaves every graph field null.
			if (aFilename == null)
			{
				return;
			}
			iFilename = aFilename;

			if (!File.Exists(aFilename))
			{
				throw new IOException("File: " + aFilename + " does not exist");
			}

			Type srvTyp = null;
			iPitch = false;
			
			srvTyp = Type.GetTypeFromCLSID(Clsid.FilterGraph);
			m_FilterGraphObject = Activator.CreateInstance(srvTyp);
			pIGraphBuilder = (IGraphBuilder)m_FilterGraphObject;
			
			// Instantiate all the available filters into the graph.
			hr = GetBaseFilter(FilterCategory.LegacyAmFilterCategory, "PRIDELIO StreamDataPridelio", out pGraphFilter);  
			// Adding the stream-data filter before RenderFile lets intelligent connect, which
			// tries filters already in the graph first, route the rendered stream through it.
			hr = pIGraphBuilder.AddFilter((IBaseFilter)pGraphFilter, null);
			
			// This interface is what Play uses to initialize the filter and register the data
			// callback.
			pIStreamData = (IStreamDataPridelio)(object)pGraphFilter;
			hr = pIGraphBuilder.RenderFile(aFilename, null);
			
			if (hr != S_OK) 
			{
				// The RenderFile method failed; handle failure conditions.
				Marshal.ThrowExceptionForHR(hr);
			}
			
			// Type cast to a media control interface.
			pMC = (IMediaControl)pIGraphBuilder;
			// Type cast to an event interface.
			pEX = (IMediaEventEx)pIGraphBuilder;
			// Type cast to a media position interface.
			pIMediaPosition = (IMediaPosition)pIGraphBuilder;
			// Type cast to a media seeking interface.
			pIMediaSeeking = (IMediaSeeking)pIGraphBuilder;
			// Type cast to a basic audio interface.
			pBasicAudio = (IBasicAudio)pIGraphBuilder;
			
			// Looks up the speed filter by name in the built graph; a failed lookup sets iPitch.
			hr = pIGraphBuilder.FindFilterByName("DC-DSP Filter", out pSpeedFilter);
			if (hr != S_OK)
			{
				iPitch = true;
			}
		}

		public void Play()
		{
			lock (this)
			{
				// Initialize and the callback registration repeat on every Play, including the
				// restart done by SetRate.
				pIStreamData.Initialize();
				pIStreamData.callback(readCallback);
				hr = pMC.Run();
			}

		}


		public long get_Duration()
		{
			long aduration;
			lock (this)
			{
				aduration = 0;
				// Duration is in the seeking interface's current time format, by default
				// 100-nanosecond units, unlike get_CurrentPosition, which returns milliseconds.
				pIMediaSeeking.GetDuration(out aduration);
				return aduration;
			}
		}

		public void Stop()
		{
			lock (this)
			{
				hr = pMC.Stop();
				if (hr != S_OK)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Seeks to the range seekpos to seekpos + period, after correcting both ends through
		/// MediaDurationInfo for this file.
		/// </summary>
		public void set_CurrentPosition(long seekpos, long period)
		{
			DsOptInt64 start;
			DsOptInt64 stop;
			lock (this)
			{
				start = NDxNet.MediaDurationInfo.GetCorrectPosition(iFilename, pIMediaSeeking, seekpos);
				stop = NDxNet.MediaDurationInfo.GetCorrectPosition(iFilename, pIMediaSeeking, seekpos + period);

				// Keeps the range from reversing: if start corrects to 5000 and stop to 4000, stop
				// becomes 5000.
				if (stop.Value < start.Value)
				{
					stop.Value = start.Value;
				}
				hr = pIMediaSeeking.SetPositions(start, SeekingFlags.AbsolutePositioning, stop, SeekingFlags.AbsolutePositioning);

				start = null;
				stop = null;
			}
		}

		public void set_Volume(int aVol)
		{
			lock (this)
			{
				// IBasicAudio volume is in hundredths of a decibel, with 0 as full volume and
				// -10000 as silence.
				pBasicAudio.put_Volume(aVol);
			}
		}

		public void Pause()
		{
			lock (this)
			{
				hr = pMC.Pause();
				if (hr != S_OK)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Changes the playback rate by stopping the graph, setting the new rate through
		/// IMediaPosition and restarting with Play only if the graph was running. A rate of 0 is
		/// treated as 1.0, and 0.5 plays at half speed. Calling Play inside the lock works because
		/// C# locks are reentrant on the same thread.
		/// </summary>
		public void SetRate(double dRateAdjust)
		{
			lock (this)
			{
				double cur;
				short rate;

				if(dRateAdjust.Equals(0.0)) 
				{
					dRateAdjust = 1.0;
				}
				
				hr = S_OK;
				bool wasPlaying = get_Playing();
				// Stop
				hr = pMC.Stop();
				if (hr != S_OK) 
				{
					return;
				}
				if (pIMediaPosition != null)
				{
					// The current rate is read only to check that the position interface answers
					// before the new rate is set.
					if ((hr = pIMediaPosition.get_Rate(out cur)) == 
						S_OK) 
					{
						// Rate 1.0 - 2x  
						// Rate 1.0 - 0.5  // slow // 
						
						double nextRate = dRateAdjust;
						if (hr == S_OK) 
						{
							g_PlaybackRate = nextRate;
							// Convert to MS/Sec 
							rate = 1000;
							rate = (short)(rate * nextRate);
							hr = pIMediaPosition.put_Rate(nextRate);
						}
					}
				}
				if (wasPlaying)
				{
					Play();
				}
			}
		}
	}
}
