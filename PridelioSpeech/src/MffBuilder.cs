/*
 * Assembles an MFF package from spoken sentences. Build can encode the combined WAV held by the
 * first sentence to WMA, then creates annotations: an ambient audio track, one bookmark per
 * sentence and one subtitles annotation. Each annotation goes to a CTimeline through the property
 * store and EventCall. A CXmlParser then saves the result, and Build blocks on completedEvent
 * until the parser reports back through EventCall or SetProperty. Callers learn the outcome
 * through Completed and Progress, and the building flag under lockObject makes a second concurrent
 * build throw.
 */
namespace Pridelio.Speech
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Collections.Generic;
    using SpeechLib;
    using NCommon;
    using System.Windows.Forms;
    using System.Drawing;
    using NSubtitles;
    using NXmlParser;
    using NTimeline;
    using NDxShHelper;

    /// <summary>
    /// MFF builder.
    /// </summary>
    public class MffBuilder : IPlayerApi, IPropertyContainer<TProperty>, IPlayerApiTimeline, IPlayerApiXml
    {
        /// <summary>
        /// Build takes the audio file name and the ambient track's start and duration from element
        /// 0 alone; every element supplies bookmark and subtitle times and subtitle text.
        /// </summary>
        private Sentence[] sentences;
        private string outputFile = null;
        private bool building;
        /// <summary>
        /// Guards building and reservedThread, which Build, BuildAsync and the completion callbacks
        /// in EventCall and SetProperty all change.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Set by BuildAsync to the thread it starts, so that thread's Build passes the busy check
        /// even though building is already true.
        /// </summary>
        private Thread reservedThread = null;
        /// <summary>
        /// An AutoResetEvent, so one Set releases exactly one WaitOne in Build and then resets
        /// itself for the next build.
        /// </summary>
        private AutoResetEvent completedEvent = null;

        public bool Bookmarks;
        public bool Subtitles;
        public bool Beep;
        public bool Silence;
        public int SilenceLengthFactor;
        public bool EncodeAsWma;

        /// <summary>
        /// Backing store for the IPropertyContainer members; each annotation is placed in its own
        /// container id, and the timeline is given that id through EventCall.
        /// </summary>
        private PropertyContainer<TProperty> properties;
        private CTimeline timeline;
        private CXmlParser xmlParser;
        /// <summary>
        /// Its Count just before each Add becomes the annotation's iId, so ids run in creation
        /// order; with WMA, bookmarks and three sentences, the ambient track gets 0, the bookmarks
        /// 1 to 3 and the subtitles 4.
        /// </summary>
        private List<CAnnotation> listAnnotations;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="outputFile">Where to put the file.</param>
        /// <param name="sentences">Sentences to be processed.</param>
        public MffBuilder(string outputFile, Sentence[] sentences)
        {
            // Bookmarks, subtitles and WMA encoding default to on; the other public options keep
            // their default values.
            this.properties = new PropertyContainer<TProperty>();
            this.outputFile = outputFile;
            this.sentences = sentences;
            this.Bookmarks = true;
            this.Subtitles = true;
            this.EncodeAsWma = true;
            this.building = false;
            this.completedEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Builds the MFF file.
        /// </summary>
        public void Build()
        {
            // The building flag guards against concurrent builds; every exit path below must reset
            // it.
            lock (lockObject)
            {
                // Only the thread reserved by BuildAsync gets through while building is true; any
                // other caller, including a direct second Build, throws.
                if (this.building && this.reservedThread != Thread.CurrentThread)
                {
                    throw new InvalidOperationException("Already buildig MFF");
                }
                // The reservation is dropped once taken over, so any later Build call is refused
                // until building is cleared again.
                this.reservedThread = null;
                this.building = true;
            }
            try
            {
                // The options are copied once, so changing the public fields while a build runs
                // affects only the next build.
                bool bookmarks = this.Bookmarks;
                bool subtitles = this.Subtitles;
                bool encodeAsWma = this.EncodeAsWma;

                // A fresh list and timeline per build, so annotations from an earlier build are
                // not carried over.
                this.listAnnotations = new List<CAnnotation>();
                this.timeline = new CTimeline(this);

                // Counts bookmarks only and becomes their iGuiSlot, running 0 to n-1 independently
                // of iId.
                short id = 0;
                // With no sentences the flag is cleared and Build returns without raising
                // Completed.
                if (sentences.Length < 1)
                {
                    lock (lockObject)
                    {
                        this.building = false;
                    }
                    return;
                }
                string file = sentences[0].FileName;

                CAnnotation ann;

                if (encodeAsWma)
                {
                    // The WMA file takes the path of the combined WAV with its extension changed;
                    // Build waits for the encoding to finish before continuing.
                    file = Path.ChangeExtension(file, ".WMA");
                    Thread wmathread = new Thread(new ParameterizedThreadStart(DoWMAEncoding));
                    wmathread.Start(new object[] { sentences[0].FileName, file });
                    wmathread.Join();

                    ann = new CAnnotation();
                    ann.iAVQTrackType = TAVQTrackType.AVQTrackType_Audio;
                    ann.iId = (short)this.listAnnotations.Count;
                    ann.iStartPos = (long)sentences[0].StartTime.TotalMilliseconds;
                    ann.iPeriod = (long)sentences[0].Duration.TotalMilliseconds;
                    ann.iFilename = file;
                    ann.iType = TAnnotationType.AnnotaType_Ambient;
                    this.listAnnotations.Add(ann);

                    // The annotation is stored before the event is raised because the event
                    // carries only the container id.
                    uint propertyContainer = this.GetPropertyContainer();
                    this.SetProperty(TProperty.Property_Annotation, ann, propertyContainer);
                    this.EventCall(TEventCall.EventCall_AddAnnotation, propertyContainer);
                }

                for (int i = 0; i < sentences.Length; i++)
                {
                    if (bookmarks)
                    {
                        ann = new CAnnotation();
                        ann.iAVQTrackType = TAVQTrackType.AVQTrackType_Audio;
                        ann.iGuiSlot = id++;
                        ann.iId = (short)this.listAnnotations.Count;
                        // Bookmarks and subtitles begin 900 ms before each sentence; for the first
                        // sentence, the 2000 ms lead-in keeps this value positive.
                        ann.iStartPos = (long)(sentences[i].StartTime.TotalMilliseconds - 900);
                        ann.iType = TAnnotationType.AnnotaType_Bookmark;
                        this.listAnnotations.Add(ann);

                        uint propertyContainer = this.GetPropertyContainer();
                        this.SetProperty(TProperty.Property_Annotation, ann, propertyContainer);
                        this.EventCall(TEventCall.EventCall_AddAnnotation, propertyContainer);
                    }
                    if (Progress != null)
                    {
                        // Progress counts from 1, so three sentences report 1/3, 2/3 and 3/3; it
                        // is raised once per sentence even when bookmarks are off.
                        MffProgressEventArgs args = new MffProgressEventArgs(outputFile, i + 1, sentences.Length);
                        Progress(this, args);
                        // Aborting returns before the subtitles and the XML save; annotations
                        // already handed to the timeline stay there.
                        if (args.Abort)
                        {
                            if (Completed != null)
                            {
                                MffCompletedEventArgs arg2 = new MffCompletedEventArgs(outputFile);
                                arg2.Aborted = true;
                                Completed(this, arg2);
                            }
                            lock (lockObject)
                            {
                                this.building = false;
                            }
                            return;
                        }
                    }
                }
                if (subtitles)
                {
                    ann = new CAnnotation();
                    ann.iAVQTrackType = TAVQTrackType.AVQTrackType_Audio;
                    ann.iId = (short)this.listAnnotations.Count;
                    // The subtitles annotation itself has zero start and period; the timing lives
                    // in each entry of iSubtitles.
                    ann.iStartPos = 0;
                    ann.iPeriod = 0;
                    ann.iType = TAnnotationType.AnnotaType_Subtitles;
                    ann.iSubtitles = new CSubtitles();

                    RichTextBox rtf = new RichTextBox();
                    rtf.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Regular);

                    for (int i = 0; i < sentences.Length; i++)
                    {
                        // The RichTextBox is used only to turn the plain text into RTF for the
                        // subtitle entries.
                        rtf.Text = sentences[i].Text;
                        // Each entry runs from 900 ms before the sentence start to the end of its
                        // duration; a start of 2000 ms and a duration of 4500 ms give 1100 to
                        // 6500.
                        ann.iSubtitles.Add((long)(sentences[i].StartTime.TotalMilliseconds - 900), (long)(sentences[i].StartTime.TotalMilliseconds + sentences[i].Duration.TotalMilliseconds), rtf.Rtf);
                    }
                    rtf.Dispose();
                    rtf = null;

                    this.listAnnotations.Add(ann);

                    uint propertyContainer = this.GetPropertyContainer();
                    this.SetProperty(TProperty.Property_Annotation, ann, propertyContainer);
                    this.EventCall(TEventCall.EventCall_AddAnnotation, propertyContainer);
                }

                // The parser is created with this object as its player API and is told which event
                // to perform before EventCall starts it.
                this.xmlParser = new CXmlParser(this);
                this.xmlParser.SetEventCall(TEventCall.EventCall_Save_MFF_XML);
                this.xmlParser.EventCall();

                // Blocks until EventCall receives XmlParserReady or SetProperty receives
                // Property_Message; both set this event.
                this.completedEvent.WaitOne();

                // Deletion runs after the wait whether the save finished normally or was ended by
                // a Property_Message.
                foreach (Sentence s in sentences)
                {
                    try
                    {
                        // FileName is empty for every sentence except the first, so deletes on the
                        // others are swallowed by the empty catch.
                        File.Delete(s.FileName);
                        // The WMA path is derived the same way as in the encoding step, so the WMA
                        // made from the first sentence's file is removed too.
                        File.Delete(Path.ChangeExtension(s.FileName, ".WMA"));
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the flag is cleared so a new build can start; Completed is not
                // raised and completedEvent is not set.
                lock (lockObject)
                {
                    this.building = false;
                }
                throw (ex);
            }
        }

        /// <summary>
        /// Thread entry point; the argument must be a two-element object array holding the source
        /// WAV path and the destination WMA path, and locking this serializes encodings within one
        /// builder.
        /// </summary>
        private void DoWMAEncoding(object obj)
        {
            lock (this)
            {
                object[] o = (object[])obj;
                string insrc = (string)o[0];
                string outdst = (string)o[1];

                CDxShHelper m_cHelper = new CDxShHelper(this);
                m_cHelper.wmaconv(insrc, outdst);
                m_cHelper.Dispose();
            }
        }

        /// <summary>
        /// Builds the file asynchronously.
        /// </summary>
        public void BuildAsync()
        {
            lock (lockObject)
            {
                if (this.building)
                {
                    throw new InvalidOperationException("Already building MFF");
                }
                // The building flag is set here and the new thread is allowed to take it over in Build.
                Thread thread = new Thread(new ThreadStart(Build));
                // As a background thread it does not keep the process alive; the caller of
                // BuildAsync learns the result only through Completed and Progress.
                thread.IsBackground = true;
                thread.Name = "MffBuilder";
                this.building = true;
                this.reservedThread = thread;
                thread.Start();
            }
        }

        #region IPlayerApi Members

        public void StartMicRecord()
        {
        }

        public void StopMicRecord()
        {
        }

        public void StartVoipRecord()
        {
        }

        public void StopVoipRecord()
        {
        }

        public void EventCall(TEventCall aEventCall)
        {
            // Events without a container use container 0.
            this.EventCall(aEventCall, 0);
        }

        public void EventCall(TEventCall aEventCall, uint aPropertyContainer)
        {
            // The XML parser signals completion here: Completed is raised, the building flag is
            // cleared and Build is released. All other events go on to the timeline.
            if (aEventCall == TEventCall.EventCall_XmlParserReady)
            {
                if (this.Completed != null)
                {
                    MffCompletedEventArgs arg = new MffCompletedEventArgs(this.outputFile);
                    this.Completed(this, arg);
                }
                lock (lockObject)
                {
                    this.building = false;
                }
                this.completedEvent.Set();
            }
            else
            {
                // The timeline exists only once Build has created it, so events arriving earlier
                // are dropped.
                if (this.timeline != null)
                {
                    this.timeline.EventCall(aEventCall, aPropertyContainer);
                }
            }
        }

        public void AnnotationCall(TAnnotationCallType aAnnotationCallType, IAnnotation aAnnotation)
        {
        }

        public void AnnotationCall(TAnnotationCallType aAnnotationCallType, IAnnotation aAnnotation, uint aPropertyContainer)
        {
        }

        public void AsyncAnnotationCall(TAnnotationCallType aAnnotationCallType, IAnnotation aAnnotation, uint aPropertyContainer)
        {
        }

        public void AsyncEventCallback(TEventCallback aEventCallback)
        {
        }

        #endregion

        #region IPlayerApiTimeline Members

        public void TimelineInfoHandler(TimelineInfo aInfo)
        {
        }

        #endregion

        #region IPropertyContainer<TProperty> Members

        public bool TryGetProperty<T>(TProperty aPropertyType, uint aPropContainer, ref T aOutValue)
        {
            // Reads go straight to the store; unlike GetProperty, Property_Filename is not
            // answered from outputFile here.
            return this.properties.TryGetProperty<T>(aPropertyType, aPropContainer, ref aOutValue);
        }

        public T GetProperty<T>(TProperty aPropertyType)
        {
            // Uses container 0.
            return this.GetProperty<T>(aPropertyType, 0);
        }

        public T GetProperty<T>(TProperty aPropertyType, uint aPropContainer)
        {
            // The output path is answered here directly, so that the XML saver writes to the file
            // given to the constructor.
            if (aPropertyType == TProperty.Property_Filename)
            {
                return (T)(object)this.outputFile;
            }

            // Every property other than the file name comes from the store for the given
            // container.
            return this.properties.GetProperty<T>(aPropertyType, aPropContainer);

        }

        public void SetProperty<T>(TProperty aPropertyType, T aValue)
        {
            // Uses container 0.
            this.SetProperty(aPropertyType, aValue, 0);
        }

        public void SetProperty<T>(TProperty aPropertyType, T aValue, uint aPropContainer)
        {
            // A Property_Message is treated as a failure: the build is reported as aborted and the
            // waiting Build is released.
            if (aPropertyType == TProperty.Property_Message)
            {
                if (this.Completed != null)
                {
                    MffCompletedEventArgs arg = new MffCompletedEventArgs(this.outputFile);
                    arg.Aborted = true;
                    this.Completed(this, arg);
                }
                lock (lockObject)
                {
                    this.building = false;
                }
                this.completedEvent.Set();
            }
            else
            {
                // Any property other than Property_Message is stored in the given container.
                this.properties.SetProperty(aPropertyType, aValue, aPropContainer);
            }
        }

        public uint GetPropertyContainer()
        {
            // Build asks for a new container id for each annotation it hands to the timeline.
            return this.properties.GetPropertyContainer();
        }

        #endregion

        #region IPlayerApiXml Members

        public void XmlParserReady(TError aError, TEventCall aEventCall)
        {
        }

        #endregion

        #region IPlayerApiDynamic Members

        public List<IAnnotation> GetTimelineAnnotations()
        {
            // The timeline is created by Build, so this returns annotations only after a build has
            // started.
            return timeline.GetAnnotations();
        }

        #endregion

        /// <summary>
        /// Output event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Arguments.</param>
        public delegate void MffCompletedHandler(MffBuilder sender, MffCompletedEventArgs args);

        /// <summary>
        /// Status event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">Arguments.</param>
        public delegate void MffProgressHandler(MffBuilder sender, MffProgressEventArgs args);

        /// <summary>
        /// Aborted is true when a Progress handler stopped the build or a Property_Message ended
        /// it; it stays false when the XML parser reports ready.
        /// </summary>
        public class MffCompletedEventArgs : EventArgs
        {
            public string Filename;
            public bool Aborted = false;

            public MffCompletedEventArgs(string filename)
            {
                Filename = filename;
            }
        }

        /// <summary>
        /// Setting Abort in a Progress handler makes Build stop after the current sentence and
        /// raise Completed with Aborted set.
        /// </summary>
        public class MffProgressEventArgs : EventArgs
        {
            public string Filename;
            public int CurrentSentence;
            public int TotalSentences;
            public bool Abort = false;

            public MffProgressEventArgs(string filename, int cur, int total)
            {
                Filename = filename;
                CurrentSentence = cur;
                TotalSentences = total;
            }
        }

        /// <summary>
        /// Occurs when building has been completed.
        /// </summary>
        public event MffCompletedHandler Completed;

        /// <summary>
        /// Occurs when a sentence has been added to the new file.
        /// </summary>
        public event MffProgressHandler Progress;

    }

}
