/*
 * Lists the SAPI voices installed on the machine and turns each into a Voice with its id,
 * language, name and a sentence-splitting regex. The regex comes from a file in a TTS folder
 * beside the executable, named after the IETF tag of the culture whose LCID matches the voice's
 * language. The en-US file is the fallback. Voices whose language cannot be parsed are logged and
 * left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Logger;
using SpeechLib;
using System.Globalization;
using System.Windows.Forms;
using System.IO;

namespace Pridelio.Speech
{
    #region Language providers
	/// <summary>
	/// Voice provider.
	/// </summary>
	public class DefaultVoiceProvider
	{
		public DefaultVoiceProvider()
		{
		}
		#region Public methods
		public Voice[] GetAvailableVoices()
		{
			List<Voice> _voices=new List<Voice>();
			SpeechLib.ISpeechObjectTokens _tockens=((SpeechLib.ISpeechVoice)(new SpeechLib.SpVoice())).GetVoices("","");
			for(int i=0;i<_tockens.Count;i++)
			{
				Voice _voice=new Voice();
				_voice.Id=_tockens.Item(i).Id;
				_voice.Language=_tockens.Item(i).GetAttribute("LANGUAGE");
				try
				{
					// If reading the description raises a COMException, the raw LANGUAGE string is
					// used as the name instead.
					_voice.Name=((SpeechLib.ISpeechObjectToken)_tockens.Item(i)).GetDescription(0);
				}
				catch(System.Runtime.InteropServices.COMException)
				{
					_voice.Name=_voice.Language;
				}
				_voice.Rate=0;
                Int32 languageId;
                try
                {
                    // LANGUAGE may hold several semicolon-separated ids; only the first is read,
                    // as hexadecimal, so "409;9" gives 1033.
                    languageId = Convert.ToInt32(_voice.Language.Split(new Char[] { ';' })[0], 16);
                }
                catch 
                {
                    LoggerClient.Log.LogError("Pridelio_Speech", "LanguageId not possible get for " + _voice.Name + "!");
                    continue;
                }
                // This default is itself null when no en-US file is found.
                _voice.SentenceSplitReqexp = GetRegexForLanguage("en-US");
                // Only the first culture with a matching LCID is tried; the loop breaks whether or
                // not a file exists for it.
                foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    if (ci.LCID == languageId)
                    {
                        LoggerClient.Log.LogWarning("Pridelio_Speech", "Getting regex for " + _voice.Name + "(tag " + ci.IetfLanguageTag + ") languageId " + languageId);
                        String regexp = GetRegexForLanguage(ci.IetfLanguageTag);
                        if (regexp != null)
                        {
                            LoggerClient.Log.LogWarning("Pridelio_Speech", "Regex for languageId found: " + regexp);
                            _voice.SentenceSplitReqexp = regexp;
                            break;
                        }
                        LoggerClient.Log.LogWarning("Pridelio_Speech", "No Regex found. Using default regex: " + _voice.SentenceSplitReqexp);
                        break;
                    }
                }
				_voice.Provider=this;
				_voices.Add(_voice);
			}
			return _voices.ToArray();
		}
		#endregion
        #region helpers
        /// <summary>
        /// Returns the text of the first file whose name without extension equals lang, such as
        /// TTS\de-DE.txt for "de-DE". Returns null when nothing matches or the folder cannot be
        /// read.
        /// </summary>
        private String GetRegexForLanguage(String lang)
        {
            String langDir = Path.GetDirectoryName(Application.ExecutablePath) + "\\TTS";
            try
            {
                DirectoryInfo di = new DirectoryInfo(langDir);
                FileInfo[] filesInfos = di.GetFiles();
                foreach (FileInfo finf in filesInfos)
                {
                    // The comparison is case-sensitive.
                    if (Path.GetFileNameWithoutExtension(finf.Name) == lang)
                    {
                        return File.ReadAllText(finf.FullName);
                    }
                }
            }
            catch { }
            return null;
        }
        #endregion
    }
    #endregion
}
