/*
 * Thrown by Storage for a malformed mixer file; LoadSettings rewraps it with the file name.
 */
using MixerControl;
using System;

namespace MixerControl
{
    public class XmlParseException : Exception
    {
        public XmlParseException(string message) : base(message)
        {
        }
    }
}
