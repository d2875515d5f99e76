using Pridelio.Shared;

namespace Pridelio.ActivationTool.Core.Offline.Base
{
    /// <summary>
    /// The content of an offline request file (.req), which the vendor answers with a licence or a
    /// cancellation.
    /// </summary>
    public class RequestFileData
    {
        public string ClientMachineId { get; set; }
        public LicenseProcessType ProcessType { get; set; }
        public string Token { get; set; }
        public string[] SWIDs { get; set; }
        public int[] InstallationIds { get; set; }
    }
}
