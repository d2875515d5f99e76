/*
 * Streams a wave file through a DirectSound secondary buffer used as a ring of 16 equal segments.
 * The constructor takes the format from the file's wave header, picks an output device by
 * description and opens the file for raw reading. StartPlaying then builds the buffer, sized from
 * the value given to SetNotify, with a position notification at the end of each segment, all
 * signalling one event. A worker thread plays the buffer looping and, as each segment finishes,
 * refills it with the next chunk of the file and passes that chunk to RipperDataChunk. SetNotify
 * and SetVolume must come before StartPlaying, because both are read only when the buffer is
 * built.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Microsoft.DirectX.DirectSound;
using WaveLib;
using WaveFormat = Microsoft.DirectX.DirectSound.WaveFormat;

namespace NDxsPlay
{
	public class StreamPlayer : IDisposable
	{
		/// <summary>
		/// Segments in the ring buffer; the buffer size is this times the notify size.
		/// </summary>
		public const int NumberPlayNotifications = 16;

		/// <summary>
		/// Invoked with every chunk written to the play buffer, together with the wave format.
		/// </summary>
		public NDxNet.CdRipcallback RipperDataChunk;
        /// <summary>
        /// Invoked by the worker thread once its play loop ends.
        /// </summary>
        public NDxNet.StreamimgDone SrtDone; 
		private SecondaryBuffer m_PlayBuffer;
		private WaveFormat m_WaveFormat;
		private BufferDescription m_PlayBufferDescription;
		private AutoResetEvent m_NotificationEvent;
		private Thread m_NotifyThread;
		private Notify m_ApplicationNotify;
		
		private int m_PlayBufferSize = 0;
		/// <summary>
		/// Write offset into the ring buffer, wrapped to zero at the buffer size.
		/// </summary>
		private int m_NextPlayOffset = 0;
		private int m_NotifySize = 0;
		/// <summary>
		/// File offset of the next read; it counts the bytes consumed and starts at zero.
		/// </summary>
		private int m_SampleCount;
		
		private int vol;
		
		private Device m_SoundDevice;
		public long STGM_READ = 0;
		public long STGM_WRITE = 1;
		public long STGM_READWRITE = 2;
		public long STGM_SHARE_DENY_NONE = 0x00000040;
		public long STGM_SHARE_DENY_READ = 0x00000030;
		public long STGM_SHARE_DENY_WRITE = 0x00000020;
		public long STGM_SHARE_EXCLUSIVE = 0x00000010;
		public long STGM_PRIORITY = 0x00040000;
		public long STGM_CREATE = 0x00001000;
		public long STGM_CONVERT = 0x00020000;
		public long STGM_FAILIFTHERE = 0;
		public long STGM_DIRECT = 0x00000000;
		public long STGM_TRANSACTED = 0x00010000;
		public long STGM_NOSCRATCH = 0x00100000;
		public long STGM_NOSNAPSHOT = 0x00200000;
		public long STGM_SIMPLE = 0x08000000;
		public long STGM_DIRECT_SWMR = 0x00400000;
		public long STGM_DELETEONRELEASE = 0x04000000;
		/// <summary>
		/// Holds one slot more than the 16 notifications that are registered.
		/// </summary>
		private BufferPositionNotify[] m_PositionNotify = 
			new BufferPositionNotify[NumberPlayNotifications + 1];
		private bool m_Playing = false;

		private FileStream m_FileStream;
		private WaveStream wstream;


		/// <summary>
		/// Converts avol to DirectSound volume in hundredths of a decibel: 20 gives -2000 (20 dB
		/// down), and 0 maps to -10000, silence. The value takes effect only when
		/// CreatePlayerBuffer builds the buffer.
		/// </summary>
		public void SetVolume(int avol)
		{
			if (avol == 0)
			{
				vol = -10000;
			}
			else
			{
				vol = (int)(avol * -100);
			}
		}

		/// <summary>
		/// Segment size in bytes; it sets both the ring buffer size and the amount read from the
		/// file per refill.
		/// </summary>
		public void SetNotify(int anotify)
		{
			m_NotifySize = anotify;
		}

		public StreamPlayer(Control owner, string path, string audioDevice)
		{
			DevicesCollection coll = new DevicesCollection();
			
			wstream = new WaveStream(path);
			// The first device is the default in case no description matches audioDevice.
			m_SoundDevice = new Device(coll[0].DriverGuid);
			
			for (int i = 0; i < coll.Count; i++)
			{
				DeviceInformation inf = coll[i];
				// Matches when either description is a prefix of the other.
				if (inf.Description.StartsWith(audioDevice) || audioDevice.StartsWith(coll[i].Description))
				{
					m_SoundDevice = new Device(coll[i].DriverGuid);
					break;
				}
			}
			// Priority level with the owner control's window, set before any buffer is created on
			// the device.
			m_SoundDevice.SetCooperativeLevel(owner, CooperativeLevel.Priority);

			m_WaveFormat = new WaveFormat();
			m_WaveFormat.AverageBytesPerSecond = wstream.Format.nAvgBytesPerSec;
			m_WaveFormat.BitsPerSample = wstream.Format.wBitsPerSample;
			m_WaveFormat.BlockAlign = wstream.Format.nBlockAlign;
			m_WaveFormat.Channels = wstream.Format.nChannels;
			m_WaveFormat.FormatTag = (WaveFormatTag)wstream.Format.wFormatTag;
			m_WaveFormat.SamplesPerSecond = wstream.Format.nSamplesPerSec;
			
			// The wave stream is needed only for its header; data is read through the separate
			// FileStream.
			wstream.Close();
			wstream.Dispose();
			wstream = null;
			
			m_PlayBufferDescription = new BufferDescription(m_WaveFormat);
			m_FileStream = new FileStream(path, FileMode.Open, FileAccess.Read);	
		}
		/// <summary>
		/// Replaces any earlier notifier and buffer, then creates a buffer of m_NotifySize × 16
		/// bytes with volume control, global focus and position notification, and resets the write
		/// offset to zero.
		/// </summary>
		private void CreatePlayerBuffer()
		{
			if (m_ApplicationNotify != null)
			{
				m_ApplicationNotify.Dispose();
				m_ApplicationNotify = null;
			}
			if (m_PlayBuffer != null)
			{
				m_PlayBuffer.Dispose();
				m_PlayBuffer = null;
			}
			m_PlayBufferDescription.BufferBytes = m_PlayBufferSize = m_NotifySize * NumberPlayNotifications;
			m_PlayBufferDescription.ControlVolume = true;
			m_PlayBufferDescription.GlobalFocus = true;
			m_PlayBufferDescription.ControlPositionNotify = true;
			m_PlayBuffer = new SecondaryBuffer(m_PlayBufferDescription, m_SoundDevice);
			m_PlayBuffer.Volume = vol;
			m_NextPlayOffset = 0;
			
			InitNotifications();
		}
		private void InitNotifications()
		{
			// create a thread to monitor the notify events
			m_NotificationEvent = new AutoResetEvent(false);
			for (int i = 0; i < NumberPlayNotifications; i++)
			{
				// Each notification fires on the last byte of its segment: with a notify size of
				// 4096, segment 0 signals at 4095 and segment 15 at 65535, the final byte of a
				// 65536-byte buffer.
				m_PositionNotify[i].Offset = m_NotifySize * i + m_NotifySize - 1;
				m_PositionNotify[i].EventNotifyHandle = m_NotificationEvent.Handle;
			}
			m_ApplicationNotify = new Notify(m_PlayBuffer);
			m_ApplicationNotify.SetNotificationPositions(m_PositionNotify, NumberPlayNotifications);
			// The thread is created on each start after a stop. m_Playing is set before Start so
			// that its loop does not exit at once.
			if (m_NotifyThread == null)
			{
				m_NotifyThread = new Thread(new ThreadStart(WaitThread));
				m_Playing = true;
				m_NotifyThread.Start();
			}
		}

		/// <summary>
		/// The notification handling spends most of its time in this method
		/// </summary>
		private void WaitThread()
		{
			// Looping makes the play cursor wrap over the segments, so each fires its notification
			// once per pass.
			m_PlayBuffer.Play(0, BufferPlayFlags.Looping);
			while (m_Playing)
			{
				// Blocks until a segment end is reached or StopPlaying sets the event to wake the
				// thread for exit.
				m_NotificationEvent.WaitOne(Timeout.Infinite, true);
				FillBuffer();
			}
			SrtDone();
		}

		/// <summary>
		/// When each segment of the playback ring buffer is completed this
		/// methid refills it. 
		/// </summary>
		private void FillBuffer()
		{
			// Each call writes one segment. A full chunk of m_NotifySize bytes is read when that
			// many remain; otherwise the tail goes into a zero-filled, segment-sized array. For a
			// 10000-byte file and a notify size of 4096, the third call reads 1808 bytes from 8192
			// and writes 4096; the next call finds the file consumed and clears m_Playing, ending
			// the loop. Exceptions are written to the console and not rethrown.
			try
			{ 
				byte[] data = null;
				if (!m_Playing)
				{
					return;
				}
				int flen = (int)m_FileStream.Length;
				if (m_SampleCount >= flen)
				{
					lock (this)
					{
						m_Playing = false;
					}
					return;
				}
				else
				{
					if (m_SampleCount + m_NotifySize <= flen)
					{
						if (!m_Playing)
						{
							return;
						}
						// read from file 
						m_FileStream.Seek(m_SampleCount, SeekOrigin.Begin);
						data = new byte[m_NotifySize];
						m_FileStream.Read(data, 0, m_NotifySize);
						m_PlayBuffer.Write(m_NextPlayOffset, data, LockFlag.None);
						m_SampleCount += data.Length;
						m_NextPlayOffset += data.Length;
						RipperDataChunk(data, (uint)data.Length, m_WaveFormat);
					}
					else if (m_SampleCount + m_NotifySize > flen)
					{
						if (!m_Playing)
						{
							return;
						}
						// read from file 
						m_FileStream.Seek(m_SampleCount, SeekOrigin.Begin);
						data = new byte[m_NotifySize];
						int noReadBytes = flen - m_SampleCount;
						m_FileStream.Read(data, 0, noReadBytes);
						m_PlayBuffer.Write(m_NextPlayOffset, data, LockFlag.None);
						m_SampleCount += noReadBytes;
						// In the tail case the write offset advances only by the bytes read, not
						// by the segment size written.
						m_NextPlayOffset += noReadBytes;
						RipperDataChunk(data, (uint)data.Length, m_WaveFormat);
					}
				}
				
				// With a notify size of 4096 the offset reaches 65536 after 16 refills and wraps
				// to 0.
				m_NextPlayOffset %= m_PlayBufferSize; // Circular buffer <----< //
			}
			catch (System.Exception e)
			{
				Console.WriteLine("StreamPlayer : FillBuffer (" + e.ToString() + ")");
			}
		}

		//Methods presented to the GUI
		public void StartPlaying()
		{
			// Create and initialize the playback buffer and the notifications.
			CreatePlayerBuffer();
		}

		/// <summary>
		/// Clears m_Playing and sets the event so the worker leaves its loop and calls SrtDone;
		/// nulling the thread reference lets the next StartPlaying start a new worker. The buffer
		/// is stopped and disposed, while the file stream stays open and m_SampleCount keeps its
		/// value.
		/// </summary>
		public void StopPlaying()
		{
			m_Playing = false;
			// free play notification event
			m_NotificationEvent.Set();
			m_NotifyThread = null;
			// stop playing
			if (m_PlayBuffer != null)
			{
				m_PlayBuffer.Stop();
				m_PlayBuffer.Dispose();
				m_PlayBuffer = null;
			}
		}
		public void Dispose()
		{
			// Cleanup
			Dispose(true);
			GC.SuppressFinalize(this);

		}

		/// <summary>
		/// The device and buffer description are disposed only when disposing is true; the file
		/// stream is closed in either case.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_SoundDevice.Dispose();
				m_SoundDevice = null;

				m_PlayBufferDescription.Dispose();
				m_PlayBufferDescription = null;
			}
			// Close and release the file
			m_FileStream.Close();
			m_FileStream = null;
		}  

	}

}
