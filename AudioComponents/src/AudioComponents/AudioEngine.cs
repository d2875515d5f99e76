using System;
using System.Threading;

namespace AudioComponents
{
	/// <summary>
	/// The work of AudioMain. A capture stream records mono 16-bit audio at 16 kHz in 20 ms blocks
	/// from the wave input; each block is measured for the VU meter (reported to the owner every
	/// VU interval), takes the microphone channel gain in phone-system mode, and with
	/// DEBUG_RouteRecordToPlayback goes on to the output device at the output gain. The other
	/// settings are held for the engine's network voice streams.
	/// </summary>
	internal sealed unsafe class AudioEngine
	{
		private const int SAMPLE_RATE = 16000;
		private const int BLOCK_MS = 20;
		private const int BLOCK_BYTES = SAMPLE_RATE * BLOCK_MS / 1000 * 2;
		private const int BUFFERS = 4;

		private readonly IAudioOwner* m_pOwner;
		private readonly PhoneSystemMode m_PhoneSystemMode;

		public float m_fOutputGain = 1.0f;
		public int m_iVUInterval;
		public int m_iJitterBufferLength;
		public float m_fEchoSuppressionLevel;
		public int m_iEchoSuppressionSpeedUp;
		public int m_iEchoSuppressionSpeedDown;
		public int m_iEchoSuppressionDelay;
		public float m_fSidetoneRemovalMultiplier;
		public bool m_bSidetoneSuppress;
		public float m_fMicrophoneChannelGain;
		public volatile bool m_bRouteRecordToPlayback;
		public bool m_bPlayOwnNetworkData;
		public int m_iSimulatedDelay;
		public int m_iSimulatedJitter;
		public float m_fSimulatedPacketLoss;

		private AudioRecordMode m_RecordMode;
		private PlayerAudioInterface* m_pPlayer;
		private IntPtr m_hWaveIn;
		private IntPtr m_hEvent;
		private WAVEHDR* m_pInHeaders;
		private Thread m_CaptureThread;
		private volatile bool m_bClosing;
		private int m_iVUElapsed;

		private readonly object m_OutputLock = new object();
		private string m_strOutputDevice = "";
		private IntPtr m_hWaveOut;
		private WAVEHDR* m_pOutHeaders;     // dwUser is 1 once a buffer has been written

		public AudioEngine(IAudioOwner* owner, PhoneSystemMode mode)
		{
			m_pOwner = owner;
			m_PhoneSystemMode = mode;
		}

		private static WAVEFORMATEX Format()
		{
			WAVEFORMATEX format = new WAVEFORMATEX();
			format.wFormatTag = NativeMethods.WAVE_FORMAT_PCM;
			format.nChannels = 1;
			format.nSamplesPerSec = SAMPLE_RATE;
			format.wBitsPerSample = 16;
			format.nBlockAlign = 2;
			format.nAvgBytesPerSec = SAMPLE_RATE * 2;
			return format;
		}

		private static WAVEHDR* NewHeaders()
		{
			WAVEHDR* headers = (WAVEHDR*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(WAVEHDR) * BUFFERS);
			for (int i = 0; i < BUFFERS; ++i)
			{
				headers[i] = default(WAVEHDR);
				headers[i].lpData = (sbyte*)System.Runtime.InteropServices.Marshal.AllocHGlobal(BLOCK_BYTES);
				headers[i].dwBufferLength = BLOCK_BYTES;
			}
			return headers;
		}

		private static void DeleteHeaders(WAVEHDR* headers)
		{
			for (int i = 0; i < BUFFERS; ++i)
			{
				System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)headers[i].lpData);
			}
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)headers);
		}

		/// <summary>
		/// Starts the capture stream of the given mode on the device, in place of any stream that
		/// runs; returns 0, or the wave input's error. The one input of the machine is reached
		/// through the wave mapper.
		/// </summary>
		public int StartRecord(AudioRecordMode mode, string device, bool wasapi, PlayerAudioInterface* player)
		{
			StopCapture();

			WAVEFORMATEX format = Format();
			IntPtr evt = NativeMethods.CreateEventW(IntPtr.Zero, 0, 0, IntPtr.Zero);
			uint result = NativeMethods.waveInOpen(out m_hWaveIn, NativeMethods.WAVE_MAPPER, ref format, evt, IntPtr.Zero, NativeMethods.CALLBACK_EVENT);
			Logger.LoggerClient.Log.LogInformation("AudioMain", "StartRecord(" + mode + ", " + device + (wasapi ? ", WASAPI" : "") + ") = " + result);
			if (result != 0)
			{
				NativeMethods.CloseHandle(evt);
				m_hWaveIn = IntPtr.Zero;
				return (int)result;
			}

			m_hEvent = evt;
			m_RecordMode = mode;
			m_pPlayer = player;
			m_bClosing = false;
			m_iVUElapsed = 0;
			m_pInHeaders = NewHeaders();
			for (int i = 0; i < BUFFERS; ++i)
			{
				NativeMethods.waveInPrepareHeader(m_hWaveIn, m_pInHeaders + i, (uint)sizeof(WAVEHDR));
				NativeMethods.waveInAddBuffer(m_hWaveIn, m_pInHeaders + i, (uint)sizeof(WAVEHDR));
			}
			m_CaptureThread = new Thread(CaptureThread);
			m_CaptureThread.IsBackground = true;
			m_CaptureThread.Start();
			NativeMethods.waveInStart(m_hWaveIn);
			return 0;
		}

		public void StopRecord(AudioRecordMode mode)
		{
			if (m_hWaveIn != IntPtr.Zero && mode == m_RecordMode)
			{
				StopCapture();
			}
		}

		public void PhoneSystem_Stop()
		{
			if (m_PhoneSystemMode != PhoneSystemMode.Off)
			{
				StopCapture();
			}
		}

		/// <summary>
		/// Selects the output device by name ("" for the default one); an open output is closed
		/// so that the next block opens the new device.
		/// </summary>
		public void SetOutputDevice(string device)
		{
			Logger.LoggerClient.Log.LogInformation("AudioMain", "SetOutputDevice(" + device + ")");
			m_strOutputDevice = device;
			CloseOutput();
		}

		public void StopCapture()
		{
			if (m_hWaveIn == IntPtr.Zero)
			{
				return;
			}
			m_bClosing = true;
			NativeMethods.SetEvent(m_hEvent);
			m_CaptureThread.Join();
			m_CaptureThread = null;

			NativeMethods.waveInReset(m_hWaveIn);
			for (int i = 0; i < BUFFERS; ++i)
			{
				NativeMethods.waveInUnprepareHeader(m_hWaveIn, m_pInHeaders + i, (uint)sizeof(WAVEHDR));
			}
			NativeMethods.waveInClose(m_hWaveIn);
			NativeMethods.CloseHandle(m_hEvent);
			DeleteHeaders(m_pInHeaders);
			m_hWaveIn = IntPtr.Zero;
			m_hEvent = IntPtr.Zero;
			m_pInHeaders = null;
			m_pPlayer = null;
			CloseOutput();
			Logger.LoggerClient.Log.LogInformation("AudioMain", "StopRecord(" + m_RecordMode + ")");
		}

		private void CaptureThread()
		{
			int next = 0;
			while (!m_bClosing)
			{
				NativeMethods.WaitForSingleObject(m_hEvent, NativeMethods.INFINITE);
				// Buffers come back in the order they were added.
				WAVEHDR* header = m_pInHeaders + next;
				while (!m_bClosing && (Volatile.Read(ref header->dwFlags) & NativeMethods.WHDR_DONE) != 0)
				{
					OnCapturedBlock((short*)header->lpData, (int)header->dwBytesRecorded / 2);
					NativeMethods.waveInAddBuffer(m_hWaveIn, header, (uint)sizeof(WAVEHDR));
					next = (next + 1) % BUFFERS;
					header = m_pInHeaders + next;
				}
			}
		}

		private static void Scale(short* samples, int count, double factor)
		{
			for (int i = 0; i < count; ++i)
			{
				samples[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, samples[i] * factor));
			}
		}

		/// <summary>
		/// Energy of the block: its RMS level as a part of full scale.
		/// </summary>
		private static float Energy(short* samples, int count)
		{
			double sum = 0;
			for (int i = 0; i < count; ++i)
			{
				sum += (double)samples[i] * samples[i];
			}
			return (float)(Math.Sqrt(sum / Math.Max(1, count)) / 32768.0);
		}

		private void OnCapturedBlock(short* samples, int count)
		{
			if (m_PhoneSystemMode != PhoneSystemMode.Off)
			{
				Scale(samples, count, Math.Pow(10.0, m_fMicrophoneChannelGain / 20.0));
			}
			float inEnergy = Energy(samples, count);
			float outEnergy = 0;

			if (m_bRouteRecordToPlayback)
			{
				Scale(samples, count, m_fOutputGain);
				outEnergy = Energy(samples, count);
				Play((sbyte*)samples, count * 2);
			}

			m_iVUElapsed += BLOCK_MS;
			if (m_iVUInterval > 0 && m_iVUElapsed >= m_iVUInterval && m_pOwner != null)
			{
				m_iVUElapsed = 0;
				m_pOwner->OnVUMeterLevel(outEnergy, inEnergy);
			}
		}

		/// <summary>
		/// Queues a block on the output device, opening it first; the block is dropped when every
		/// buffer is still playing.
		/// </summary>
		private void Play(sbyte* data, int length)
		{
			lock (m_OutputLock)
			{
				PlayLocked(data, length);
			}
		}

		private void PlayLocked(sbyte* data, int length)
		{
			if (m_hWaveOut == IntPtr.Zero)
			{
				WAVEFORMATEX format = Format();
				uint result = NativeMethods.waveOutOpen(out m_hWaveOut, NativeMethods.WAVE_MAPPER, ref format, IntPtr.Zero, IntPtr.Zero, NativeMethods.CALLBACK_NULL);
				Logger.LoggerClient.Log.LogInformation("AudioMain", "Output " + m_strOutputDevice + " = " + result);
				if (result != 0)
				{
					m_hWaveOut = IntPtr.Zero;
					return;
				}
				m_pOutHeaders = NewHeaders();
				for (int i = 0; i < BUFFERS; ++i)
				{
					NativeMethods.waveOutPrepareHeader(m_hWaveOut, m_pOutHeaders + i, (uint)sizeof(WAVEHDR));
				}
			}
			for (int i = 0; i < BUFFERS; ++i)
			{
				WAVEHDR* header = m_pOutHeaders + i;
				if (header->dwUser == IntPtr.Zero || (Volatile.Read(ref header->dwFlags) & NativeMethods.WHDR_DONE) != 0)
				{
					for (int j = 0; j < length; ++j)
					{
						header->lpData[j] = data[j];
					}
					header->dwBufferLength = (uint)length;
					header->dwUser = (IntPtr)1;
					NativeMethods.waveOutWrite(m_hWaveOut, header, (uint)sizeof(WAVEHDR));
					return;
				}
			}
		}

		private void CloseOutput()
		{
			lock (m_OutputLock)
			{
				if (m_hWaveOut == IntPtr.Zero)
				{
					return;
				}
				NativeMethods.waveOutReset(m_hWaveOut);
				for (int i = 0; i < BUFFERS; ++i)
				{
					NativeMethods.waveOutUnprepareHeader(m_hWaveOut, m_pOutHeaders + i, (uint)sizeof(WAVEHDR));
				}
				NativeMethods.waveOutClose(m_hWaveOut);
				DeleteHeaders(m_pOutHeaders);
				m_hWaveOut = IntPtr.Zero;
				m_pOutHeaders = null;
			}
		}
	}
}
