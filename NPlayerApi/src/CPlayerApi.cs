using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NCommon;
using NDxShHelper;
using NTimeline;
using NXmlParser;

namespace NPlayerApi
{
    public delegate TError eventcalldelegate(TEventCall aEventCall);
    public delegate void TEventCallbackDelegate(TEventCallback aEventCallback);
    public delegate void TAnnotationCallbackDelegate(TAnnotationCallType aAnnotationCallType, ref TAnnotation aAnnotation);
    public delegate void TTimelineInfoDelegate(TimelineInfo aInfo);

    /// <summary>
    /// The player engine: opens a lesson (a WAV file, or a transcript that holds its audio and
    /// annotations), plays it through waveOut between its start and end limits, records the
    /// program track or the student's speech through waveIn, keeps the timeline's bookmarks and
    /// annotations, starts and stops the timed ones as it plays, and saves the recording.
    /// Requests come with EventCall; their arguments are properties in a property container
    /// (GetPropertyContainer), container 0 holding the player's own settings and state. Requests
    /// run on the caller's thread and return their result. What the engine reports (TEventCallback,
    /// annotation changes, timeline info) is raised through the events on the engine's own thread,
    /// which owns the hidden StreamPlay window and the DummyForm that queues the reports, in the
    /// order they happen.
    /// </summary>
    public class CPlayerApi : IPlayerApi, IPropertyContainer<TProperty>, IPlayerApiTimeline, IPlayerApiXml, IDisposable
    {
        private enum TPlayState { Stopped, Playing, Paused }

        // The format of what is recorded while no program audio is open.
        private const short RecordChannels = 1;
        private const int RecordSampleRate = 22050;
        private const int GraphBucketMs = 100;
        private const int XmlTimeoutMs = 60000;

        public event TEventCallbackDelegate EventCallback;
        public event TAnnotationCallbackDelegate AnnotationCallback;
        public event TTimelineInfoDelegate TimelineInfoCallback;

        private readonly object iLock = new object();
        private readonly PropertyContainer<TProperty> iProperties = new PropertyContainer<TProperty>();
        private readonly ConcurrentQueue<Action> iCallbacks = new ConcurrentQueue<Action>();
        private readonly AutoResetEvent iXmlDone = new AutoResetEvent(false);
        private TError iXmlError;
        private CTimeline iTimeline;
        private DummyForm iDummyForm;
        private StreamPlay iStreamPlay;
        private Thread iEngineThread;
        private string iApplicationType;

        private string iMediaPath;
        private CWaveData iProgram;
        private volatile CWaveOut iOutput;
        private volatile CWaveOut iPostedFor;
        private TPlayState iState;
        private long iPosition;
        private long iStart;
        private long iEnd;
        private long iPauseLimit = -1;
        private int iLastTick;
        private readonly List<KeyValuePair<long, byte[]>> iStudentTrack = new List<KeyValuePair<long, byte[]>>();
        private CWaveIn iSpeakInput;
        private long iSpeakStart;
        private bool iResumeAfterSpeak;
        private CWaveIn iRecordInput;
        private long iRecordStart;
        private readonly List<short> iStartedAnnotations = new List<short>();

        public CPlayerApi()
        {
            iTimeline = new CTimeline(this);
            PropertyInit();

            // Built on a thread that runs windows (Student's), the engine's windows join its loop:
            // under Mono a second loop in one process also takes the other thread's window
            // events, and both threads then change a window's repaint list at once.
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                CreateWindows();
                return;
            }
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception failure = null;
            iEngineThread = new Thread(() =>
            {
                try
                {
                    CreateWindows();
                }
                catch (Exception e)
                {
                    failure = e;
                    return;
                }
                finally
                {
                    ready.Set();
                }
                Application.Run();
                iDummyForm.Dispose();
                iStreamPlay.Dispose();
            });
            iEngineThread.Name = "NPlayerApi";
            iEngineThread.IsBackground = true;
            iEngineThread.SetApartmentState(ApartmentState.STA);
            iEngineThread.Start();
            ready.WaitOne();
            if (failure != null)
                throw new InvalidOperationException("The player's thread could not start", failure);
        }

        private void CreateWindows()
        {
            iDummyForm = new DummyForm();
            iDummyForm.iOpenDelegate = new eventcalldelegate(QueuedCall);
            iStreamPlay = new StreamPlay();
            // The window is created, never shown: Dispose works through it.
            IntPtr handle = iStreamPlay.Handle;
        }

        #region Requests

        public TError EventCall(TEventCall aEventCall)
        {
            return EventCall(aEventCall, 0);
        }

        public TError EventCall(TEventCall aEventCall, uint aPropertyContainer)
        {
            uint c = aPropertyContainer;
            lock (iLock)
            {
                switch (aEventCall)
                {
                    case TEventCall.EEventCallSetFile:
                        return Open(ReadString(TProperty.EPropertyClipUrl, c));
                    case TEventCall.EEventCallNewFile:
                        Close();
                        RaiseCallback(TEventCallback.EEventCallbackClosed);
                        RaiseCallback(TEventCallback.EEventCallbackFeatureProperty);
                        return TError.ENoError;
                    case TEventCall.EEventCallPlay:
                        return Play();
                    case TEventCall.EEventCallResumePlay:
                        return iState == TPlayState.Paused ? Play() : TError.ENoError;
                    case TEventCall.EEventCallPause:
                        return Pause();
                    case TEventCall.EEventCallStop:
                        return Stop();
                    case TEventCall.EEventCallSeek:
                        return Seek(ReadInt(TProperty.EPropertyPosition, c));
                    case TEventCall.EEventCallSeekToMediaTimeMS:
                        return Seek(ReadInt(TProperty.EPropertyMediaTime, c));
                    case TEventCall.EEventCallGetPosition:
                        iProperties.SetProperty(TProperty.EPropertyPosition, PositionNow(), c);
                        return TError.ENoError;
                    case TEventCall.EEventCallSetStartPosition:
                        return SetLimits(ReadInt(TProperty.EPropertyStartPosition, c), iEnd);
                    case TEventCall.EEventCallSetEndPosition:
                        return SetLimits(iStart, ReadInt(TProperty.EPropertyEndPosition, c));
                    case TEventCall.EEventCallSetSpeakBalance:
                        iProperties.SetProperty(TProperty.EPropertySpeakBalance, ReadInt(TProperty.EPropertySpeakBalance, c), 0);
                        return TError.ENoError;
                    case TEventCall.EEventCallStartSpeak:
                        return StartSpeak(true);
                    case TEventCall.EEventCallStartBothThreadRecording:
                        return StartSpeak(false);
                    case TEventCall.EEventCallStopSpeak:
                    case TEventCall.EEventCallStopBothThreadRecording:
                        return StopSpeak();
                    case TEventCall.EEventCallStartRecord:
                        // The same request starts and stops the recording of the program track.
                        return iRecordInput == null ? StartRecord() : StopRecord();
                    case TEventCall.EEventCallSaveFile:
                        return Save(c);
                    case TEventCall.EEventCallNotifyPlayerAnnotation:
                    case TEventCall.EEventCallDeletePlayerAnnotation:
                        return iTimeline.EventCall(aEventCall, c);
                    case TEventCall.EEventCallReinitPlayerDevice:
                        return iOutput != null ? StartOutput(PositionNow(), iState == TPlayState.Paused) : TError.ENoError;
                    case TEventCall.EEventCallCancelOpenFile:
                    case TEventCall.EEventCallCancelSaveFile:
                        // Opening and saving are done before their request returns.
                        return TError.ENoError;
                    case TEventCall.EEventCallCDPlay:
                    case TEventCall.EEventCallCDStop:
                    case TEventCall.EEventCallCDPause:
                    case TEventCall.EEventCallCDSeek:
                    case TEventCall.EEventCallCDNextTrack:
                    case TEventCall.EEventCallCDPreviousTrack:
                    case TEventCall.EEventCallCDGetTrackDuration:
                    case TEventCall.EEventCallCDUpdate:
                    case TEventCall.EEventCallCDUpdateCurrent:
                    case TEventCall.EEventCallCDGetDrive:
                    case TEventCall.EEventCallDvdPlay:
                    case TEventCall.EEventCallDvdStop:
                    case TEventCall.EEventCallDvdPause:
                    case TEventCall.EEventCallDvdSeek:
                    case TEventCall.EEventCallDvdNextTrack:
                    case TEventCall.EEventCallDvdPreviousTrack:
                    case TEventCall.EEventCallDvdShow:
                    case TEventCall.EEventCallDvdClose:
                    case TEventCall.EEventCallDvdMenu:
                    case TEventCall.EEventCallConnectToChannel:
                    case TEventCall.EEventCallRecap:
                        // Disc, stream and recap modules are not part of this engine.
                        return TError.EErrorModuleNotLoaded;
                }
                return TError.EErrorCodeIllegalOperation;
            }
        }

        /// <summary>
        /// What the engine queued for itself on its DummyForm: the next report to raise, or a
        /// pause or stop that its output thread asked for. A request for an output that has since
        /// been replaced is dropped; one that finds the engine busy waits for the next tick.
        /// </summary>
        private TError QueuedCall(TEventCall aEventCall)
        {
            try
            {
                if (aEventCall == TEventCall.eeventcallback)
                {
                    Action callback;
                    if (iCallbacks.TryDequeue(out callback))
                        callback();
                    return TError.ENoError;
                }
                if (!Monitor.TryEnter(iLock))
                    return TError.edelayed;
                try
                {
                    if (iOutput == null || iOutput != iPostedFor)
                        return TError.ENoError;
                    if (aEventCall == TEventCall.EEventCallPause)
                        return Pause();
                    // The end of the stretch: from its start again in repeat mode, else stop.
                    if (ReadInt(TProperty.EPropertyRepeatPlayMode, 0) != 0)
                        return StartOutput(iStart, false);
                    return Stop();
                }
                finally
                {
                    Monitor.Exit(iLock);
                }
            }
            catch (Exception e)
            {
                Logger.LoggerClient.Log.LogError(this, "QueuedCall " + aEventCall, e.ToString());
                return TError.ENoError;
            }
        }

        #endregion

        #region Playback

        private TError Open(string aFile)
        {
            Close();
            if (string.IsNullOrEmpty(aFile) || !File.Exists(aFile))
                return Error(TError.ErrFileMissing, "File not found", aFile);

            CWaveData program = null;
            try
            {
                if (IsTranscript(aFile))
                {
                    TError error = LoadTranscript(aFile, out program);
                    if (error != TError.ENoError)
                        return Error(error, ReadString(TProperty.Property_Message, 0), aFile);
                }
                else
                {
                    program = CWaveData.Read(aFile);
                }
            }
            catch (InvalidDataException e)
            {
                return Error(TError.EFileType, e.Message, aFile);
            }
            catch (IOException e)
            {
                return Error(TError.ErrFileNoDataStream, e.Message, aFile);
            }

            iProgram = program;
            iMediaPath = aFile;
            iEnd = Duration;
            iProperties.SetProperty(TProperty.EPropertyStartPositionReal, iStart, 0);
            iProperties.SetProperty(TProperty.EPropertyEndPositionReal, iEnd, 0);
            RaiseCallback(TEventCallback.EEventCallbackOpened);
            RaiseCallback(TEventCallback.EEventCallbackLengthChanged);
            RaiseCallback(TEventCallback.EEventCallbackFeatureProperty);
            return TError.ENoError;
        }

        private static bool IsTranscript(string aFile)
        {
            using (StreamReader reader = new StreamReader(aFile, true))
            {
                int c;
                while ((c = reader.Read()) >= 0 && char.IsWhiteSpace((char)c))
                {
                }
                return c == '<';
            }
        }

        /// <summary>
        /// The XML parser hands the transcript's annotations to the timeline; the first media
        /// annotation's audio becomes the program track.
        /// </summary>
        private TError LoadTranscript(string aFile, out CWaveData aProgram)
        {
            aProgram = null;
            iProperties.SetProperty(TProperty.Property_Filename, aFile, 0);
            iXmlError = TError.ENoError;
            iXmlDone.Reset();
            CXmlParser parser = new CXmlParser(this);
            parser.SetEventCall(TEventCall.kLoadXml);
            parser.EventCall();
            if (!iXmlDone.WaitOne(XmlTimeoutMs))
            {
                iProperties.SetProperty(TProperty.Property_Message, "The transcript was not read in time", 0);
                return TError.ErrFileNoDataStream;
            }
            if (iXmlError != TError.ENoError)
                return iXmlError;

            foreach (IAnnotation annotation in iTimeline.GetAnnotations())
            {
                TAnnotation media = (TAnnotation)annotation;
                if (media.iType == TAnnotationType.kMedia || media.iType == TAnnotationType.AnnotaType_Ambient
                    || media.iType == TAnnotationType.EProgramAudioTrack)
                {
                    aProgram = CWaveData.Read(media.iFilename);
                    break;
                }
            }
            return TError.ENoError;
        }

        /// <summary>
        /// Stops playing and recording (the recording is dropped) and forgets the content.
        /// </summary>
        private void Close()
        {
            CloseOutput();
            if (iSpeakInput != null)
                iSpeakInput.Stop();
            if (iRecordInput != null)
                iRecordInput.Stop();
            iSpeakInput = iRecordInput = null;
            iResumeAfterSpeak = false;
            iProgram = null;
            iMediaPath = null;
            iStudentTrack.Clear();
            lock (iStartedAnnotations)
                iStartedAnnotations.Clear();
            iTimeline = new CTimeline(this);
            iState = TPlayState.Stopped;
            iPosition = iStart = iEnd = 0;
            iPauseLimit = -1;
            iProperties.SetProperty(TProperty.EPropertyStartPositionReal, 0L, 0);
            iProperties.SetProperty(TProperty.EPropertyEndPositionReal, 0L, 0);
        }

        private TError Play()
        {
            if (iProgram == null)
                return TError.EErrorCodeIllegalOperation;
            if (iState == TPlayState.Playing)
                return TError.ENoError;
            if (iState == TPlayState.Paused && iOutput != null)
            {
                iOutput.Resume();
            }
            else
            {
                TError error = StartOutput(iPosition, false);
                if (error != TError.ENoError)
                    return error;
            }
            iState = TPlayState.Playing;
            RaiseCallback(TEventCallback.EEventCallbackPlaying);
            RaiseCallback(TEventCallback.EEventCallbackStatePlay);
            return TError.ENoError;
        }

        private TError Pause()
        {
            if (iState != TPlayState.Playing)
                return TError.ENoError;
            iOutput.Pause();
            iPosition = PositionNow();
            iState = TPlayState.Paused;
            RaiseCallback(TEventCallback.EEventCallbackPaused);
            return TError.ENoError;
        }

        private TError Stop()
        {
            CloseOutput();
            FollowAnnotations(-1);
            iState = TPlayState.Stopped;
            iPosition = iStart;
            RaiseCallback(TEventCallback.EEventCallbackStopped);
            RaiseCallback(TEventCallback.EEventCallbackPositionChanged);
            return TError.ENoError;
        }

        private TError Seek(long aPosition)
        {
            if (iProgram == null)
                return TError.EErrorCodeIllegalOperation;
            aPosition = Math.Max(0, Math.Min(aPosition, Duration));
            if (iOutput != null)
            {
                TError error = StartOutput(aPosition, iState == TPlayState.Paused);
                if (error != TError.ENoError)
                    return error;
            }
            iPosition = aPosition;
            RaiseCallback(TEventCallback.EEventCallbackPositionChanged);
            return TError.ENoError;
        }

        /// <summary>
        /// The A-B limits that playback keeps within; an end of 0 or past the content is its end.
        /// </summary>
        private TError SetLimits(long aStart, long aEnd)
        {
            if (iProgram == null)
                return TError.EErrorCodeIllegalOperation;
            long duration = Duration;
            if (aEnd <= 0 || aEnd > duration)
                aEnd = duration;
            aStart = Math.Max(0, Math.Min(aStart, aEnd));
            bool startChanged = aStart != iStart;
            bool endChanged = aEnd != iEnd;
            iStart = aStart;
            iEnd = aEnd;
            iProperties.SetProperty(TProperty.EPropertyStartPositionReal, iStart, 0);
            iProperties.SetProperty(TProperty.EPropertyEndPositionReal, iEnd, 0);
            if (iOutput != null)
            {
                TError error = StartOutput(PositionNow(), iState == TPlayState.Paused);
                if (error != TError.ENoError)
                    return error;
            }
            if (startChanged)
                RaiseCallback(TEventCallback.EEventCallbackStartChanged);
            if (endChanged)
                RaiseCallback(TEventCallback.EEventCallbackEndChanged);
            return TError.ENoError;
        }

        /// <summary>
        /// (Re)starts the output at a position, moved into the limits when it is outside them.
        /// </summary>
        private TError StartOutput(long aPosition, bool aPaused)
        {
            CloseOutput();
            if (aPosition < iStart || aPosition >= iEnd)
                aPosition = iStart;
            CWaveOut output = null;
            output = new CWaveOut(iProgram, iProgram.MsToBytes(aPosition), iProgram.MsToBytes(iEnd),
                () => OnOutputTick(output), () => OnOutputEnd(output));
            iOutput = output;
            int result = output.Start(aPaused);
            if (result != 0)
            {
                iOutput = null;
                iState = TPlayState.Stopped;
                return Error(TError.EErrorCodeIllegalOperation, "waveOutOpen failed: " + result, iMediaPath);
            }
            iPosition = aPosition;
            return TError.ENoError;
        }

        private void CloseOutput()
        {
            CWaveOut output = iOutput;
            if (output == null)
                return;
            iPosition = PositionNow();
            iOutput = null;
            output.Close();
        }

        /// <summary>
        /// On the output's thread: position reports at the update tick, and the pause at a pause
        /// bookmark, queued for the engine's thread.
        /// </summary>
        private void OnOutputTick(CWaveOut aOutput)
        {
            if (aOutput != iOutput)
                return;
            long position = iProgram.BytesToMs(aOutput.Position);
            FollowAnnotations(position);
            long limit = iPauseLimit;
            if (limit >= 0 && position >= limit)
            {
                iPauseLimit = -1;
                iPostedFor = aOutput;
                ThreadPool.QueueUserWorkItem(o => iDummyForm.CallsOnTop(TEventCall.EEventCallPause));
            }
            long tick = Math.Max(10, ReadInt(TProperty.EPropertyPositionUpdateTick, 0));
            if (Environment.TickCount - iLastTick >= tick)
            {
                iLastTick = Environment.TickCount;
                RaiseCallback(TEventCallback.EEventCallbackPositionChanged);
            }
        }

        /// <summary>
        /// Starts the annotations shown at their time (images, texts, detached signals) that the
        /// position has come into, and stops those it has left; -1 stops them all.
        /// </summary>
        private void FollowAnnotations(long aPosition)
        {
            foreach (IAnnotation a in iTimeline.GetAnnotations())
            {
                TAnnotation annotation = (TAnnotation)a;
                if (annotation.iType != TAnnotationType.EImage && annotation.iType != TAnnotationType.EText
                    && annotation.iType != TAnnotationType.EAnnotationTypeDetachableSignal)
                    continue;
                bool inside = aPosition >= annotation.iStartPos && aPosition < annotation.iStartPos + annotation.iPeriod;
                lock (iStartedAnnotations)
                {
                    if (inside == iStartedAnnotations.Contains(annotation.iId))
                        continue;
                    if (inside)
                        iStartedAnnotations.Add(annotation.iId);
                    else
                        iStartedAnnotations.Remove(annotation.iId);
                }
                AsyncAnnotationCall(inside ? TAnnotationCallType.AnnotationStart : TAnnotationCallType.AnnotationStop, annotation, 0);
            }
        }

        private void OnOutputEnd(CWaveOut aOutput)
        {
            iPostedFor = aOutput;
            ThreadPool.QueueUserWorkItem(o => iDummyForm.Calls(TEventCall.EEventCallStop));
        }

        private long PositionNow()
        {
            CWaveOut output = iOutput;
            if (output != null && iProgram != null)
                return iProgram.BytesToMs(output.Position);
            return iPosition;
        }

        /// <summary>
        /// What the player can do now (EPlayerPropertyFeature, reported with
        /// EEventCallbackFeatureProperty), in the bits the host reads: speak 2, play 4, record 8,
        /// open 64, save 128, new 256, exit 512. Play needs a program, save something recorded or
        /// opened.
        /// </summary>
        private long Features
        {
            get
            {
                long features = 2 | 8 | 64 | 256 | 512;
                if (iProgram != null)
                    features |= 4;
                if (iProgram != null || iStudentTrack.Count > 0)
                    features |= 128;
                return features;
            }
        }

        /// <summary>The program track's length, or while there is none, the student track's.</summary>
        private long Duration
        {
            get
            {
                if (iProgram != null)
                    return iProgram.DurationMs;
                long end = 0;
                foreach (KeyValuePair<long, byte[]> segment in iStudentTrack)
                    end = Math.Max(end, segment.Key + segment.Value.Length * 1000L / (RecordSampleRate * RecordChannels * 2));
                return end;
            }
        }

        #endregion

        #region Recording

        private short Channels
        {
            get { return iProgram != null ? iProgram.iChannels : RecordChannels; }
        }

        private int SampleRate
        {
            get { return iProgram != null ? iProgram.iSampleRate : RecordSampleRate; }
        }

        /// <summary>
        /// Records the student track from the current position. A speak pauses a playing program
        /// and, with EPropertySpeakAutoContinue, plays on when it stops.
        /// </summary>
        private TError StartSpeak(bool aPauseProgram)
        {
            if (iSpeakInput != null)
                return TError.ENoError;
            CWaveIn input = new CWaveIn(Channels, SampleRate);
            int result = input.Start();
            if (result != 0)
                return Error(TError.EErrorCodeIllegalOperation, "waveInOpen failed: " + result, null);
            if (aPauseProgram && iState == TPlayState.Playing)
            {
                iResumeAfterSpeak = ReadInt(TProperty.EPropertySpeakAutoContinue, 0) != 0;
                Pause();
            }
            iSpeakInput = input;
            iSpeakStart = PositionNow();
            RaiseCallback(TEventCallback.EEventCallbackCommentaryRecording);
            return TError.ENoError;
        }

        private TError StopSpeak()
        {
            if (iSpeakInput == null)
                return TError.ENoError;
            byte[] recorded = iSpeakInput.Stop();
            iSpeakInput = null;
            iStudentTrack.Add(new KeyValuePair<long, byte[]>(iSpeakStart, recorded));
            RaiseCallback(TEventCallback.EEventCallbackCommentaryRecordingStopped);
            RaiseCallback(TEventCallback.EEventCallbackFeatureProperty);
            if (iProgram == null)
                RaiseCallback(TEventCallback.EEventCallbackLengthChanged);
            if (iResumeAfterSpeak)
            {
                iResumeAfterSpeak = false;
                return Play();
            }
            return TError.ENoError;
        }

        /// <summary>
        /// Records the program track from the current position, over what it held there; with no
        /// program open the recording becomes the program.
        /// </summary>
        private TError StartRecord()
        {
            CWaveIn input = new CWaveIn(Channels, SampleRate);
            int result = input.Start();
            if (result != 0)
                return Error(TError.EErrorCodeIllegalOperation, "waveInOpen failed: " + result, null);
            if (iOutput != null)
            {
                CloseOutput();
                iState = TPlayState.Stopped;
                RaiseCallback(TEventCallback.EEventCallbackStopped);
            }
            iRecordInput = input;
            iRecordStart = iPosition;
            RaiseCallback(TEventCallback.EEventCallbackRecording);
            return TError.ENoError;
        }

        private TError StopRecord()
        {
            byte[] recorded = iRecordInput.Stop();
            iRecordInput = null;
            if (iProgram == null)
            {
                iProgram = new CWaveData(RecordChannels, RecordSampleRate, recorded);
                iRecordStart = 0;
            }
            else
            {
                int at = iProgram.MsToBytes(iRecordStart);
                byte[] data = new byte[Math.Max(iProgram.iData.Length, at + recorded.Length)];
                Buffer.BlockCopy(iProgram.iData, 0, data, 0, iProgram.iData.Length);
                Buffer.BlockCopy(recorded, 0, data, at, recorded.Length);
                iProgram = new CWaveData(iProgram.iChannels, iProgram.iSampleRate, data);
            }
            iPosition = iRecordStart + iProgram.BytesToMs(recorded.Length);
            iEnd = Duration;
            iProperties.SetProperty(TProperty.EPropertyEndPositionReal, iEnd, 0);
            RaiseCallback(TEventCallback.EEventCallbackRecordingStopped);
            RaiseCallback(TEventCallback.EEventCallbackLengthChanged);
            RaiseCallback(TEventCallback.EEventCallbackFeatureProperty);
            return TError.ENoError;
        }

        /// <summary>
        /// The student track's samples over a number of frames, in the program's format.
        /// </summary>
        private short[] StudentSamples(int aFrames)
        {
            short[] samples = new short[aFrames * Channels];
            int bytesPerSecond = SampleRate * Channels * 2;
            foreach (KeyValuePair<long, byte[]> segment in iStudentTrack)
            {
                long at = segment.Key * bytesPerSecond / 1000 / 2;
                at -= at % Channels;
                for (int i = 0; i < segment.Value.Length / 2 && at + i < samples.Length; i++)
                    samples[at + i] = Clip(samples[at + i] + BitConverter.ToInt16(segment.Value, i * 2));
            }
            return samples;
        }

        private static short Clip(int aSample)
        {
            return (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, aSample));
        }

        /// <summary>
        /// Program and student track over their whole length: mixed, or program left and student
        /// right. Null when there is nothing.
        /// </summary>
        private CWaveData Mix(bool aSeparateStereo)
        {
            int channels = Channels;
            int frames = (int)(Duration * SampleRate / 1000);
            if (iProgram != null)
                frames = Math.Max(frames, iProgram.iData.Length / (channels * 2));
            foreach (KeyValuePair<long, byte[]> segment in iStudentTrack)
                frames = Math.Max(frames, (int)(segment.Key * SampleRate / 1000) + segment.Value.Length / (channels * 2));
            if (frames == 0)
                return null;

            short[] student = StudentSamples(frames);
            int outChannels = aSeparateStereo ? 2 : channels;
            byte[] data = new byte[frames * outChannels * 2];
            for (int f = 0; f < frames; f++)
            {
                int left = 0, right = 0;
                for (int ch = 0; ch < channels; ch++)
                {
                    int i = f * channels + ch;
                    int program = iProgram != null && i * 2 + 1 < iProgram.iData.Length ? BitConverter.ToInt16(iProgram.iData, i * 2) : 0;
                    if (aSeparateStereo)
                    {
                        left += program;
                        right += student[i];
                    }
                    else
                    {
                        short mixed = Clip(program + student[i]);
                        data[i * 2] = (byte)mixed;
                        data[i * 2 + 1] = (byte)(mixed >> 8);
                    }
                }
                if (aSeparateStereo)
                {
                    short l = Clip(left / channels), r = Clip(right / channels);
                    data[f * 4] = (byte)l;
                    data[f * 4 + 1] = (byte)(l >> 8);
                    data[f * 4 + 2] = (byte)r;
                    data[f * 4 + 3] = (byte)(r >> 8);
                }
            }
            return new CWaveData((short)outChannels, SampleRate, data);
        }

        /// <summary>
        /// Saves program and student track to the container's EPropertyClipUrl: WAV, or encoded
        /// for an EPropertySaveType of SAVE_MP3 or a .mp3, .wma, .aac or .m4a file.
        /// </summary>
        private TError Save(uint aPropertyContainer)
        {
            string file = ReadString(TProperty.EPropertyClipUrl, aPropertyContainer);
            bool separate = ReadInt(TProperty.EPropertySaveSeparateStereo, aPropertyContainer) != 0;
            CWaveData mix = Mix(separate);
            if (mix == null)
                return Error(TError.EErrorCodeIllegalOperation, "Nothing recorded or opened to save", file);

            string extension = (Path.GetExtension(file) ?? "").ToLowerInvariant();
            bool mp3 = ReadInt(TProperty.EPropertySaveType, aPropertyContainer) == (long)TSaveType.SAVE_MP3 || extension == ".mp3";
            bool encoded = mp3 || extension == ".wma" || extension == ".aac" || extension == ".m4a";
            try
            {
                if (!encoded)
                {
                    mix.Write(file);
                }
                else
                {
                    string wave = Path.GetTempFileName();
                    mix.Write(wave);
                    TError error;
                    using (CDxShHelper helper = new CDxShHelper(this))
                        error = mp3 ? helper.GenerateMp3(wave, file) : helper.wmaconv(wave, file);
                    File.Delete(wave);
                    if (error != TError.ENoError)
                    {
                        // The encoder has reported the error already.
                        SetError(error, "The file could not be encoded", file);
                        return error;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return Error(TError.ErrFileNoDataStream, e.Message, file);
            }
            RaiseCallback(TEventCallback.EEventCallbackSaved);
            return TError.ENoError;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The player's settings at their defaults, and which of its modules it has: WAV reading
        /// and the level graph, no MP3 decoder or DSP filter.
        /// </summary>
        public void PropertyInit()
        {
            iProperties.SetProperty(TProperty.EPropertyPrelisten, 1L, 0);
            iProperties.SetProperty(TProperty.EPropertyPositionUpdateTick, 100L, 0);
            iProperties.SetProperty(TProperty.EPropertyRepeatPlayMode, 0L, 0);
            iProperties.SetProperty(TProperty.EPropertySpeakAutoContinue, 0L, 0);
            iProperties.SetProperty(TProperty.EPropertySpeakBalance, 0L, 0);
            iProperties.SetProperty(TProperty.EPropertySaveType, (long)TSaveType.WAVE, 0);
            iProperties.SetProperty(TProperty.EPlayerPropertyError, (long)TError.ENoError, 0);
            iProperties.SetProperty(TProperty.EPropertyFilterWavLoad, (long)TError.ENoError, 0);
            iProperties.SetProperty(TProperty.EPropertyFilterGraphLoad, (long)TError.ENoError, 0);
            iProperties.SetProperty(TProperty.EPropertyFilterMP3Load, (long)TError.EErrorModuleNotLoaded, 0);
            iProperties.SetProperty(TProperty.EPropertyFilterFilterDspLoad, (long)TError.EErrorModuleNotLoaded, 0);
        }

        public long GetPropertyInt(TProperty aPropertyType)
        {
            return GetPropertyInt(aPropertyType, 0);
        }

        /// <summary>Position, duration and the limits are the player's own; the rest is as set.</summary>
        public long GetPropertyInt(TProperty aPropertyType, uint aPropertyContainer)
        {
            lock (iLock)
            {
                switch (aPropertyType)
                {
                    case TProperty.EPropertyPosition:
                        return PositionNow();
                    case TProperty.EPropertyDuration:
                        return Duration;
                    case TProperty.EPropertyStartPositionReal:
                        return iStart;
                    case TProperty.EPropertyEndPositionReal:
                        return iEnd;
                    case TProperty.EPlayerPropertyFeature:
                        return Features;
                }
                return ReadInt(aPropertyType, aPropertyContainer);
            }
        }

        public void SetPropertyInt(TProperty aPropertyType, long aValue)
        {
            SetPropertyInt(aPropertyType, aValue, 0);
        }

        public void SetPropertyInt(TProperty aPropertyType, long aValue, uint aPropertyContainer)
        {
            iProperties.SetProperty(aPropertyType, aValue, aPropertyContainer);
        }

        public string GetPropertyString(TProperty aPropertyType)
        {
            return GetPropertyString(aPropertyType, 0);
        }

        public string GetPropertyString(TProperty aPropertyType, uint aPropertyContainer)
        {
            if (aPropertyType == TProperty.EPropertyMediaPath)
                return iMediaPath;
            return ReadString(aPropertyType, aPropertyContainer);
        }

        public void SetPropertyString(TProperty aPropertyType, string aValue)
        {
            SetPropertyString(aPropertyType, aValue, 0);
        }

        public void SetPropertyString(TProperty aPropertyType, string aValue, uint aPropertyContainer)
        {
            iProperties.SetProperty(aPropertyType, aValue, aPropertyContainer);
        }

        public void SetPropertyAnnotation(TProperty aPropertyType, IPlayerAnnotation aValue, uint aPropertyContainer)
        {
            iProperties.SetProperty<IAnnotation>(aPropertyType, aValue, aPropertyContainer);
        }

        public void SetPropertyAnnotation(TProperty aPropertyType, TAnnotation aValue, TAnnotationPropertyType aType)
        {
            SetPropertyAnnotation(aPropertyType, aValue, (uint)aType);
        }

        public TAnnotation GetPropertyAnnotation(TProperty aPropertyType, TAnnotationPropertyType aType)
        {
            IAnnotation annotation = null;
            if (!iProperties.TryGetProperty(aPropertyType, (uint)aType, ref annotation) || annotation == null)
                return null;
            return annotation as TAnnotation ?? new TAnnotation(annotation);
        }

        private long ReadInt(TProperty aPropertyType, uint aPropertyContainer)
        {
            object value = null;
            if (iProperties.TryGetProperty(aPropertyType, aPropertyContainer, ref value) && value != null)
                return Convert.ToInt64(value);
            return 0;
        }

        private string ReadString(TProperty aPropertyType, uint aPropertyContainer)
        {
            string value = null;
            iProperties.TryGetProperty(aPropertyType, aPropertyContainer, ref value);
            return value;
        }

        public void SetApplicationType(string aApplicationType)
        {
            iApplicationType = aApplicationType;
            Logger.LoggerClient.Log.LogInformation(this, "Player for " + aApplicationType);
        }

        #endregion

        #region Annotations and graphs

        /// <summary>An annotation shown or closed by the host: created ones join the timeline, closed ones leave it.</summary>
        public void AnnotationCall(TAnnotationCallType aAnnotationCallType, ref TAnnotation aAnnotation)
        {
            if (aAnnotation == null)
                return;
            uint container = GetPropertyContainer();
            if (aAnnotationCallType == TAnnotationCallType.AnnotationCreated)
            {
                iProperties.SetProperty<IAnnotation>(TProperty.kAnnotation, aAnnotation, container);
                iTimeline.EventCall(TEventCall.kAddAnnotation, container);
            }
            else if (aAnnotationCallType == TAnnotationCallType.AnnotationClose)
            {
                iProperties.SetProperty(TProperty.EPropertyAnnotationId, (long)aAnnotation.iId, container);
                iTimeline.EventCall(TEventCall.EEventCallDeletePlayerAnnotation, container);
            }
        }

        public List<IPlayerAnnotation> GetAnnotations()
        {
            return iTimeline.GetAnnotations().ConvertAll(a => (IPlayerAnnotation)a);
        }

        /// <summary>The timeline's annotations, as the XML parser reads them to save a transcript.</summary>
        public List<IAnnotation> GetTimelineAnnotations()
        {
            return iTimeline.GetAnnotations();
        }

        private List<IPlayerAnnotation> Bookmarks()
        {
            List<IPlayerAnnotation> bookmarks = GetAnnotations().FindAll(a => a.iType == TAnnotationType.EBookmark);
            bookmarks.Sort((a, b) => a.iStartPos.CompareTo(b.iStartPos));
            return bookmarks;
        }

        /// <summary>The position of the bookmark in the given slot, -1 when there is none.</summary>
        public long GetBookmarkPosition(int aBookmark)
        {
            IPlayerAnnotation bookmark = Bookmarks().Find(a => a.iGuiSlot == aBookmark);
            return bookmark != null ? bookmark.iStartPos : -1;
        }

        /// <summary>
        /// Playing from bookmark aStart on pauses at the first bookmark after bookmark aEnd.
        /// </summary>
        public void EnablePauseBookmark(long aStart, long aEnd)
        {
            long end = GetBookmarkPosition((int)aEnd);
            IPlayerAnnotation next = Bookmarks().Find(a => a.iStartPos > end);
            iPauseLimit = end >= 0 && next != null ? next.iStartPos : -1;
        }

        public void DisablePauseBookmarks()
        {
            iPauseLimit = -1;
        }

        /// <summary>The program track's level graph: the peak of every 100 ms, 0-255.</summary>
        public TGraphData GraphData()
        {
            lock (iLock)
            {
                if (iProgram == null)
                    return new TGraphData();
                short[] samples = new short[iProgram.iData.Length / 2];
                Buffer.BlockCopy(iProgram.iData, 0, samples, 0, samples.Length * 2);
                return Levels(samples);
            }
        }

        /// <summary>The student track's level graph over the program's length.</summary>
        public TGraphData STGraphData()
        {
            lock (iLock)
            {
                return Levels(StudentSamples((int)(Duration * SampleRate / 1000)));
            }
        }

        private TGraphData Levels(short[] aSamples)
        {
            TGraphData graph = new TGraphData();
            int bucket = Math.Max(1, SampleRate * Channels * GraphBucketMs / 1000);
            graph.iPeriod = (long)aSamples.Length / Channels * 1000 / SampleRate;
            graph.iData = new byte[(aSamples.Length + bucket - 1) / bucket];
            for (int i = 0; i < aSamples.Length; i++)
            {
                byte level = (byte)(Math.Min(32767, Math.Abs((int)aSamples[i])) >> 7);
                if (level > graph.iData[i / bucket])
                    graph.iData[i / bucket] = level;
            }
            return graph;
        }

        #endregion

        #region Reports

        /// <summary>Sets the error properties and reports the error.</summary>
        private TError Error(TError aError, string aReason, string aFile)
        {
            SetError(aError, aReason, aFile);
            RaiseCallback(TEventCallback.EEventCallbackError);
            return aError;
        }

        private void SetError(TError aError, string aReason, string aFile)
        {
            iProperties.SetProperty(TProperty.EPlayerPropertyError, (long)aError, 0);
            iProperties.SetProperty(TProperty.EPlayerPropertyReason, aReason ?? aError.ToString(), 0);
            iProperties.SetProperty(TProperty.EPlayerPropertyFilename, aFile ?? "", 0);
        }

        private void RaiseCallback(TEventCallback aEventCallback)
        {
            Report(() =>
            {
                TEventCallbackDelegate handler = EventCallback;
                if (handler != null)
                    handler(aEventCallback);
            });
        }

        /// <summary>
        /// Queues a report for the engine's thread. The DummyForm is told from a pool thread, as
        /// the caller may hold the engine's lock while the engine's thread waits for the form.
        /// </summary>
        private void Report(Action aReport)
        {
            iCallbacks.Enqueue(aReport);
            ThreadPool.QueueUserWorkItem(o => iDummyForm.EventCallback(TEventCallback.TCB_NONE));
        }

        #endregion

        #region IPlayerApi: the timeline and the XML parser report to the engine

        public void StartMicRecord()
        {
            EventCall(TEventCall.EEventCallStartSpeak);
        }

        public void StopMicRecord()
        {
            EventCall(TEventCall.EEventCallStopSpeak);
        }

        public void StartVoipRecord()
        {
            EventCall(TEventCall.EEventCallStartBothThreadRecording);
        }

        public void StopVoipRecord()
        {
            EventCall(TEventCall.EEventCallStopBothThreadRecording);
        }

        void IPlayerApi.EventCall(TEventCall aEventCall)
        {
            ((IPlayerApi)this).EventCall(aEventCall, 0);
        }

        /// <summary>
        /// kClose: the XML parser is done; anything else is the timeline's. This runs on the
        /// parser's thread while a request may hold the engine's lock, so it takes none.
        /// </summary>
        void IPlayerApi.EventCall(TEventCall aEventCall, uint aPropertyContainer)
        {
            if (aEventCall == TEventCall.kClose)
                iXmlDone.Set();
            else
                iTimeline.EventCall(aEventCall, aPropertyContainer);
        }

        public void AsyncAnnotationCall(TAnnotationCallType aAnnotationCallType, IAnnotation aAnnotation, uint aPropertyContainer)
        {
            TAnnotation annotation = aAnnotation as TAnnotation ?? new TAnnotation(aAnnotation);
            Report(() =>
            {
                TAnnotationCallbackDelegate handler = AnnotationCallback;
                if (handler != null)
                    handler(aAnnotationCallType, ref annotation);
            });
        }

        public void AsyncEventCallback(TEventCallback aEventCallback)
        {
            RaiseCallback(aEventCallback);
        }

        public void TimelineInfoHandler(TimelineInfo aInfo)
        {
            Report(() =>
            {
                TTimelineInfoDelegate handler = TimelineInfoCallback;
                if (handler != null)
                    handler(aInfo);
            });
        }

        public void XmlParserReady(TError aError, TEventCall aEventCall)
        {
            iXmlError = aError;
            if (aError != TError.ENoError)
                iXmlDone.Set();
        }

        #endregion

        #region IPropertyContainer<TProperty>

        public bool TryGetProperty<V>(TProperty aPropertyType, uint aPropContainer, ref V aOutValue)
        {
            return iProperties.TryGetProperty(aPropertyType, aPropContainer, ref aOutValue);
        }

        public V GetProperty<V>(TProperty aPropertyType)
        {
            return iProperties.GetProperty<V>(aPropertyType, 0);
        }

        public V GetProperty<V>(TProperty aPropertyType, uint aPropContainer)
        {
            return iProperties.GetProperty<V>(aPropertyType, aPropContainer);
        }

        public void SetProperty<V>(TProperty aPropertyType, V aValue)
        {
            iProperties.SetProperty(aPropertyType, aValue, 0);
        }

        public void SetProperty<V>(TProperty aPropertyType, V aValue, uint aPropContainer)
        {
            iProperties.SetProperty(aPropertyType, aValue, aPropContainer);
        }

        public uint GetPropertyContainer()
        {
            return iProperties.GetPropertyContainer();
        }

        #endregion

        /// <summary>Stops playing and recording and ends the engine's thread.</summary>
        public void Dispose()
        {
            lock (iLock)
            {
                Close();
            }
            if (iEngineThread == null)
            {
                if (iStreamPlay.IsHandleCreated)
                    iStreamPlay.BeginInvoke(new MethodInvoker(() => { iDummyForm.Dispose(); iStreamPlay.Dispose(); }));
            }
            else
            {
                if (iStreamPlay != null && iStreamPlay.IsHandleCreated)
                    iStreamPlay.BeginInvoke(new MethodInvoker(Application.ExitThread));
                iEngineThread.Join(5000);
            }
            GC.SuppressFinalize(this);
        }
    }
}
