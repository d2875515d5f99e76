using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NCommon;
using NSubtitles;
using NTimeline;
using NXmlParser;
using Xunit;

public class CXmlParserTests
{
    /// <summary>A host of the engine objects as the ripping tool and the MFF builder are one.</summary>
    class Host : IPlayerApi, IPropertyContainer<TProperty>, IPlayerApiXml
    {
        readonly PropertyContainer<TProperty> properties = new PropertyContainer<TProperty>();
        public readonly CTimeline Timeline;
        public readonly ManualResetEvent Closed = new ManualResetEvent(false);
        TError error;

        public Host(string transcript)
        {
            Timeline = new CTimeline(this);
            properties.SetProperty(TProperty.kTransriptFileName, transcript, 0);
        }

        public void Add(CAnnotation annotation)
        {
            uint c = GetPropertyContainer();
            SetProperty(TProperty.kAnnotation, annotation, c);
            EventCall(TEventCall.kAddAnnotation, c);
        }

        public void Run(TEventCall call)
        {
            var parser = new CXmlParser(this);
            parser.SetEventCall(call);
            parser.EventCall();
            Assert.True(Closed.WaitOne(10000));
            Assert.Equal(TError.ENoError, error);
        }

        public List<IAnnotation> GetTimelineAnnotations() => Timeline.GetAnnotations();
        public void EventCall(TEventCall e) => EventCall(e, 0);
        public void EventCall(TEventCall e, uint c) { if (e == TEventCall.kClose) Closed.Set(); else Timeline.EventCall(e, c); }
        public void StartMicRecord() { }
        public void StopMicRecord() { }
        public void StartVoipRecord() { }
        public void StopVoipRecord() { }
        public void AsyncAnnotationCall(TAnnotationCallType t, IAnnotation a, uint c) { }
        public void AsyncEventCallback(TEventCallback e) { }
        public void XmlParserReady(TError e, TEventCall call) { error = e; if (e != TError.ENoError) Closed.Set(); }
        public bool TryGetProperty<V>(TProperty p, uint c, ref V v) => properties.TryGetProperty(p, c, ref v);
        public V GetProperty<V>(TProperty p) => properties.GetProperty<V>(p, 0);
        public V GetProperty<V>(TProperty p, uint c) => properties.GetProperty<V>(p, c);
        public void SetProperty<V>(TProperty p, V v) => properties.SetProperty(p, v, 0);
        public void SetProperty<V>(TProperty p, V v, uint c) => properties.SetProperty(p, v, c);
        public uint GetPropertyContainer() => properties.GetPropertyContainer();
    }

    static string Describe(IAnnotation a)
    {
        var c = (CAnnotation)a;
        string subtitles = c.iSubtitles == null ? "-" : string.Join("|", c.iSubtitles.Select(s => s.iStart + "-" + s.iEnd + ":" + s.iText));
        return string.Join(";", c.iId, c.iGuiSlot, c.iType, c.iState, c.iAVQTrackType, c.iStartPos, c.iPeriod, c.iSeekPosition, c.iLabel, c.iData, subtitles);
    }

    [Fact]
    public void SavesATranscriptWithMediaBookmarksAndAnnotationsAndLoadsItBackEqual()
    {
        string dir = Path.Combine(Path.GetTempPath(), "NXmlParserTests" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string media = Path.Combine(dir, "bundle.wav");
        byte[] audio = Enumerable.Range(0, 4000).Select(i => (byte)i).ToArray();
        File.WriteAllBytes(media, audio);
        string transcript = Path.Combine(dir, "lesson_xml.cmca");

        var saver = new Host(transcript);
        saver.Add(new CAnnotation { iType = TAnnotationType.kMedia, iFilename = media, iPeriod = 210000, iLabel = "", iData = "" });
        saver.Add(new CAnnotation { iType = TAnnotationType.kBookmark, iId = 1, iGuiSlot = 0, iStartPos = 0 });
        saver.Add(new CAnnotation { iType = TAnnotationType.kBookmark, iId = 1, iGuiSlot = 1, iStartPos = 90000, iLabel = "Unit 2" });
        var subtitles = new CSubtitles();
        subtitles.Add(1100, 5000, @"{\rtf1 Hello <world> & you}");
        saver.Add(new CAnnotation { iType = TAnnotationType.AnnotaType_Subtitles, iId = 7, iSubtitles = subtitles });
        saver.Add(new CAnnotation { iType = TAnnotationType.EText, iId = 8, iFilename = "note.rtf", iData = "True" });

        // The timeline keeps every annotation added; a taken id gives way to the next free one.
        List<IAnnotation> saved = saver.GetTimelineAnnotations();
        Assert.Equal(new short[] { 0, 1, 2, 7, 8 }, saved.Select(a => ((CAnnotation)a).iId));
        saver.Run(TEventCall.kSaveXml);
        File.Delete(media);

        var loader = new Host(transcript);
        loader.Run(TEventCall.kLoadXml);
        List<IAnnotation> loaded = loader.GetTimelineAnnotations();
        Assert.Equal(saved.Select(Describe), loaded.Select(Describe));
        Assert.Equal(audio, File.ReadAllBytes(((CAnnotation)loaded[0]).iFilename));
        Assert.Equal("note.rtf", ((CAnnotation)loaded[4]).iFilename);
        Directory.Delete(dir, true);
    }
}
