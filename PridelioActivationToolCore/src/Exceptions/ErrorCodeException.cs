using System;
using System.Globalization;

namespace Pridelio.ActivationTool.Exceptions
{
    /// <summary>
    /// A licensing failure with its error code and sub-code (for example 5/515, the XML signature
    /// did not verify); LicenseActivation lists the codes' texts.
    /// </summary>
    public class ErrorCodeException : Exception
    {
        public ErrorCodeException(int errorCode, int errorSubCode)
            : this(errorCode, errorSubCode, string.Format(CultureInfo.InvariantCulture, "Licensing error {0}/{1}.", errorCode, errorSubCode))
        {
        }

        public ErrorCodeException(int errorCode, int errorSubCode, string message)
            : this(errorCode, errorSubCode, message, null)
        {
        }

        public ErrorCodeException(int errorCode, int errorSubCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
            ErrorSubCode = errorSubCode;
        }

        public int ErrorCode { get; private set; }

        public int ErrorSubCode { get; private set; }
    }
}
