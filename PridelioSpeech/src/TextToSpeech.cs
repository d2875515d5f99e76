/*
 * Turns text into speech through the SAPI SpVoice automation object, either played on the audio
 * device or rendered to WAV files. Every public entry point ends in GenerateSpeech(object), which
 * splits the text with the voice's regular expression, speaks each piece, and inserts pauses and
 * an optional beep after each one. The async methods run it on a background thread with an
 * eight-entry argument array, and the synchronous Get methods wait on an event for the completion
 * callback. In file mode each Sentence collects temporary WAV pieces (speech, silence, beep) in
 * order. These are read back, concatenated under one fixed 44.1 kHz 16-bit stereo PCM header into
 * a single temp file, and then deleted.
 */
namespace Pridelio.Speech
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using System.Diagnostics;
    using SpeechLib;


    /// <summary>
    /// The sentence class.
    /// </summary>
    public class Sentence
    {
        /// <summary>
        /// The Start time.
        /// </summary>
        public TimeSpan StartTime;
        /// <summary>
        /// The duration.
        /// </summary>
        public TimeSpan Duration;
        /// <summary>
        /// The text.
        /// </summary>
        public string Text;
        /// <summary>
        /// The file name.
        /// </summary>
        public string FileName;
        /// <summary>
        /// List of sub audio files.
        /// </summary>
        public List<string> SubAudioFiles = new List<string>();
    }


    /// <summary>
    /// The TextToSpeech class.
    /// </summary>
    public class TextToSpeech
    {
        /// <summary>
        /// The voice whose Activate() supplies the SpVoice and whose SentenceSplitReqexp drives
        /// splitting; it must be set through Voice before any conversion, as GetSentences and
        /// GenerateSpeech use it directly.
        /// </summary>
        private Voice voice;
        /// <summary>
        /// When true, a beep follows each sentence: Console.Beep when playing aloud, a copied WAV
        /// piece when rendering to files.
        /// </summary>
        public bool bBeep = false;
        /// <summary>
        /// When true, an extra pause scaled by iSilenceRatio follows each sentence's fixed pauses.
        /// </summary>
        public bool bSilence = false;

        /// <summary>
        /// Holds only the thread started by PlayTextAsync, so StopAsyncPlayText can abort it;
        /// threads from the Get...Async methods are not stored here.
        /// </summary>
        private Thread playThread;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextToSpeech()
        {
            this.voice = null;
        }

        /// <summary>
        /// Voice - property
        /// </summary>
        public Voice Voice
        {
            get { return this.voice; }
            set { this.voice = value; }
        }

        /// <summary>
        /// Percentage applied to a sentence's spoken length for the extra pause: with 150, a 2000
        /// ms sentence is followed by 3000 ms. The setting fields are copied into the argument
        /// array when a conversion starts, so later changes affect only later calls.
        /// </summary>
        public int iSilenceRatio = 150;

        /// <summary>
        /// Plays the text given synchronously.
        /// </summary>
        /// <param name="text">Text.</param>
        public void PlayText(string text)
        {
            // Runs on the caller's thread and returns after the last sentence and its pauses; no
            // callbacks are given, so progress and completion go unreported.
            this.GenerateSpeech(text, false, this.bSilence, this.bBeep, this.iSilenceRatio, true, null, null);
        }

        /// <summary>
        /// Plays the text given asynchronously.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="progress">Progress event.</param>
        /// <param name="completed">Completed event.</param>
        public void PlayTextAsync(string text, SpeechProgressHandler progress, SpeechCompletedHandler completed)
        {
            // Locking the instance makes the alive check and the thread assignment atomic against
            // StopAsyncPlayText and other PlayTextAsync calls.
            lock (this)
            {
                if (this.playThread != null && this.playThread.IsAlive)
                {
                    // A call while playback is still running is ignored; the new text is not
                    // queued and its completed handler is never invoked.
                    return;
                }
                this.playThread = new Thread(new ParameterizedThreadStart(GenerateSpeech));
                this.playThread.IsBackground = true;
                this.playThread.Name = "TTS";
                // The eight entries are positional and must match the unpacking order in
                // GenerateSpeech(object): text, asSentences, silence, beep, ratio, asAudible,
                // progress, completed.
                this.playThread.Start(new object[] { text, true, this.bSilence, this.bBeep, this.iSilenceRatio, true, progress, completed });
            }
        }

        /// <summary>
        /// Stops any asynchronous play.
        /// </summary>
        public void StopAsyncPlayText()
        {
            lock (this)
            {
                if (this.playThread == null || !this.playThread.IsAlive)
                {
                    return;
                }
                // Abort raises ThreadAbortException inside GenerateSpeech, whose catch invokes
                // completed with null.
                this.playThread.Abort();
                // Clearing the field lets the next PlayTextAsync start a new thread without
                // waiting for the aborted one to finish.
                this.playThread = null;
            }
        }

        /// <summary>
        /// Gets the text given as one sentence.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>One sentence.</returns>
        /// <exception cref="System.Exception">Is thrown when conversion or render failes.</exception>
        /// <exception cref="System.ArgumentNullException">Is thrown when the text is empty.</exception>
        public Sentence GetAsOneSentence(string text)
        {
            Sentence[] ret = null;
            // Signalled by the completion callback on the worker thread; WaitOne blocks the caller
            // until then.
            ManualResetEvent wait = new ManualResetEvent(false);

            this.GetAsOneSentenceAsync(text, null,
                delegate(TextToSpeech.SpeechCompletedEventArgs args)
                {
                    // The worker passes null on failure and null Sentences on abort, so in both
                    // cases ret stays null and null is returned.
                    ret = args != null ? args.Sentences : null;
                    wait.Set();
                });
            wait.WaitOne();
            // With asSentences false the worker collapses the result into one Sentence holding the
            // whole text, the combined file and the total duration, so only index 0 is needed.
            if (ret == null || ret.Length == 0)
            {
                return null;
            }
            return ret[0];
        }

        /// <summary>
        /// Gets the text given as one sentence asynchronously.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="progress">Progress event.</param>
        /// <param name="completed">Completed event.</param>
        /// <exception cref="System.Exception">Is thrown when conversion or render failes.</exception>
        /// <exception cref="System.ArgumentNullException">Is thrown when the text is empty.</exception>
        public void GetAsOneSentenceAsync(string text, SpeechProgressHandler progress, SpeechCompletedHandler completed)
        {
            // The completion handler is the only way results come back, so it is required here,
            // unlike in PlayTextAsync.
            if (completed == null)
            {
                throw new ArgumentNullException("SpeechCompletedHandler");
            }
            // Each call starts its own thread without storing it, so several conversions can run
            // at once and StopAsyncPlayText does not reach them.
            Thread thread = new Thread(new ParameterizedThreadStart(GenerateSpeech));
            thread.IsBackground = true;
            thread.Name = "TTS";
            // Renders to files (asAudible false) and keeps sentences merged (asSentences false),
            // so the result is a single Sentence.
            thread.Start(new object[] { text, false, this.bSilence, this.bBeep, this.iSilenceRatio, false, progress, completed });
        }

        /// <summary>
        /// Gets the text given as separate sentences.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Single sentences.</returns>
        /// <exception cref="System.Exception">Is thrown when conversion or render failes.</exception>
        /// <exception cref="System.ArgumentNullException">Is thrown when the text is empty.</exception>
        public Sentence[] GetAsSeparateSentences(string text)
        {
            Sentence[] ret = null;
            ManualResetEvent wait = new ManualResetEvent(false);
            this.GetAsSeparateSentencesAsync(text,
                null,
                delegate(TextToSpeech.SpeechCompletedEventArgs args)
                {
                    ret = args != null ? args.Sentences : null;
                    wait.Set();
                });
            wait.WaitOne();
            // Null after a failure or an abort; otherwise one Sentence per split piece, where only
            // the first carries FileName pointing at the combined WAV and every StartTime is an
            // offset into it.
            return ret;
        }

        /// <summary>
        /// Gets the text given as separate sentences asynchronously.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="progress">Progress event.</param>
        /// <param name="completed">Completed event.</param>
        /// <exception cref="System.Exception">Is thrown when conversion or render failes.</exception>
        /// <exception cref="System.ArgumentNullException">Is thrown when the text is empty.</exception>
        public void GetAsSeparateSentencesAsync(string text, SpeechProgressHandler progress, SpeechCompletedHandler completed)
        {
            if (completed == null)
            {
                throw new ArgumentNullException("SpeechCompletedHandler");
            }
            Thread thread = new Thread(new ParameterizedThreadStart(GenerateSpeech));
            thread.IsBackground = true;
            thread.Name = "TTS";
            // asSentences true keeps every split piece as its own Sentence; the audio is still
            // merged into one file.
            thread.Start(new object[] { text, true, this.bSilence, this.bBeep, this.iSilenceRatio, false, progress, completed });
        }

        /// <summary>
        /// Backend function for converting the text to sentences.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="asSentences">Wheter to keep the text splitted as separate sentences.</param>
        /// <param name="silence">Wheter to insert silence.</param>
        /// <param name="beep">Wheter to insert beep.</param>
        /// <param name="beepRatio">The beep ratio.</param>
        /// <param name="asAudible">Wheter to render audible.</param>
        /// <param name="progress">Progress event handler.</param>
        /// <param name="completed">Completed event handler.</param>
        /// <exception cref="System.SystemException">Is thrown when conversion or render failes.</exception>
        private void GenerateSpeech(string text, bool asSentences, bool silence, bool beep, int beepRatio, bool asAudible, SpeechProgressHandler progress, SpeechCompletedHandler completed)
        {
            // Packs the typed parameters into the same eight-entry array the thread entry point
            // expects, so the synchronous path shares the unpacking code.
            this.GenerateSpeech(new object[] { text, asSentences, silence, beep, beepRatio, asAudible, progress, completed });
        }

        /// <summary>
        /// Actual converter.
        /// </summary>
        /// <param name="arg">Arguments.</param>
        /// <exception cref="System.SystemException">Is thrown when conversion or render failes.</exception>
        private void GenerateSpeech(object arg)
        {
            if (arg == null)
            {
                throw new ArgumentNullException("Arguments");
            }
            object[] args = arg as object[];
            if (args == null)
            {
                throw new InvalidCastException("Arguments must be object array");
            }
            // The layout is fixed; each entry is cast to its expected type below, and a wrongly
            // typed boxed value throws on the unboxing cast.
            if (args.Length != 8)
            {
                throw new InvalidOperationException("Argument array must be 5 in length");
            }
            string text = args[0] as string;
            bool asSentences = (bool)args[1];
            bool silence = (bool)args[2];
            bool beep = (bool)args[3];
            int beepRatio = (int)args[4];
            bool asAudible = (bool)args[5];
            SpeechProgressHandler progress = args[6] as SpeechProgressHandler;
            SpeechCompletedHandler completed = args[7] as SpeechCompletedHandler;

            // Times the Speak call in audible mode, since the extra pause there is derived from
            // how long speaking took.
            Stopwatch sw = new Stopwatch();

            // Splitting and voice activation sit before the try block, so an exception from them
            // does not reach the completed callback.
            string[] sentences = this.GetSentences(text);
            List<Sentence> result = new List<Sentence>();

            if (progress != null)
            {
                // Reports 0 of N before anything is spoken; N is the count of split pieces.
                progress(new SpeechProgressEventArgs(text, 0, sentences.Length));
            }

            // Each conversion activates a fresh SpVoice with the voice's Id and Rate.
            SpVoice vc = this.Voice.Activate();
            if (!asAudible)
            {
                // A memory stream keeps the voice off the audio device until the per-sentence file
                // stream replaces it.
                vc.AudioOutputStream = new SpMemoryStream();
            }

            // Running timeline position in milliseconds, advanced by each speech, silence and beep
            // piece; the StartTimes derived from it are later recomputed from actual file lengths
            // in CombineAudioSentencesToSingleWavFile.
            int startposms = 0;
            try
            {
                bool abort = false;
                // abort is set only from the progress handler, so the loop stops between
                // sentences, after the current one has been spoken and its pieces recorded.
                for (int i = 0; i < sentences.Length && abort == false; i++)
                {
                    Sentence sentence = null;
                    string file = Path.ChangeExtension(Path.GetTempPath() + "Speech_" + Path.GetRandomFileName(), ".WAV");
                    if (!asAudible)
                    {
                        SpFileStream outstream = new SpFileStream();
                        // The format is fixed to 44.1 kHz 16-bit stereo so speech pieces match the
                        // silence pieces and the header written by WriteAudioDataSets, which lets
                        // the raw data blocks be concatenated.
                        outstream.Format.Type = SpeechAudioFormatType.SAFT44kHz16BitStereo;
                        outstream.Open(file, SpeechStreamFileMode.SSFMCreateForWrite, false);
                        vc.AudioOutputStream = outstream;

                        sentence = new Sentence();
                        if (i == 0)
                        {
                            // The first sentence gets 2000 ms of leading silence (ratio 100),
                            // added to SubAudioFiles before its speech file so it plays first; its
                            // Duration is overwritten below, so only startposms and the audio keep
                            // this pause.
                            this.MakeSilence(100, ref startposms, sentence, 2000);
                        }
                        sentence.SubAudioFiles.Add(file);
                        sentence.Text = sentences[i];
                    }
                    if (asAudible)
                    {
                        sw.Reset();
                        sw.Start();
                    }
                    // With SVSFDefault the call is synchronous, so the stopwatch and the file
                    // close below see a finished utterance.
                    vc.Speak(sentences[i], SpeechVoiceSpeakFlags.SVSFDefault);
                    if (asAudible)
                    {
                        sw.Stop();
                        // One-second pauses bracket the optional 500 ms beep, matching the 1000 ms
                        // silence pieces written in file mode.
                        Thread.Sleep(1000);
                        if (beep)
                        {
                            Console.Beep(880, 500);
                        }
                        Thread.Sleep(1000);
                        if (silence)
                        {
                            // Example: speaking took 2000 ms and the ratio is 150, so the thread
                            // sleeps 2000 × 1.5 = 3000 ms.
                            Thread.Sleep((int)((double)sw.ElapsedMilliseconds * (beepRatio / 100.0)));
                        }
                    }
                    if (!asAudible)
                    {
                        ((ISpeechFileStream)vc.AudioOutputStream).Close();
                        byte[] data = null;
                        // Reads the closed file back to get its length in milliseconds from the
                        // data chunk size; the bytes are not used here and are read again when
                        // combining.
                        int len = this.GetAudioData(file, out data);
                        sentence.StartTime = new TimeSpan(0, 0, 0, 0, startposms);
                        // Duration starts as the speech length only; the MakeSilence and MakeBeep
                        // calls below add their pieces to it.
                        sentence.Duration = new TimeSpan(0, 0, 0, 0, len);
                        startposms += len;
                        result.Add(sentence);

                        // After each sentence come 1000 ms of silence, an optional beep, another
                        // 1000 ms and optionally len × ratio/100 ms; e.g. a 1500 ms sentence with
                        // beep and ratio 150 gets Duration 1500 + 1000 + 500 + 1000 + 2250 = 6250
                        // ms.
                        this.MakeSilence(100, ref startposms, sentence, 1000);
                        if (beep)
                        {
                            startposms = TextToSpeech.MakeBeep(startposms, sentence);
                        }

                        this.MakeSilence(100, ref startposms, sentence, 1000);
                        if (silence)
                        {
                            this.MakeSilence(beepRatio, ref startposms, sentence, len);
                        }
                    }
                    if (progress != null)
                    {
                        SpeechProgressEventArgs args2 = new SpeechProgressEventArgs(text, i + 1, sentences.Length);
                        progress(args2);
                        // The handler signals abort by setting Abort on the same instance it
                        // received, which is read back here once the call returns.
                        if (args2.Abort)
                        {
                            abort = true;
                        }
                    }
                }
                if (!asSentences && !asAudible)
                {
                    // Merged output gets 2000 ms of trailing silence on the last sentence; with
                    // asSentences true no trailing pause is added.
                    this.MakeSilence(100, ref startposms, result[result.Count - 1], 2000);
                }
                if (!asAudible)
                {
                    // Reads, concatenates and deletes every piece and recomputes each StartTime;
                    // in audible mode result stays empty, so completed receives an empty array.
                    this.CombineAudioSentencesToSingleWavFile(result);
                }
                if (!asSentences && !asAudible)
                {
                    // Must follow the combine step, since it keeps only result[0], which by then
                    // holds the combined FileName and the total Duration.
                    TextToSpeech.MakeSingleSentence(text, result);
                }
                var e = new SpeechCompletedEventArgs(text, result.ToArray());
                if (abort)
                {
                    // On abort the audio is still combined, but the sentences are dropped and only
                    // Aborted tells the handler why.
                    e.Sentences = null;
                    e.Aborted = abort;
                }
                if (completed != null)
                {
                    completed(e);
                }
            }
            catch (ThreadAbortException)
            {
                // Abort from StopAsyncPlayText lands here; the runtime re-raises
                // ThreadAbortException after this block, ending the thread.
                if (completed != null)
                {
                    completed(null);
                }
            }
            catch (Exception)
            {
                // Any other failure, such as a temp file that cannot be opened, is reported as a
                // null argument rather than an exception, so handlers must check for null.
                if (completed != null)
                {
                    completed(null);
                }
            }
        }

        /// <summary>
        /// Makes a beep sound into the given sentence.
        /// </summary>
        /// <param name="startposms">Start position.</param>
        /// <param name="s">Sentence.</param>
        /// <returns>New start position.</returns>
        private static int MakeBeep(int startposms, Sentence s)
        {
            // The beep WAV is looked up next to the entry assembly and copied, so
            // CombineAudioSentencesToSingleWavFile can delete every piece without touching the
            // source.
            string beep = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" + "880.WAV";
            string file = Path.ChangeExtension(Path.GetTempPath() + "Speech_" + Path.GetRandomFileName(), ".WAV");
            try
            {
                // A failed copy is ignored, but its path is still added below; opening it later
                // throws, which GenerateSpeech turns into a null completion.
                File.Copy(beep, file, true);
            }
            catch
            {
            }
            s.SubAudioFiles.Add(file);
            // The 500 ms added to Duration and the timeline matches the audible beep length;
            // StartTimes are later measured from the copied file's actual data.
            s.Duration = new TimeSpan(0, 0, 0, 0, 500 + (int)s.Duration.TotalMilliseconds);
            startposms += 500;
            return startposms;
        }

        /// <summary>
        /// Writes a silence piece of lenms × ratio/100 milliseconds to a new temp file, appends it
        /// to the sentence's pieces and advances both the sentence's Duration and the timeline.
        /// Example: ratio 150 and lenms 2000 give 3000 ms. The fraction is dropped when added, so a
        /// 3.6 ms piece counts as 3 ms.
        /// </summary>
        private void MakeSilence(int iSilenceRatio, ref int startposms, Sentence s, int lenms)
        {
            string file = Path.ChangeExtension(Path.GetTempPath() + "Speech_" + Path.GetRandomFileName(), ".WAV");
            double silence = lenms * (iSilenceRatio / 100.0);
            this.WriteSilenceAudioData(file, silence);
            s.SubAudioFiles.Add(file);
            s.Duration = new TimeSpan(0, 0, 0, 0, (int)silence + (int)s.Duration.TotalMilliseconds);
            startposms = startposms + (int)silence;
        }

        /// <summary>
        /// Folds a merged result into one Sentence: the first keeps its combined file and total
        /// duration and takes the whole input text, and the rest are removed. With a single entry
        /// RemoveRange removes nothing.
        /// </summary>
        private static void MakeSingleSentence(string text, List<Sentence> result)
        {
            result[0].Text = text;
            result.RemoveRange(1, result.Count - 1);
        }

        /// <summary>
        /// Walks sentences and their pieces in order, reading each WAV's data block and summing its
        /// measured length; each StartTime is the total before that sentence's first piece.
        /// Example: if sentence 1's pieces measure 2000, 1500, 1000 and 1000 ms, sentence 2 starts
        /// at 5500 ms. All blocks go into one file, whose path and total length are given to the
        /// first sentence only.
        /// </summary>
        private void CombineAudioSentencesToSingleWavFile(List<Sentence> result)
        {
            List<byte[]> data = new List<byte[]>();
            int startposms = 0;
            foreach (Sentence s in result)
            {
                s.StartTime = new TimeSpan(0, 0, 0, 0, startposms);
                foreach (string file in s.SubAudioFiles)
                {
                    byte[] ba = null;
                    // GetAudioData truncates each piece to whole milliseconds, so a StartTime can
                    // trail the true audio position by up to one millisecond per preceding piece.
                    startposms += this.GetAudioData(file, out ba);
                    try
                    {
                        // Each piece is deleted once read; a failed delete is ignored and the file
                        // stays in the temp folder.
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                    data.Add(ba);
                }
                // Every sentence loses its file name here; only result[0] gets the combined path
                // below.
                s.FileName = "";
                s.SubAudioFiles.Clear();
            }
            string combined = Path.ChangeExtension(Path.GetTempPath() + "Speech_" + Path.GetRandomFileName(), ".WAV");
            this.WriteAudioDataSets(combined, data);
            result[0].FileName = combined;
            // result[0].Duration becomes the length of the whole combined audio, replacing its
            // per-sentence value; the other sentences keep theirs.
            result[0].Duration = new TimeSpan(0, 0, 0, 0, startposms);
        }

        /// <summary>
        /// Converts milliseconds to bytes at 44100 samples × 2 channels × 2 bytes = 176400 bytes
        /// per second, then rounds down to a multiple of 4 so only whole stereo frames are written.
        /// Example: 3 ms gives 529 bytes, trimmed to 528. The zero-filled buffer is silence in
        /// 16-bit PCM.
        /// </summary>
        private void WriteSilenceAudioData(string file, double lenms)
        {
            int len = (int)((lenms / 1000) * (44100 * 2 * (16 / 8)));
            len = len - (len % 4);

            this.WriteAudioData(file, new byte[len]);
        }

        /// <summary>
        /// Writes a 44-byte PCM WAV header (RIFF, WAVE, a 16-byte fmt chunk, data) followed by the
        /// samples; BitConverter emits fields in the machine's byte order.
        /// </summary>
        private void WriteAudioData(string file, byte[] data)
        {
            FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write);
            byte[] bfr = null;

            bfr = Encoding.ASCII.GetBytes("RIFF");
            fs.Write(bfr, 0, bfr.Length);

            // The RIFF size counts everything after its own 8 bytes, i.e. 36 header bytes plus the
            // data; 176400 data bytes give 176436.
            bfr = BitConverter.GetBytes((44 + data.Length) - 8);
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("WAVE");
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("fmt ");
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(16);
            fs.Write(bfr, 0, bfr.Length);

            // Format 1 is PCM; with 2 channels at 44100 Hz and 16 bits, the byte rate is 44100 × 4
            // = 176400 and the block align is 4.
            bfr = BitConverter.GetBytes((short)1);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)2);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(44100);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(176400);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)4);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)16);
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("data");
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(data.Length);
            fs.Write(bfr, 0, bfr.Length);

            fs.Write(data, 0, data.Length);

            fs.Flush();
            fs.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Writes the same header as WriteAudioData, but its sizes cover the sum of all blocks,
        /// which follow back to back in list order. The header states one format for everything, so
        /// each block must be 44.1 kHz 16-bit stereo PCM to play at the right speed.
        /// </summary>
        private void WriteAudioDataSets(string file, List<byte[]> dataSets)
        {
            int total = 0;
            foreach (byte[] data in dataSets)
            {
                total += data.Length;
            }
            FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write);
            byte[] bfr = null;

            bfr = Encoding.ASCII.GetBytes("RIFF");
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((44 + total) - 8);
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("WAVE");
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("fmt ");
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(16);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)1);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)2);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(44100);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(176400);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)4);
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes((short)16);
            fs.Write(bfr, 0, bfr.Length);

            bfr = Encoding.ASCII.GetBytes("data");
            fs.Write(bfr, 0, bfr.Length);

            bfr = BitConverter.GetBytes(total);
            fs.Write(bfr, 0, bfr.Length);

            foreach (byte[] data in dataSets)
            {
                fs.Write(data, 0, data.Length);
            }

            fs.Flush();
            fs.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Expects the fmt chunk right after the RIFF header and the data chunk right after fmt; it
        /// returns the data bytes through data and their length in milliseconds. The chunk IDs are
        /// read but not checked.
        /// </summary>
        private int GetAudioData(string filename, out byte[] data)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);

            char[] chID = new char[4];
            int fileSize;
            char[] wav = new char[4];
            char[] fmt = new char[4];
            int fmtSize;
            int fmtFormatID;
            short fmtChannels;
            int fmtSampleRate;
            int fmtBytesPerSec;
            short fmtBlockAlign;
            short fmtBitsPerSample;
            char[] dataID = new char[4];
            int dataSize;

            byte[] bytes = new byte[4];

            fs.Read(bytes, 0, 4);
            chID = Encoding.ASCII.GetString(bytes).ToCharArray(0, 4);
            fs.Read(bytes, 0, 4);
            fileSize = BitConverter.ToInt32(bytes, 0);
            fs.Read(bytes, 0, 4);
            wav = Encoding.ASCII.GetString(bytes).ToCharArray(0, 4);

            fs.Read(bytes, 0, 4);
            fmt = Encoding.ASCII.GetString(bytes).ToCharArray(0, 4);
            fs.Read(bytes, 0, 4);
            fmtSize = BitConverter.ToInt32(bytes, 0);
            fs.Read(bytes, 0, 2);
            // ToInt16 uses only the first two bytes, so bytes left over from the previous 4-byte
            // read do not affect the 2-byte fields.
            fmtFormatID = BitConverter.ToInt16(bytes, 0);
            fs.Read(bytes, 0, 2);
            fmtChannels = BitConverter.ToInt16(bytes, 0);
            fs.Read(bytes, 0, 4);
            fmtSampleRate = BitConverter.ToInt32(bytes, 0);
            fs.Read(bytes, 0, 4);
            fmtBytesPerSec = BitConverter.ToInt32(bytes, 0);
            fs.Read(bytes, 0, 2);
            fmtBlockAlign = BitConverter.ToInt16(bytes, 0);
            fs.Read(bytes, 0, 2);
            fmtBitsPerSample = BitConverter.ToInt16(bytes, 0);

            // A fmt chunk longer than 16 bytes carries extra fields; e.g. a size of 18 skips 2
            // bytes to reach the data chunk header.
            int pos = fmtSize - 16;
            if (pos > 0)
            {
                fs.Seek(pos, SeekOrigin.Current);
            }

            fs.Read(bytes, 0, 4);
            dataID = Encoding.ASCII.GetString(bytes).ToCharArray(0, 4);
            fs.Read(bytes, 0, 4);
            dataSize = BitConverter.ToInt32(bytes, 0);
            data = new byte[dataSize];
            fs.Read(data, 0, dataSize);
            fs.Close();
            fs.Dispose();

            // Converts bytes to frames, then to milliseconds, with integer division: 176400 bytes,
            // 2 channels, 16 bits and 44100 Hz give 176400 / 2 / 2 = 44100 frames, × 1000 / 44100
            // = 1000 ms.
            return ((((dataSize / fmtChannels) / (fmtBitsPerSample / 8)) * 1000) / fmtSampleRate);
        }

        /// <summary>
        /// Regex.Split returns the whole text as one piece when nothing matches, includes captured
        /// groups as pieces, and yields an empty piece where a match sits at either end; each
        /// piece, empty or not, becomes a spoken sentence. A null text throws.
        /// </summary>
        private string[] GetSentences(string text)
        {
            Regex rx = new Regex(voice.SentenceSplitReqexp);
            return rx.Split(text);
        }

        /// <summary>
        /// Progress event delegate.
        /// </summary>
        /// <param name="args">Arguments.</param>
        public delegate void SpeechProgressHandler(SpeechProgressEventArgs args);

        /// <summary>
        /// Completed event delegate.
        /// </summary>
        /// <param name="args">Arguments.</param>
        public delegate void SpeechCompletedHandler(SpeechCompletedEventArgs args);

        /// <summary>
        /// Passed to the progress handler before the first sentence and after each one; setting
        /// Abort stops the loop once the current sentence is done.
        /// </summary>
        public class SpeechProgressEventArgs : EventArgs
        {
            public string Text;
            /// <summary>
            /// CurrentSentence counts finished sentences: 0 at the start, then 1 through
            /// TotalSentences.
            /// </summary>
            public int CurrentSentence, TotalSentences;
            public bool Abort = false;

            public SpeechProgressEventArgs(string text, int current, int total)
            {
                this.Text = text;
                this.CurrentSentence = current;
                this.TotalSentences = total;
            }
        }
        /// <summary>
        /// Delivered when a conversion ends normally or through a progress abort; Sentences is null
        /// when Aborted is true. After an exception or a thread abort the handler receives null
        /// instead of an instance.
        /// </summary>
        public class SpeechCompletedEventArgs : EventArgs
        {
            public string Text;
            public Sentence[] Sentences;
            public bool Aborted = false;

            public SpeechCompletedEventArgs(string text, Sentence[] sentences)
            {
                this.Text = text;
                this.Sentences = sentences;
            }
        }    
    }

/// <summary>
/// Text to speech things.
/// </summary>
    public class TTSSetting
    {
        /// <summary>
        /// Text.
        /// </summary>
        public string Text;

        /// <summary>
        /// Whether to insert bookmarks.
        /// </summary>
        public bool Bookmarks;

        /// <summary>
        /// Whether to Add Subtitles.
        /// </summary>
        public bool Subtitles;

        /// <summary>
        /// Whether to insert beep.
        /// </summary>
        public bool Beep;

        /// <summary>
        /// Whether to insert silence.
        /// </summary>
        public bool Silence;

        /// <summary>
        /// Silence factor.
        /// </summary>
        public int SilenceFactor=150;

        /// <summary>
        /// Playback rate.
        /// </summary>
        public int PlaybackRate;

        /// <summary>
        /// Voice name.
        /// </summary>
        public string Voice;
    }
}
