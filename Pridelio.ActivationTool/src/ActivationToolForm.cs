using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Logger;
using Pridelio.ActivationTool.Core;
using Pridelio.ActivationTool.Core.Offline.Base;
using Pridelio.ActivationTool.Core.Offline.Processes;
using Pridelio.ActivationTool.Exceptions;
using Pridelio.ActivationTool.Extensions;
using Pridelio.ActivationTool.Properties;
using Pridelio.Shared;

namespace Pridelio.ActivationTool
{
    /// <summary>
    /// The activation tool. An application starts licence processes on it; it runs them through
    /// the core's ProcessesHelper (online, against the vendor's web service) or, when the service
    /// cannot be reached, through the core's offline steps (request file, licence file), and hands
    /// each process's result, marked Complete, to the application. A process runs to its end
    /// inside the call that starts it.
    /// </summary>
    public class ActivationToolForm : Form, IApplicationSharedAction
    {
        private const string LogId = "ActivationTool";

        private readonly IApplicationSharedAction application;
        private readonly ClientMachineIdHelper clientMachineIdHelper;
        private readonly InstallationHelper installationHelper;
        private readonly XmlRsaManager xmlRsaManager;
        private readonly LicenseHelper licenseHelper;
        private readonly ServiceHelper serviceHelper;
        private readonly ProcessesHelper processesHelper;
        private readonly Label status;

        /// <summary>
        /// Creates the tool for the application with the settings of the program that hosts it.
        /// </summary>
        public static ActivationToolForm CreateActivationToolInstance(IApplicationSharedAction application, NameValueCollection settings)
        {
            return new ActivationToolForm(application, new ConfigurationHelper(settings));
        }

        private ActivationToolForm(IApplicationSharedAction application, ConfigurationHelper configuration)
        {
            this.application = application;
            clientMachineIdHelper = new ClientMachineIdHelper();
            installationHelper = new InstallationHelper(configuration, new InstallationStorage());
            xmlRsaManager = new XmlRsaManager();
            licenseHelper = new LicenseHelper(new LicenseStorage(), configuration, xmlRsaManager, clientMachineIdHelper, installationHelper);
            serviceHelper = new ServiceHelper(configuration);
            processesHelper = new ProcessesHelper(serviceHelper, clientMachineIdHelper, installationHelper, licenseHelper, configuration);

            Text = "Activation Tool";
            ClientSize = new Size(360, 80);
            StartPosition = FormStartPosition.CenterScreen;
            status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(status);
        }

        public void PerformGenericValidation()
        {
            Begin(LicenseProcessType.GenericValidation);
            Finish(processesHelper.HandleGenericValidation());
        }

        public void StartUpdateLicensesProcess()
        {
            Begin(LicenseProcessType.UpdateLicenses);
            Finish(processesHelper.HandleUpdateLicenses(application.GetSWIDs()));
        }

        public void StartActivationProcess(string[] swids, string languageId)
        {
            Begin(LicenseProcessType.Activation);
            if (serviceHelper.CheckConnection())
                AskText(LicenseProcessType.Activation, Resources.EnterTokenMessageText, false, token => Finish(processesHelper.HandleActivation(token)));
            else
                RunOffline(LicenseProcessType.Activation, swids, new ActivationLicenseProcess(new AskTokenProcess(Resources.EnterTokenMessageText, new ActivationRequestProcess())));
        }

        public void StartReactivationProcess(string[] swids, string languageId)
        {
            Begin(LicenseProcessType.Reactivation);
            if (serviceHelper.CheckConnection())
                AskText(LicenseProcessType.Reactivation, Resources.EnterTokenMessageText, false, token => Finish(processesHelper.HandleReactivation(token)));
            else
                RunOffline(LicenseProcessType.Reactivation, swids, new ReactivationLicenseProcess(new AskTokenProcess(Resources.EnterTokenMessageText, new ReactivationRequestProcess())));
        }

        public void StartCancellationProcess(string[] swids, string languageId)
        {
            Begin(LicenseProcessType.Cancellation);
            if (serviceHelper.CheckConnection())
                AskText(LicenseProcessType.Cancellation, Resources.EnterTokenMessageText, false, token => Finish(processesHelper.HandleCancellation(token)));
            else
                RunOffline(LicenseProcessType.Cancellation, swids, new AskInstallationIdProcess(Resources.EnterInstallationIdMessageText, new CancellationRequestProcess()));
        }

        /// <summary>
        /// Binding needs the web service; without it the process fails on the service call.
        /// </summary>
        public void StartBindingProcess(string[] swids, string languageId)
        {
            Begin(LicenseProcessType.Binding);
            AskText(LicenseProcessType.Binding, Resources.EnterEmailMessageText, false, email =>
                AskText(LicenseProcessType.Binding, Resources.EnterPasswordMessageText, true, password =>
                    Finish(processesHelper.HandleBinding(email, password, swids))));
        }

        public void StartUninstallationProcess(string[] swids, string languageId)
        {
            Begin(LicenseProcessType.Uninstallation);
            if (serviceHelper.CheckConnection())
                Finish(processesHelper.HandleUnistallation(swids));
            else
                RunOffline(LicenseProcessType.Uninstallation, swids, new UninstallRequestProcess());
        }

        /// <summary>
        /// Runs an offline flow; its steps hand their result back through this tool. A flow that
        /// cannot start (no machine id, unreadable installations) ends with that error.
        /// </summary>
        private void RunOffline(LicenseProcessType processType, string[] swids, IOfflineProcess firstStep)
        {
            OfflineFlowData context;
            try
            {
                context = new OfflineFlowData
                {
                    UiOwner = this,
                    CommunicationPoint = this,
                    ClientMachineId = clientMachineIdHelper.GetCMID(),
                    Validation = new ValidationHelper(),
                    XmlRsaManager = xmlRsaManager,
                    LicenseHelper = licenseHelper,
                    InstallationHelper = installationHelper,
                    ProcessHelper = processesHelper,
                    SWIDs = swids,
                    ProcessType = processType,
                    AllInstallations = installationHelper.GetAllIds(installationHelper.GetAllForProduct(swids))
                };
            }
            catch (ErrorCodeException ex)
            {
                ValidationResult failed = new ValidationResult { ProcessType = processType };
                failed.InitValidationResultFromException(ex);
                Finish(failed);
                return;
            }
            firstStep.Execute(context);
        }

        /// <summary>
        /// Asks for a text; cancelling ends the process with 5/510.
        /// </summary>
        private void AskText(LicenseProcessType processType, string message, bool isPassword, Action<string> onText)
        {
            TextInputDialog.RequestText(this, message, isPassword, onText,
                cancel => Finish(new ValidationResult { ProcessType = processType, Result = false, ErrorCode = 5, ErrorSubCode = 510 }));
        }

        private void Begin(LicenseProcessType processType)
        {
            status.Text = processType + " ...";
            LoggerClient.Log.LogInformation(LogId, processType + " started.");
        }

        private void Finish(ValidationResult result)
        {
            result.ProcessStatus = ProcessStatus.Complete;
            string outcome = string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2}/{3}), {4} valid licence(s).", result.ProcessType,
                result.Result ? "complete" : "failed", result.ErrorCode, result.ErrorSubCode, result.Licenses != null ? result.Licenses.Count : 0);
            status.Text = outcome;
            LoggerClient.Log.LogInformation(LogId, outcome);
            application.LicenseValidationResult(result);
        }

        #region IApplicationSharedAction

        /// <summary>
        /// The offline steps end their flow here.
        /// </summary>
        void IApplicationSharedAction.LicenseValidationResult(ValidationResult result)
        {
            Finish(result);
        }

        string[] IApplicationSharedAction.GetSWIDs()
        {
            return application.GetSWIDs();
        }

        #endregion
    }
}
