// Stand-in for the generated SOAP client of the vendor's activation web service (DataExchangeService),
// which cannot be had. It holds no tokens, installations or user accounts, so it answers every call
// the way the service answers for a token or installation it does not know: it refuses, and it
// never activates, binds or returns a licence.
using System.Net;

namespace Pridelio.ActivationTool.Web.Service
{
    /// <summary>
    /// One licence of a reply: the signed licence XML and its installation id.
    /// </summary>
    public class InstallationLicense
    {
        public string License;
        public int InstallationID;
    }

    /// <summary>
    /// The reply of every web method.
    /// </summary>
    public class LicensesResult
    {
        public bool ResultValue;
        public int ErrorCode;
        public int ErrorSubCode;
        public string ErrorMessage;
        public InstallationLicense[] Licenses;
    }

    public class DataExchangeService
    {
        /// <summary>
        /// The stand-in answers in the process; it makes no call to the url.
        /// </summary>
        public DataExchangeService(string url)
        {
        }

        public IWebProxy Proxy { get; set; }

        public LicensesResult Activate(string wsUser, string wsPassword, string token, string machineId)
        {
            return UnknownToken();
        }

        public LicensesResult Reactivate(string wsUser, string wsPassword, string token, string machineId)
        {
            return UnknownToken();
        }

        public LicensesResult GetInstallationId(string wsUser, string wsPassword, string token, string machineId)
        {
            return UnknownToken();
        }

        public LicensesResult Cancel(string wsUser, string wsPassword, string token, string machineId)
        {
            return UnknownToken();
        }

        public LicensesResult GetAll(string wsUser, string wsPassword, string machineId, string[] swids)
        {
            return UnknownInstallation();
        }

        public LicensesResult CancelAll(string wsUser, string wsPassword, string machineId, string[] swids)
        {
            return UnknownInstallation();
        }

        public LicensesResult Bind(string wsUser, string wsPassword, string userEmail, string userPassword, int installationId, string[] swids)
        {
            return UnknownInstallation();
        }

        /// <summary>
        /// The service answers.
        /// </summary>
        public LicensesResult CheckConnection(string wsUser, string wsPassword)
        {
            return new LicensesResult { ResultValue = true };
        }

        // 1/101: token doesn't exist.
        private static LicensesResult UnknownToken()
        {
            return new LicensesResult { ResultValue = false, ErrorCode = 1, ErrorSubCode = 101, ErrorMessage = "Token doesn't exist." };
        }

        // 2/201: installation doesn't exist (this machine has no activation).
        private static LicensesResult UnknownInstallation()
        {
            return new LicensesResult { ResultValue = false, ErrorCode = 2, ErrorSubCode = 201, ErrorMessage = "Installation doesn't exist." };
        }
    }
}
