// Stands in for SAPI 5's voice (SpVoice, ISpeechVoice of the SpeechLib COM interop) and for the
// speech engine behind it. It has three voices of its own. Speak renders the text as PCM of a
// plausible length: each character takes 70 ms at rate 0 (about 150 words a minute), and each step
// of the rate (-10..10) speeds it up or slows it down as SAPI does, up to three times at 10. Letters
// and digits sound as a voiced tone at the voice's pitch, other characters are silent. Spoken to the
// default output (no output stream set), it takes that time and plays nothing.
using System;
using System.Linq;
using System.Threading;

namespace SpeechLib
{
    public interface ISpeechVoice
    {
        ISpeechObjectToken Voice { get; set; }
        int Rate { get; set; }
        ISpeechBaseStream AudioOutputStream { get; set; }
        ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "");
        int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);
    }

    public class SpVoice : ISpeechVoice
    {
        const double MsPerCharacter = 70;

        static readonly SpObjectToken[] Installed =
        {
            new SpObjectToken("StandIn_enUS_F", "Stand-in Voice (English, US, female)", "409", "Female", 210),
            new SpObjectToken("StandIn_enGB_M", "Stand-in Voice (English, UK, male)", "809", "Male", 120),
            new SpObjectToken("StandIn_deDE_F", "Stand-in Voice (German, female)", "407", "Female", 200),
        };

        public ISpeechObjectToken Voice { get; set; } = Installed[0];

        public int Rate { get; set; }

        // Null speaks to the default audio output.
        public ISpeechBaseStream AudioOutputStream { get; set; }

        public ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "")
        {
            return new SpObjectTokens(Installed.Where(t => t.Matches(RequiredAttributes)));
        }

        public int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault)
        {
            string text = Text ?? "";
            double msPerCharacter = MsPerCharacter / Math.Pow(3, Rate / 10.0);
            if (AudioOutputStream == null)
            {
                Thread.Sleep((int)(text.Length * msPerCharacter));
                return 1;
            }
            SpAudioFormat format = AudioOutputStream.Format;
            double pitch = Voice is SpObjectToken token ? token.Pitch : 150;
            int perCharacter = (int)(format.SamplesPerSec * msPerCharacter / 1000);
            byte[] pcm = new byte[text.Length * perCharacter * format.BlockAlign];
            int pos = 0;
            for (int c = 0; c < text.Length; c++)
            {
                bool voiced = char.IsLetterOrDigit(text[c]);
                for (int i = 0; i < perCharacter; i++)
                {
                    // A tone with its second harmonic, faded in and out over the character.
                    double t = (double)i / format.SamplesPerSec;
                    double envelope = Math.Sin(Math.PI * i / perCharacter);
                    double value = voiced ? 0.3 * envelope * (Math.Sin(2 * Math.PI * pitch * t) + 0.5 * Math.Sin(4 * Math.PI * pitch * t)) / 1.5 : 0;
                    for (int ch = 0; ch < format.Channels; ch++)
                    {
                        if (format.BitsPerSample == 16)
                        {
                            short s = (short)(value * short.MaxValue);
                            pcm[pos++] = (byte)s;
                            pcm[pos++] = (byte)(s >> 8);
                        }
                        else
                        {
                            pcm[pos++] = (byte)(128 + value * 127);
                        }
                    }
                }
            }
            AudioOutputStream.Write(pcm);
            return 1;
        }
    }
}
