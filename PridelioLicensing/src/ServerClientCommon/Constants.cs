/*
 * Separator characters and a trial marker shared as constants for SWID text.
 */
namespace Pridelio.Licensing.ServerClientCommon
{
    class Constants
    {
        public const char SwidStringSeparator = '|';
        public const char SwidLicenseCountSeparator = '=';
        public const char SwidLicenseAvailCountSeparator = '/';
        public const string SwidTrialIdentifier = "[T#]";
    }
}
