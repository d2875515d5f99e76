/*
 * Builds a DirectShow filter graph that renders the given audio file, then drives playback,
 * seeking, volume and rate through interfaces cast from that one graph object. It also looks up
 * the WAV Dest and File writer filters by friendly name and points the writer at the source path
 * with ".wav" appended. The constructor must succeed before any other member is used, because
 * every control method dereferences the interfaces it sets. Most operations lock on the instance,
 * and each one stores its COM result in the shared hr field. Dispose aborts the graph, releases
 * the graph object and clears the interface references.
 */
using System;
using System.IO;

using System.Security;
using System.Security.Permissions;

using System.Runtime;

using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using NDxNet;
using NDxNet.Device;

namespace NDxsPlay
{
	/// <summary>Plays an audio file through a DirectShow filter graph and prepares a WAV file writer for the file's name with ".wav" added</summary>
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class AudioCapture : IDisposable
	{
		private const int WS_CHILD = 0x40000000;        // window is a child window
		private const int WS_CLIPCHILDREN = 0x02000000; // excludes painting over child windows
		private const int WS_CLIPSIBLINGS = 0x04000000; //  clips siblings from each other


		/// <summary>
		/// GetBaseFilter returns this value when no filter was bound; Dispose sets it back to 1.
		/// </summary>
		private int S_FALSE = 1;


		private string iFilename;
		private double g_PlaybackRate = 1.0;
		
		private IGraphBuilder pIGraphBuilder;
		private object m_FilterGraphObject = null;
		private ICaptureGraphBuilder2 pICapture;
		private IMediaControl pMC;
		private IMediaEventEx pEX;
		private IMediaPosition pIMediaPosition;
		private IMediaSeeking pIMediaSeeking;
		private IBaseFilter wavdest;
		private IBaseFilter filewriter;
		private IBasicAudio pBasicAudio;
		private IFileSinkFilter2 pSink;
		private IBaseFilter pSpeedFilter;

		/// <summary>
		/// Holds the HRESULT of the most recent COM call and is overwritten by each method.
		/// </summary>
		private int hr;
		/// <summary>
		/// Never assigned before Dispose, so it keeps its default of 0, which is the success
		/// HRESULT.
		/// </summary>
		private int S_OK;

		private long iPeriod;

		private int m_Running;
		private long m_Position;
		
		private bool disposed = false;
		private bool iPitch;

		/// <summary>
		/// Uses the system device enumerator to walk the monikers of category clsid and reads each
		/// FriendlyName. The first moniker whose name equals filtername exactly is bound to an
		/// IBaseFilter. When Next reports that no moniker remains, its HRESULT is returned
		/// directly, which is 1 for an exhausted enumerator.
		/// </summary>
		private int GetBaseFilter(Guid clsid, String filtername, out IBaseFilter afilter)
		{
			Type srcType = null;
			object srcObj = null;
			afilter = null;

			UCOMIEnumMoniker srcMonEnum = null;

			srcType = Type.GetTypeFromCLSID(Clsid.SystemDeviceEnum);
			if (srcType == null)
			{
				throw new NotImplementedException("System Device Enumerator");
			}

			srcObj = System.Activator.CreateInstance(srcType);

			ICreateDevEnum devSrcEnum = (ICreateDevEnum)srcObj;

			Guid cguid = clsid;
			hr = devSrcEnum.CreateClassEnumerator(ref cguid, out srcMonEnum, 0);

			srcMonEnum.Reset();
			hr = 0;

			UCOMIMoniker[] srcMoniker = new UCOMIMoniker[1];

			while (hr == 0)
			{
				int cFetched;
				hr = srcMonEnum.Next(1, srcMoniker, out cFetched);
				if (hr != S_OK) return hr;
				IPropertyBag srcProp;

				object srcBagObj = null;
				Guid srcPropBagGuid = typeof(IPropertyBag).GUID;
				srcMoniker[0].BindToStorage(null, null, ref srcPropBagGuid, out srcBagObj);
				srcProp = (IPropertyBag)srcBagObj;
				object srcName = null;
				// Any result other than S_OK from reading the name is turned into an exception.
				hr = srcProp.Read("FriendlyName", ref srcName, IntPtr.Zero);
				if (hr != S_OK)
				{
					Marshal.ThrowExceptionForHR(hr);
				}

				string srcFriendlyName = srcName as string;
				if (srcFriendlyName == null || srcFriendlyName.Length < 1)
				{
					throw new NotImplementedException("Device FriendlyName");
				}

				// This is an ordinal, case-sensitive match, so "File Writer" would not match "File
				// writer".
				if (srcFriendlyName == filtername)
				{
					Guid bfGuid = typeof(IBaseFilter).GUID;
					object iBfObj = null;

					try
					{
						srcMoniker[0].BindToObject(null, null, ref bfGuid, out iBfObj);
						while (Marshal.ReleaseComObject(srcBagObj) > 0);
						while (Marshal.ReleaseComObject(srcProp) > 0);
					}
					catch (NullReferenceException)
					{
						while (Marshal.ReleaseComObject(iBfObj) > 0);
						return S_FALSE;
					}
					
					// On a successful bind the reference passes to afilter and the loop breaks, so
					// the release steps below run with S_OK as the outcome.
					if (iBfObj != null)
					{
						afilter = (IBaseFilter)iBfObj;
						iBfObj = null;
						break;
					}

					while (Marshal.ReleaseComObject(iBfObj) > 0);
				}

				while (Marshal.ReleaseComObject(srcBagObj) > 0);
				srcName = null;
				srcFriendlyName = null;
			}

			while (Marshal.ReleaseComObject(devSrcEnum) > 0);
			devSrcEnum = null;
			srcType = null;

			while (Marshal.ReleaseComObject(srcObj) > 0);
			srcObj = null;

			while (Marshal.ReleaseComObject(srcMonEnum) > 0);
			srcMonEnum = null;

			// After a break, this is the moniker that matched.
			if (srcMoniker[0] != null) while (Marshal.ReleaseComObject(srcMoniker[0]) > 0);
			srcMoniker[0] = null;

			if (afilter != null) return S_OK;
			else return S_FALSE;
		}		

		//===================================================================
		// Destructor
		//=================
		/// <summary>Implement IDisposable.</summary>
		public void Dispose()
		{
			Dispose(true);
			// This object will be cleaned up by the Dispose/Close method.
			// Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>Releases the filter graph and its filters.</summary>
		/// <param name="disposing">If true, method is called from user code; if false, method is being called by runtime from inside the finalizer</param>
		protected virtual void Dispose( bool disposing )
		{
			// Serializes disposal with the other locked operations on this instance.
			lock (this)
			{
				if( !disposed )
				{
					// Exceptions from Abort are swallowed so that the release steps still run.
					try
					{
						pIGraphBuilder.Abort();
					}
					catch (Exception)
					{	// ignore any silly exceptions
					}
					
					// The interfaces below are all casts of this same object, so releasing it to a
					// count of zero frees them, and they only need to be nulled.
					if (m_FilterGraphObject != null)
					{
						while (Marshal.ReleaseComObject(m_FilterGraphObject) > 0);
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

				// Runs outside the disposed check, so pSpeedFilter is released even on a repeated
				// call.
				if (pSpeedFilter != null)
				{
					while (Marshal.ReleaseComObject(pSpeedFilter) > 0);
					pSpeedFilter = null;
				}

				disposed = true;
				GC.Collect();
			} // SYNCLOCK
		}

		/// <summary>
		/// Any state other than Stopped or Paused counts as playing. A timeout of 0 makes GetState
		/// return at once, and its HRESULT is kept in hr but not checked.
		/// </summary>
		public bool get_Playing()
		{
			int state;
			hr = pMC.GetState(0, out state);

			if (state == (int)FilterState.Stopped || state == (int)FilterState.Paused)
				return false;
			else
				return true;
		}

		/// <summary>
		/// IMediaPosition reports seconds, which are converted to milliseconds; for example, 2.5
		/// becomes 2500.
		/// </summary>
		public long get_CurrentPosition()
		{
			double currentposition;
			pIMediaPosition.get_CurrentPosition(out currentposition);
			return (long)(currentposition * 1000);
		}

		/// <summary>Initializes an instance with a specified audio file</summary>
		/// <param name="aFilename">Audio file to load</param>
		public AudioCapture(string aFilename)
		{
			iFilename = aFilename;
			// The existence check happens before any COM object is created.
			if (!File.Exists(aFilename)) throw new IOException("File: " + aFilename + " does not exist");

			Type srcType = null;

			this.iPitch = false;

			srcType = Type.GetTypeFromCLSID(Clsid.FilterGraph);
			m_FilterGraphObject = Activator.CreateInstance(srcType);
			pIGraphBuilder = (IGraphBuilder)m_FilterGraphObject;

			Type srcCatype = null;
			object srcTerm = null;

			srcCatype = Type.GetTypeFromCLSID(Clsid.CaptureGraphBuilder2);
			srcTerm = Activator.CreateInstance(srcCatype);
			pICapture = (ICaptureGraphBuilder2)srcTerm;
			// Attaches the capture builder to the same graph that renders the file.
			pICapture.SetFiltergraph(pIGraphBuilder);

			// Renders if format is known
			hr = pIGraphBuilder.RenderFile(aFilename, null);

			// Any nonzero result, including partial-success codes, throws.
			if (hr != S_OK)
			{
				Marshal.ThrowExceptionForHR(hr);
			}

			// Each cast queries the one graph object for another interface.
			pMC = (IMediaControl)pIGraphBuilder;
			pEX = (IMediaEventEx)pIGraphBuilder;
			pIMediaPosition = (IMediaPosition)pIGraphBuilder;
			pIMediaSeeking = (IMediaSeeking)pIGraphBuilder;
			pBasicAudio = (IBasicAudio)pIGraphBuilder;

			// The result is not checked, so pSpeedFilter may stay null; Dispose tests for null.
			hr = pIGraphBuilder.FindFilterByName("DC-DSP Filter", out pSpeedFilter);

			hr = GetBaseFilter(FilterCategory.LegacyAmFilterCategory, "WAV Dest", out wavdest);
			hr = GetBaseFilter(FilterCategory.LegacyAmFilterCategory, "File writer", out filewriter);

			pSink = (IFileSinkFilter2)filewriter;

			pSink.SetMode(1);
			
			// An empty media type is passed along with the name; for example, "song.mp3" gives
			// "song.mp3.wav".
			AMMediaType mediaType = new AMMediaType();
			((IFileSinkFilter)pSink).SetFileName(aFilename + ".wav", mediaType);
		}

		/// <summary>Plays the loaded audio file</summary>
		public void Play()
		{
			lock (this)
			{
				hr = pMC.Run();
			} // SYNCLOCK
		}

		public long get_Duration()
		{
			long dur;
			lock (this)
			{
				dur = 0;
				// The duration is in the current IMediaSeeking time format, 100-ns units by
				// default, not the milliseconds of get_CurrentPosition.
				pIMediaSeeking.GetDuration(out dur);
				return dur;
			} // SYNCLOCK
		}

		public void Stop()
		{
			lock (this)
			{
				hr = pMC.Stop();
			} // SYNCLOCK
		}

		public void set_CurrentPosition(long seekpos, long period)
		{
			lock (this)
			{
				// The start and end points pass through GetCorrectPosition; the sum seekpos +
				// period is checked, so an overflow throws OverflowException.
				DsOptInt64 seekpoint = MediaDurationInfo.GetCorrectPosition(iFilename, pIMediaSeeking, seekpos);
				DsOptInt64 endpoint = MediaDurationInfo.GetCorrectPosition(iFilename, pIMediaSeeking, checked(seekpos + period));

				// The end is never left before the start; if the corrected end is 400 and the
				// start is 500, the end becomes 500.
				if (endpoint.Value < seekpoint.Value) endpoint.Value = seekpoint.Value;

				// NoFlush applies only to the start position.
				hr = pIMediaSeeking.SetPositions(seekpoint, SeekingFlags.AbsolutePositioning | SeekingFlags.NoFlush, endpoint, SeekingFlags.AbsolutePositioning);
				seekpoint = null;
				endpoint = null;
			} // SYNCLOCK
		}

		public void set_Volume(int aVol)
		{
			lock (this)
			{
				// The value is passed unchanged to IBasicAudio, which uses hundredths of a
				// decibel, from 0 down to -10000.
				pBasicAudio.put_Volume(aVol);
			} // SYNCLOCK
		}

		/// <summary>Pauses playback</summary>
		public void Pause()
		{
			lock (this)
			{
				hr = pMC.Pause();
			} // SYNCLOCK
		}

		/// <summary>Applies the desired playback rate and resumes playback if it was running</summary>
		/// <param name="dRateAdjust">Desired playback rate. 0.0 is 100%.</param>
		public void SetRate(double dRateAdjust)
		{
			// A value of 0.0 is mapped to 1.0, normal speed; any other value is used as the rate
			// itself, so 1.5 plays faster.
			double dbl;
			short num;
			lock (this)
			{
				if (dRateAdjust.Equals(0.0)) dRateAdjust = 1.0;
				hr = S_OK;
				bool wasPlaying = get_Playing();
				// Playback is stopped before the rate is read and set, and resumed afterwards if
				// it was running.
				hr = pMC.Stop();

				if (pIMediaPosition != null)
				{
					// The new rate is applied and stored in g_PlaybackRate only if reading the
					// current rate succeeds.
					if ((hr = pIMediaPosition.get_Rate(out dbl)) == 0)
					{
						double num2 = dRateAdjust;
						if (hr == 0)
						{
							g_PlaybackRate = num2;
							num = 0x3e8;
							num = (short)(num * num2);
							hr = pIMediaPosition.put_Rate(num2);
						}
					}
				}
				if (wasPlaying)
				{
					// Play takes the same lock again; Monitor locks are reentrant, so this does
					// not deadlock.
					Play();
				}
			} // SYNCLOCK
		}
	}
}
