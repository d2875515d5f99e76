using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using NCommon;
using NSubtitles;

namespace NXmlParser
{
    /// <summary>
    /// Writes and reads the transcript of a lesson (the MFF file): one XML file holding the
    /// timeline's annotations, with the audio of each media annotation embedded in it, so the
    /// transcript stands alone once the source audio is gone.
    /// The host names the file in its Property_Filename. kSaveXml writes the annotations the host
    /// returns from its GetTimelineAnnotations(); kLoadXml hands each annotation read to the host
    /// as its kAnnotation with kAddAnnotation, the embedded audio written out to a file of its own
    /// under the temp folder. The work runs on a thread of its own: on success the host gets
    /// XmlParserReady(ENoError, request) and then EventCall(kClose); on failure its
    /// Property_Message gets the reason and XmlParserReady the error.
    /// </summary>
    public class CXmlParser
    {
        private const string TranscriptElement = "Transcript";
        private const string AnnotationElement = "Annotation";

        private readonly IPlayerApi iPlayerApi;
        private TEventCall iEventCall = TEventCall.kSaveXml;

        public CXmlParser(IPlayerApi aPlayerApi)
        {
            iPlayerApi = aPlayerApi;
        }

        public void SetEventCall(TEventCall aEventCall)
        {
            iEventCall = aEventCall;
        }

        public void EventCall()
        {
            TEventCall eventCall = iEventCall;
            Thread thread = new Thread(() => Run(eventCall));
            thread.IsBackground = true;
            thread.Name = "CXmlParser";
            thread.Start();
        }

        private void Run(TEventCall aEventCall)
        {
            IPropertyContainer<TProperty> properties = (IPropertyContainer<TProperty>)iPlayerApi;
            TError error;
            string message = null;
            try
            {
                string file = properties.GetProperty<string>(TProperty.Property_Filename);
                if (aEventCall == TEventCall.kSaveXml)
                    error = Save(file);
                else if (aEventCall == TEventCall.kLoadXml)
                    error = Load(file, properties);
                else
                    error = TError.EErrorCodeIllegalOperation;
            }
            catch (FileNotFoundException e)
            {
                error = TError.ErrFileMissing;
                message = e.Message;
            }
            catch (DirectoryNotFoundException e)
            {
                error = TError.ErrFileMissing;
                message = e.Message;
            }
            catch (XmlException e)
            {
                error = TError.EFileType;
                message = e.Message;
            }
            catch (FormatException e)
            {
                error = TError.EFileType;
                message = e.Message;
            }
            catch (Exception e)
            {
                error = TError.EErrorCodeIllegalOperation;
                message = e.Message;
            }

            if (error != TError.ENoError)
            {
                properties.SetProperty(TProperty.Property_Message, message ?? error.ToString());
                ((IPlayerApiXml)iPlayerApi).XmlParserReady(error, aEventCall);
                return;
            }
            ((IPlayerApiXml)iPlayerApi).XmlParserReady(TError.ENoError, aEventCall);
            iPlayerApi.EventCall(TEventCall.kClose);
        }

        /// <summary>
        /// The hosts hand out their timeline's annotations through a public
        /// GetTimelineAnnotations() that no interface declares; it is looked up by name.
        /// </summary>
        private List<IAnnotation> GetTimelineAnnotations()
        {
            MethodInfo method = iPlayerApi.GetType().GetMethod("GetTimelineAnnotations", Type.EmptyTypes);
            if (method == null)
                throw new InvalidOperationException("The host has no timeline annotations");
            return (List<IAnnotation>)method.Invoke(iPlayerApi, null);
        }

        private TError Save(string aFile)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(aFile, settings))
            {
                writer.WriteStartElement(TranscriptElement);
                writer.WriteAttributeString("Version", "1");
                foreach (IAnnotation source in GetTimelineAnnotations())
                {
                    TAnnotation a = new TAnnotation(source);
                    writer.WriteStartElement(AnnotationElement);
                    writer.WriteAttributeString("Id", a.iId.ToString());
                    writer.WriteAttributeString("GuiSlot", a.iGuiSlot.ToString());
                    writer.WriteAttributeString("Type", ((int)a.iType).ToString());
                    writer.WriteAttributeString("State", ((int)a.iState).ToString());
                    writer.WriteAttributeString("Track", ((int)a.iAVQTrackType).ToString());
                    writer.WriteAttributeString("Start", a.iStartPos.ToString());
                    writer.WriteAttributeString("Period", a.iPeriod.ToString());
                    writer.WriteAttributeString("Seek", a.iSeekPosition.ToString());
                    if (a.iLabel != null)
                        writer.WriteElementString("Label", a.iLabel);
                    if (a.iData != null)
                        writer.WriteElementString("Data", a.iData);
                    if (a.iFilename != null)
                    {
                        writer.WriteStartElement("File");
                        if (IsMedia(a.iType) && File.Exists(a.iFilename))
                        {
                            // The audio itself goes into the transcript under its file name.
                            writer.WriteAttributeString("Name", Path.GetFileName(a.iFilename));
                            byte[] data = File.ReadAllBytes(a.iFilename);
                            writer.WriteBase64(data, 0, data.Length);
                        }
                        else
                        {
                            writer.WriteAttributeString("Name", a.iFilename);
                        }
                        writer.WriteEndElement();
                    }
                    if (a.iSubtitles != null)
                    {
                        writer.WriteStartElement("Subtitles");
                        foreach (CSubtitle subtitle in a.iSubtitles)
                        {
                            writer.WriteStartElement("Subtitle");
                            writer.WriteAttributeString("Start", subtitle.iStart.ToString());
                            writer.WriteAttributeString("End", subtitle.iEnd.ToString());
                            writer.WriteString(subtitle.iText ?? "");
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return TError.ENoError;
        }

        private TError Load(string aFile, IPropertyContainer<TProperty> aProperties)
        {
            XmlDocument document = new XmlDocument();
            document.Load(aFile);
            if (document.DocumentElement == null || document.DocumentElement.Name != TranscriptElement)
                return TError.EFileType;

            // Embedded audio is written out beside the other transcripts' under the temp folder.
            string mediaFolder = Path.Combine(Path.GetTempPath(), "NXmlParser", Path.GetFileNameWithoutExtension(aFile));

            List<TAnnotation> annotations = new List<TAnnotation>();
            foreach (XmlElement e in document.DocumentElement.GetElementsByTagName(AnnotationElement))
            {
                TAnnotation a = new TAnnotation();
                a.iId = short.Parse(e.GetAttribute("Id"));
                a.iGuiSlot = short.Parse(e.GetAttribute("GuiSlot"));
                a.iType = (TAnnotationType)int.Parse(e.GetAttribute("Type"));
                a.iState = (TAnnotationState)int.Parse(e.GetAttribute("State"));
                a.iAVQTrackType = (TAVQTrackType)int.Parse(e.GetAttribute("Track"));
                a.iStartPos = long.Parse(e.GetAttribute("Start"));
                a.iPeriod = long.Parse(e.GetAttribute("Period"));
                a.iSeekPosition = long.Parse(e.GetAttribute("Seek"));
                XmlElement label = e["Label"];
                if (label != null)
                    a.iLabel = label.InnerText;
                XmlElement data = e["Data"];
                if (data != null)
                    a.iData = data.InnerText;
                XmlElement file = e["File"];
                if (file != null)
                {
                    a.iFilename = file.GetAttribute("Name");
                    if (file.InnerText.Length > 0)
                    {
                        Directory.CreateDirectory(mediaFolder);
                        a.iFilename = Path.Combine(mediaFolder, a.iId + "_" + a.iFilename);
                        File.WriteAllBytes(a.iFilename, Convert.FromBase64String(file.InnerText));
                    }
                }
                XmlElement subtitles = e["Subtitles"];
                if (subtitles != null)
                {
                    a.iSubtitles = new CSubtitles();
                    foreach (XmlElement s in subtitles.GetElementsByTagName("Subtitle"))
                        a.iSubtitles.Add(long.Parse(s.GetAttribute("Start")), long.Parse(s.GetAttribute("End")), s.InnerText);
                }
                annotations.Add(a);
            }

            foreach (TAnnotation a in annotations)
            {
                uint container = aProperties.GetPropertyContainer();
                aProperties.SetProperty<IAnnotation>(TProperty.kAnnotation, a, container);
                iPlayerApi.EventCall(TEventCall.kAddAnnotation, container);
            }
            return TError.ENoError;
        }

        private static bool IsMedia(TAnnotationType aType)
        {
            return aType == TAnnotationType.kMedia || aType == TAnnotationType.AnnotaType_Ambient
                || aType == TAnnotationType.EProgramAudioTrack || aType == TAnnotationType.EStudentAudioTrack;
        }
    }
}
