namespace Pridelio.Speech
{
    using System;
    using System.Runtime.InteropServices;
    using SpeechLib;

    /// <summary>
    /// Voice information.
    /// </summary>
    public class Voice
    {
        /// <summary>
        /// The data provider, null by default.
        /// </summary>
        internal DefaultVoiceProvider Provider;
        /// <summary>
        /// Voice ID.
        /// </summary>
        public string Id;
        /// <summary>
        /// Voice name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Language code.
        /// </summary>
        public string Language;
        /// <summary>
        /// The rate.
        /// </summary>
        public int Rate;
        /// <summary>
        ///Sentence split RegEx.
        /// </summary>
        public string SentenceSplitReqexp;

        internal Voice()
        {
            this.Provider = null;
        }

        internal Voice(DefaultVoiceProvider provider)
        {
            this.Provider = provider;
        }

        /// <summary>
        /// Creates a new SAPI SpVoice, selects the installed voice whose token Id matches Id and
        /// applies Rate. Returns null if no such voice is found, and GenerateSpeech then fails on
        /// the null.
        /// </summary>
        internal SpVoice Activate()
        {
            // SpVoice's coclass (CLSID 96749377-3391-11D2-9EE3-00C04F797396) is created through the
            // interop type: Mono has no COM class lookup by CLSID.
            SpVoice voice = new SpVoice();
            ISpeechObjectTokens tok = voice.GetVoices("", "");
            for (int cc = 0; cc < tok.Count; cc++)
            {
                if (tok.Item(cc).Id == this.Id)
                {
                    voice.Voice = tok.Item(cc);
                    voice.Rate = this.Rate;
                    return voice;
                }
            }
            return null;
        }

    }
}
