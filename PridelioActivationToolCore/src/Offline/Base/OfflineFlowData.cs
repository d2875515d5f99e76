/*
 * Holds the state shared by the steps of the offline flow: the owner window, the helpers for
 * validation, encryption, licences, installations and processes, and values that steps fill in or
 * read. For example, AskTokenProcess sets Token, AskInstallationIdProcess sets InstallationIds,
 * and the request steps copy the machine id, process type, token and SWIDs into the request file.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Pridelio.Shared;
using System.Security.Cryptography.Xml;
namespace Pridelio.ActivationTool.Core.Offline.Base
{
    class OfflineFlowData
    {
        #region Properties
        public Form UiOwner { get; set; }
        public string ClientMachineId { get; set; }
        public object InputData { get; set; }
        public IApplicationSharedAction CommunicationPoint { get; set; }
        public ValidationHelper Validation { get; set; }
        public XmlRsaManager XmlRsaManager { get; set; }
        public LicenseHelper LicenseHelper { get; set; }
        public InstallationHelper InstallationHelper { get; set; }
        public ProcessesHelper ProcessHelper { get; set; }
        public string Token { get; set; }
        public int[] InstallationIds { get; set; }
        public string[] SWIDs { get; set; }
        public LicenseProcessType ProcessType { get; set; }
        public List<int> AllInstallations { get; set; }
        #endregion Properties
    }
}
