// Stands in for SAPI 5's voice tokens (ISpeechObjectToken, ISpeechObjectTokens of the SpeechLib COM
// interop). Windows lists the installed voices from the registry; this stand-in has a few voices of
// its own (see SpVoice), each a token with an id, a description and attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SpeechLib
{
    public interface ISpeechObjectToken
    {
        string Id { get; }
        string GetDescription(int Locale = 0);
        string GetAttribute(string AttributeName);
    }

    public interface ISpeechObjectTokens
    {
        int Count { get; }
        ISpeechObjectToken Item(int Index);
    }

    public class SpObjectToken : ISpeechObjectToken
    {
        const string Category = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Speech\Voices\Tokens\";
        readonly Dictionary<string, string> attributes;

        // The voice's speaking pitch in Hz, which the renderer uses.
        internal readonly double Pitch;

        internal SpObjectToken(string key, string name, string language, string gender, double pitch)
        {
            Id = Category + key;
            Pitch = pitch;
            attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Name", name }, { "Language", language }, { "Gender", gender }, { "Age", "Adult" }
            };
        }

        public string Id { get; }

        public string GetDescription(int Locale = 0)
        {
            return attributes["Name"];
        }

        // SAPI answers an attribute the token does not have with an empty string.
        public string GetAttribute(string AttributeName)
        {
            string value;
            return attributes.TryGetValue(AttributeName, out value) ? value : "";
        }

        // Matches SAPI's "Name=Value;Name=Value" attribute strings; an empty string matches all.
        internal bool Matches(string required)
        {
            return (required ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Split('='))
                .All(a => string.Equals(GetAttribute(a[0].Trim()), a.Length > 1 ? a[1].Trim() : "", StringComparison.OrdinalIgnoreCase));
        }
    }

    public class SpObjectTokens : ISpeechObjectTokens
    {
        readonly List<ISpeechObjectToken> tokens;

        internal SpObjectTokens(IEnumerable<ISpeechObjectToken> tokens)
        {
            this.tokens = tokens.ToList();
        }

        public int Count
        {
            get { return tokens.Count; }
        }

        public ISpeechObjectToken Item(int Index)
        {
            return tokens[Index];
        }
    }
}
