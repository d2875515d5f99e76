using System;
using System.Threading;

namespace AudioTester
{
    public partial class Tester
    {
        public unsafe Tester()
        {
            _buffer = Module1.WaveSampleQueue_new();
        }

        /// <summary>
        /// Records mono 16-bit audio at SAMPLERATE from the device into the buffer, in blocks of
        /// BUFLEN ms. With a file, the recording is also written to it (see StartFileWrite); with
        /// speex, every block makes a round trip through the Speex codec first. After PauseRecord the
        /// device stays open and a new start goes on recording into the same buffer.
        /// </summary>
        public unsafe void StartRecord(string device, string file, bool speex)
        {
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::StartRecord(" + device + ", " + file + ", " + speex + ")" });
            _usespeex = speex;
            if (speex && _speexcodec == null)
            {
                _speexcodec = Module1.CSpeexCodec_new(SAMPLERATE);
            }

            if (_wavein == null)
            {
                _recorddevice = device;
                _waveinhandler = WaveInHandler.Create(RecordBlock);
                _wavein = IWaveIn.Open(device, SAMPLERATE, (int)Module1.PlayTimeToBytes((uint)BUFLEN, (uint)SAMPLERATE), _waveinhandler);
                if (_wavein == null)
                {
                    Logger.LoggerClient.Log.LogError("AudioTester", new string[] { "Tester: The recording device cannot be opened: " + device });
                    WaveInHandler.Destroy(_waveinhandler);
                    _waveinhandler = null;
                    return;
                }
                IWaveIn.Start(_wavein);
            }

            _recording = true;
            raise_OnRecordingStart();

            if (file != null)
            {
                StartFileWrite(file);
            }
        }

        /// <summary>
        /// Runs on the device's thread for each recorded block; blocks that arrive while recording
        /// is paused are dropped.
        /// </summary>
        private unsafe void RecordBlock(sbyte* data, int length)
        {
            if (!_recording)
            {
                return;
            }

            if (_usespeex)
            {
                sbyte* encoded = stackalloc sbyte[length];
                uint consumed;
                int silence;
                CycleThroughSpeex(data, (uint)length, encoded, (uint)length, &consumed, &silence);
            }

            // Level of the block in decibels below full scale.
            short* samples = (short*)data;
            double sum = 0;
            for (int i = 0; i < length / 2; ++i)
            {
                sum += (double)samples[i] * samples[i];
            }
            double rms = Math.Sqrt(sum / Math.Max(1, length / 2));
            raise_OnRecordingAudioLevel((float)(20.0 * Math.Log10(Math.Max(rms, 1.0) / 32768.0)));

            Module1.WaveSampleQueue_push(_buffer, data, length);
        }

        public unsafe void StopRecord()
        {
            _recording = false;
            if (_wavein != null)
            {
                IWaveIn.Close(_wavein);
                _wavein = null;
                WaveInHandler.Destroy(_waveinhandler);
                _waveinhandler = null;
                raise_OnRecordingStop();
            }
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Recording stopped." });
        }

        /// <summary>
        /// Plays the buffer on the playback device until playback is paused or stopped, or until
        /// the buffer has run dry while nothing is being recorded and the device has played it all.
        /// </summary>
        unsafe void PlayThread()
        {
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::PlayThread ->" });
            _waveouthandler = WaveOutHandler.Create(PlayBlock);
            _waveout = IWaveOut.Open(_playbackdevice, SAMPLERATE, (int)Module1.PlayTimeToBytes((uint)BUFLEN, (uint)SAMPLERATE), _waveouthandler);
            if (_waveout != null)
            {
                IWaveOut.Start(_waveout);
                while (_playing && !_waveout->Finished)
                {
                    Thread.Sleep(10);
                }
                IWaveOut.Close(_waveout);
                _waveout = null;
            }
            else
            {
                Logger.LoggerClient.Log.LogError("AudioTester", new string[] { "Tester: The playback device cannot be opened: " + _playbackdevice });
            }
            WaveOutHandler.Destroy(_waveouthandler);
            _waveouthandler = null;
            _playing = false;
            raise_OnPlaybackStop();
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::PlayThread <-" });
        }

        /// <summary>
        /// Runs on the device's thread for each block it needs. While recording goes on and the
        /// buffer is short, silence keeps the device playing until the recorder catches up.
        /// </summary>
        private unsafe int PlayBlock(sbyte* data, int length)
        {
            if (!_playing)
            {
                return 0;
            }
            int count = Module1.WaveSampleQueue_pop(_buffer, data, length);
            if (count > 0)
            {
                raise_OnRemoveDataFromBuffer(count, (int)Module1.WaveSampleQueue_getDataLength(_buffer));
                return count;
            }
            if (_recording)
            {
                for (int i = 0; i < length; ++i)
                {
                    data[i] = 0;
                }
                return length;
            }
            return 0;
        }

        public void StopPlayback()
        {
            _playing = false;
            if (_playbackthr != null)
            {
                _playbackthr.Join();
            }
            _playbackthr = null;
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Playback stopped." });
        }

        unsafe void Destroy()
        {
            StopPlayback();
            StopRecord();
            _writingToFile = false;
            if (_filewritethr != null)
            {
                _filewritethr.Join();
                _filewritethr = null;
            }
            if (_speexcodec != null)
            {
                Module1.CSpeexCodec_delete(_speexcodec);
                _speexcodec = null;
            }
            if (_buffer != null)
            {
                Module1.WaveSampleQueue_delete(_buffer);
                _buffer = null;
            }
        }
    }
}
