using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NCommon;
using NPlayerApi;
using Xunit;

public class CPlayerApiTests
{
    /// <summary>A 16-bit mono WAV of a 440 Hz tone.</summary>
    static void WriteTone(string file, int ms, int rate)
    {
        int samples = rate * ms / 1000;
        using (var w = new BinaryWriter(File.Create(file)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(samples * 2);
            for (int i = 0; i < samples; i++)
                w.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / rate)));
        }
    }

    static TError Call(CPlayerApi player, TEventCall call, TProperty property, object value)
    {
        uint c = player.GetPropertyContainer();
        if (value is string s) player.SetPropertyString(property, s, c);
        else if (value is IPlayerAnnotation a) player.SetPropertyAnnotation(property, a, c);
        else player.SetPropertyInt(property, Convert.ToInt64(value), c);
        return player.EventCall(call, c);
    }

    static void AddBookmark(CPlayerApi player, short slot, long position, string label)
    {
        var bookmark = new CAnnotation { iType = TAnnotationType.EBookmark, iGuiSlot = slot, iStartPos = position, iLabel = label };
        Assert.Equal(TError.ENoError, Call(player, TEventCall.EEventCallNotifyPlayerAnnotation, TProperty.EPropertyAnnotation, bookmark));
    }

    static void DeleteBookmark(CPlayerApi player, short slot)
    {
        short id = player.GetAnnotations().Single(a => a.iGuiSlot == slot).iId;
        Assert.Equal(TError.ENoError, Call(player, TEventCall.EEventCallDeletePlayerAnnotation, TProperty.EPropertyAnnotationId, id));
    }

    [Fact]
    public void OpensPlaysRecordsKeepsBookmarksAndReportsErrors()
    {
        string dir = Path.Combine(Path.GetTempPath(), "NPlayerApiTests" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string lesson = Path.Combine(dir, "lesson.wav");
        WriteTone(lesson, 2000, 8000);
        var events = new List<TEventCallback>();

        using (var player = new CPlayerApi())
        {
            player.EventCallback += e => { lock (events) events.Add(e); };

            Assert.Equal(TError.ENoError, Call(player, TEventCall.EEventCallSetFile, TProperty.EPropertyClipUrl, lesson));
            Assert.Equal(2000, player.GetPropertyInt(TProperty.EPropertyDuration));
            Assert.Equal(lesson, player.GetPropertyString(TProperty.EPropertyMediaPath));

            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallPlay));
            Thread.Sleep(500);
            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallPause));
            long paused = player.GetPropertyInt(TProperty.EPropertyPosition);
            Assert.InRange(paused, 300, 800);
            Thread.Sleep(300);
            Assert.Equal(paused, player.GetPropertyInt(TProperty.EPropertyPosition));

            Assert.Equal(TError.ENoError, Call(player, TEventCall.EEventCallSeek, TProperty.EPropertyPosition, 1500));
            Assert.Equal(1500, player.GetPropertyInt(TProperty.EPropertyPosition));
            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallStop));
            Assert.Equal(0, player.GetPropertyInt(TProperty.EPropertyPosition));

            // Bookmarks: set, list, rename (delete and set again, as the student's window does), delete.
            AddBookmark(player, 0, 500, "first");
            AddBookmark(player, 1, 1200, "second");
            Assert.Equal(2, player.GetAnnotations().Select(a => a.iId).Distinct().Count());
            Assert.Equal(1200, player.GetBookmarkPosition(1));
            DeleteBookmark(player, 1);
            AddBookmark(player, 1, 1200, "renamed");
            Assert.Equal(new[] { "first", "renamed" }, player.GetAnnotations().OrderBy(a => a.iGuiSlot).Select(a => a.iLabel));
            DeleteBookmark(player, 0);
            Assert.Equal("renamed", player.GetAnnotations().Single().iLabel);

            // Speech recorded on a new file is saved as a WAV of the recorded length.
            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallNewFile));
            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallStartSpeak));
            Thread.Sleep(1000);
            Assert.Equal(TError.ENoError, player.EventCall(TEventCall.EEventCallStopSpeak));
            string recording = Path.Combine(dir, "speech.wav");
            Assert.Equal(TError.ENoError, Call(player, TEventCall.EEventCallSaveFile, TProperty.EPropertyClipUrl, recording));
            byte[] wav = File.ReadAllBytes(recording);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            long recordedMs = BitConverter.ToInt32(wav, 40) * 1000L / BitConverter.ToInt32(wav, 28);
            Assert.InRange(recordedMs, 900, 1300);

            // What the engine cannot open answers with its error, in the error property too.
            Assert.Equal(TError.ErrFileMissing, Call(player, TEventCall.EEventCallSetFile, TProperty.EPropertyClipUrl, Path.Combine(dir, "none.wav")));
            string text = Path.Combine(dir, "lesson.mp3");
            File.WriteAllText(text, "ID3 not a wave");
            Assert.Equal(TError.EFileType, Call(player, TEventCall.EEventCallSetFile, TProperty.EPropertyClipUrl, text));
            Assert.Equal((long)TError.EFileType, player.GetPropertyInt(TProperty.EPlayerPropertyError));
            Assert.Equal(text, player.GetPropertyString(TProperty.EPlayerPropertyFilename));

            for (int i = 0; i < 100 && !events.Contains(TEventCallback.EEventCallbackError); i++)
                Thread.Sleep(20);
        }
        lock (events)
        {
            var expected = new[] { TEventCallback.EEventCallbackOpened, TEventCallback.EEventCallbackPlaying, TEventCallback.EEventCallbackPaused,
                TEventCallback.EEventCallbackStopped, TEventCallback.EEventCallbackSaved, TEventCallback.EEventCallbackError };
            Assert.Equal(expected, events.Where(expected.Contains).Distinct().ToArray());
        }
        Directory.Delete(dir, true);
    }
}
