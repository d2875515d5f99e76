/*
 * Part of a tester class that moves 16-bit mono audio through a native sample queue held in
 * _buffer. ReadWave, called directly or on its own thread through ReadWaveInThread, pushes a WAVE
 * file's data into that queue. FileWriteThread, started by StartFileWrite, pops fixed-size chunks
 * from the same queue into a new WAVE file until StopFileWrite clears its flag. Each start method
 * sets a volatile flag and launches a background thread; the pause and stop methods clear the
 * flag, wait briefly, and null the thread field so a later start can run again. Progress and state
 * changes go out through events fired by the raise_ methods.
 */
using Logger;
using System;
using System.IO;
using System.Threading;

namespace AudioTester
{
    public partial class Tester : IDisposable
    {
        /// <summary>
        /// These flags are written on the calling thread and read by worker threads, such as
        /// _writingToFile in the FileWriteThread loop; volatile makes each loop pass read the
        /// current value.
        /// </summary>
        private volatile bool _playing;
        private volatile bool _recording;
        private volatile bool _usespeex;
        private volatile bool _writingToFile;

        private int _osver;
        /// <summary>
        /// SAMPLERATE is written into the output WAVE header, and together with BUFLEN it sets the
        /// chunk size FileWriteThread pops, through PlayTimeToBytes.
        /// </summary>
        static int SAMPLERATE = 32000;
        static int BUFLEN = 20;

        private string _playbackdevice;
        private string _recorddevice;
        private string _filePath;

        Thread _playbackthr;
        Thread _filewritethr;
        Thread _recordthr;
        Thread _readwavethr;

        /// <summary>
        /// Native objects are held as raw pointers that start null; ReadWave, FileWriteThread and
        /// CycleThroughSpeex check their pointer against null before using it.
        /// </summary>
        unsafe IWaveIn* _wavein = null;
        unsafe IWaveOut* _waveout = null;
        unsafe WaveInHandler* _waveinhandler = null;
        unsafe WaveOutHandler* _waveouthandler = null;
        unsafe WaveSampleQueue* _buffer = null;
        unsafe CSpeexCodec* _speexcodec = null;

        /// <summary>
        /// Called when _buffer has added data!
        /// </summary>
        public event AddDataToBufferEventHandler OnAddDataToBuffer;
        public event RemoveDataFromBufferEventHandler OnRemoveDataFromBuffer;
        public event PlaybackStartEventHandler OnPlaybackStart;
        public event PlaybackStopEventHandler OnPlaybackStop;
        public event RecordingStartEventHandler OnRecordingStart;
        public event RecordingStopEventHandler OnRecordingStop;
        public event RecordingAudioLevelHandler OnRecordingAudioLevel;

        /// <summary>
        /// Passes null and false for the two remaining arguments of the three-argument StartRecord.
        /// </summary>
        public void StartRecord(string device)
        {
            StartRecord(device, null, false);
        }

        void RecThread()
        {
        }

        /// <summary>
        /// Clears _recording, waits at most 50 ms for the record thread, then drops the reference
        /// even if that thread is still running.
        /// </summary>
        public void PauseRecord()
        {
            _recording = false;
            if (_recordthr != null)
            {
                _recordthr.Join(50);
            }
            _recordthr = null;
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Recording paused." });
        }

        public unsafe void ClearBuffer()
        {
            Module1.WaveSampleQueue_clear(_buffer);
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::ClearBuffer" });
        }

        public void StartPlayback(string device)
        {
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::StartPlayback(" + device + ")" });

            // A non-null _playbackthr means playback was started and not yet paused, so a second
            // request is ignored rather than starting a second thread.
            if (_playbackthr != null)
            {
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Cancelling requested playback. Thread exists." });
                return;
            }

            // Set before Start so the new thread reads true from the outset.
            _playing = true;

            _playbackdevice = device;
            _playbackthr = new Thread(PlayThread);
            // A background thread does not keep the process alive at exit.
            _playbackthr.IsBackground = true;
            _playbackthr.Start();
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Playback thread started." });

            // Raised once the thread has been started, not when audio is first heard.
            raise_OnPlaybackStart();
        }

        private unsafe void FileWriteThread()
        {
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::FileWriteThread ->" });
            if (_buffer != null)
            {
                // Passes 1, SAMPLERATE and 16, the mono 16-bit format that ReadWave also requires
                // of its input.
                BinaryWriter wave = Module1.WaveFile_OpenWrite(_filePath, 0, 1, SAMPLERATE, 16);
                int nRead = 0, total;
                total = 0;
                int dataLength = (int)Module1.PlayTimeToBytes((uint)BUFLEN, (uint)SAMPLERATE);
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::FileWriteThread: dataLength = " + dataLength });
                sbyte* buffer = (sbyte*)Module1.operator_new((uint)dataLength);

                while (_writingToFile)
                {
                    nRead = 0;
                    // Pops only when a full chunk is queued; a shorter tail stays in the queue and
                    // is not written when the loop ends.
                    if ((int)Module1.WaveSampleQueue_getDataLength(_buffer) >= dataLength)
                    {
                        nRead = Module1.WaveSampleQueue_pop(_buffer, buffer, dataLength);
                        // Reports the bytes just popped and the bytes still queued.
                        raise_OnRemoveDataFromBuffer(nRead, (int)Module1.WaveSampleQueue_getDataLength(_buffer));

                        if (nRead == dataLength)
                        {
                            // Writes the chunk as 4-byte integers, two 16-bit samples per write,
                            // nRead / 4 writes in all.
                            int* b = (int*)buffer;

                            for (int i = 0; i < nRead / 4; ++i)
                            {
                                wave.Write(b[i]);
                            }
                            // total counts data bytes only and feeds the header sizes written
                            // after the loop.
                            total += nRead;
                        }
                        else
                        {
                            // A short pop is logged and not written, so it does not count toward
                            // total.
                            Logger.LoggerClient.Log.LogWarning("AudioTester", new string[] { "Tester::FileWriteThread: Read bytes count does not match." });
                        }
                    }
                    else
                    {
                        nRead = 0;
                    }
                    // Polls every 10 ms, so the loop writes at most one chunk per pass and sees a
                    // cleared flag within one pass.
                    Thread.Sleep(10);
                }

                Module1.delete((void*)buffer, 1u);

                // These offsets match the 44-byte RIFF header: offset 4 holds the file size minus
                // 8, which is data plus 36, and offset 40 holds the data size. For 64000 data
                // bytes, 64036 goes at offset 4 and 64000 at offset 40.
                wave.Seek(4, SeekOrigin.Begin);
                wave.Write(total + 36);
                wave.Seek(40, SeekOrigin.Begin);
                wave.Write(total);
                wave.Flush();
                wave.Close();
                if (wave != null)
                {
                    wave.Dispose();
                }
                wave = null;
            }
            else
            {
                Logger.LoggerClient.Log.LogError("AudioTester", new string[] { "Tester::FileWriteThread: No buffer!" });
            }
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::FileWriteThread <-" });
        }

        public void StartFileWrite(string filePath)
        {
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester::StartFileWrite(" + filePath + ")" });

            // A running writer makes a second request a no-op, so only one thread writes _filePath
            // at a time.
            if (_filewritethr != null)
            {
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Cancelling requested file write. Thread exists." });
                return;
            }

            _writingToFile = true;

            _filePath = filePath;
            _filewritethr = new Thread(FileWriteThread);
            _filewritethr.IsBackground = true;
            _filewritethr.Start();
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Playback thread started." });
        }

        public unsafe void ReadWave(string file)
        {
            byte[] filedata = null;
            int AudioChunkSize = 0;
            int Channels = 0;
            int SampleRate = 0;
            int BitPerSample = 0;

            BinaryReader br = null;
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Starting to read a WAVE file..." });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Starting to read the WAVE file header..." });
            // The header values come back through the ref arguments, and the returned reader is
            // then used to read the audio data.
            br = Module1.ReadWAVFileHeader(file, ref AudioChunkSize, ref Channels, ref SampleRate, ref BitPerSample);
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Finished reading the WAVE file header." });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file name: " + file });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file length: " + AudioChunkSize });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file channel count: " + Channels });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file sample rate: " + SampleRate });
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file bits per sample: " + BitPerSample });

            // Non-mono or non-16-bit files close the reader and throw before any data reaches the
            // queue.
            if (Channels != 1)
            {
                br?.Close();
                throw new Exception("Wrong WAVE format. Only one channel allowed.");
            }

            if (BitPerSample != 16)
            {
                br?.Close();
                throw new Exception("Wrong WAVE format. Sample precision must be 16 bits.");
            }
            int file_data_read = 0;
            // With no queue, no audio is read; the reader is still closed below.
            if (_buffer != null)
            {
                // 32768 bytes per read: a 100000-byte data chunk takes reads of 32768, 32768,
                // 32768 and 1696 bytes, and a fifth, empty read ends the loop.
                int buffersize = 4096 * 8;
                sbyte* bytebuffer = (sbyte*)Module1.operator_new((uint)buffersize);
                bool stillreading = true;
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Reading file to buffer..." });
                while (stillreading)
                {
                    // ReadBytes returns a shorter array near the end of the stream and an empty
                    // one once it is exhausted, which is the loop's only exit; it stops at end of
                    // stream, not at AudioChunkSize.
                    filedata = br.ReadBytes(buffersize);

                    if (filedata.Length > 0)
                    {
                        for (int i = 0; i < filedata.Length; ++i)
                        {
                            *((sbyte*)(bytebuffer + i)) = (sbyte)filedata[i];
                        }

                        Module1.WaveSampleQueue_push(_buffer, bytebuffer, filedata.Length);
                        file_data_read += filedata.Length;

                        // In the 100000-byte example the first event reports 32768 and 0.32768;
                        // the division is done in double, so a zero AudioChunkSize gives infinity
                        // instead of throwing.
                        raise_OnAddDataToBuffer(file_data_read, (double)file_data_read / AudioChunkSize);
                    }
                    else
                    {
                        stillreading = false;
                    }
                }
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Buffer size: " + (int)Module1.WaveSampleQueue_getDataLength(_buffer) });
                Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "WAVE file data bytes read: " + file_data_read });

                Module1.delete((void*)bytebuffer, 1u);
            }
            br?.Close();
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Finished reading a WAVE file." });
        }

        /// <summary>
        /// The thread is not marked background and its reference is not stored, so it can keep the
        /// process running until the file is read and cannot be joined from here.
        /// </summary>
        public void ReadWaveInThread(string file)
        {
            Thread tester_thread = null;
            tester_thread = new Thread(ReadWaveThread);
            tester_thread.Start(file);
        }

        /// <summary>
        /// Exceptions from ReadWave, including format rejections, are logged and swallowed, since
        /// an unhandled exception on a thread would end the process.
        /// </summary>
        private void ReadWaveThread(object a_FileString)
        {
            try
            {
                ReadWave(a_FileString as string);
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogError("AudioTester", new string[] { "Tester::ReadWaveThread: " + ex.Message });
            }
        }

        /// <summary>
        /// Same pattern as PauseRecord: clear the flag, wait up to 50 ms, drop the reference.
        /// </summary>
        public void PausePlayback()
        {
            _playing = false;
            if (_playbackthr != null)
            {
                _playbackthr.Join(50);
            }
            _playbackthr = null;
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Playback paused." });
        }

        /// <summary>
        /// The 50 ms wait can end before the writer has patched the header; the thread then
        /// finishes on its own once it next checks the flag.
        /// </summary>
        public void StopFileWrite()
        {
            _writingToFile = false;
            if (_filewritethr != null)
            {
                _filewritethr.Join(50);
            }
            _filewritethr = null;
            Logger.LoggerClient.Log.LogInformation("AudioTester", new string[] { "Tester: Playback stopped." });
        }

        /// <summary>
        /// Only stores the choice; no codec is created here.
        /// </summary>
        public void SetUseSpeex(bool use)
        {
            _usespeex = use;
        }

        /// <summary>
        /// Encodes the input into pOutData and then decodes it back into pInData, so the input
        /// buffer ends up holding the codec's round trip of the audio; nothing happens when no
        /// codec exists.
        /// </summary>
        private unsafe void CycleThroughSpeex(sbyte* pInData, uint cbInSize, sbyte* pOutData, uint cbOutSize, uint* cbOutConsumed, int* bIsSilence)
        {
            if (_speexcodec != null)
            {
                Module1.CSpeexCodec_encode(_speexcodec, pInData, cbInSize, pOutData, cbOutSize, cbOutConsumed, bIsSilence);
                Module1.CSpeexCodec_decode(_speexcodec, pOutData, cbOutSize, pInData, cbInSize, cbOutConsumed, bIsSilence);
            }
        }

        /// <summary>
        /// Destroy runs only when disposing is true, which is the path taken from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each raise_ method uses ?.Invoke, so with no subscribers it does nothing; handlers run
        /// on the raising thread, such as the read or file-write thread.
        /// </summary>
        public void raise_OnAddDataToBuffer(int bytesRead, double portionRead)
        {
            OnAddDataToBuffer?.Invoke(bytesRead, portionRead);
        }

        public void raise_OnRemoveDataFromBuffer(int bytesTaken, int bytesRemaining)
        {
            OnRemoveDataFromBuffer?.Invoke(bytesTaken, bytesRemaining);
        }

        public void raise_OnPlaybackStart()
        {
            OnPlaybackStart?.Invoke();
        }

        public void raise_OnPlaybackStop()
        {
            OnPlaybackStop?.Invoke();
        }

        public void raise_OnRecordingStart()
        {
            OnRecordingStart?.Invoke();
        }

        public void raise_OnRecordingStop()
        {
            OnRecordingStop?.Invoke();
        }

        public void raise_OnRecordingAudioLevel(float decibels)
        {
            OnRecordingAudioLevel?.Invoke(decibels);
        }
    }
}
