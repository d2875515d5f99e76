/*
 * Imports a licence file received for an offline request. A message asks for the licence, then the
 * user picks a file, which is parsed, saved and registered as an installation; FinishFlow receives
 * the resulting ValidationResult. Closing the file dialog without a choice returns to the message.
 * If a licence fails, the user can pick again or end the step through Complete, and cancelling the
 * message also calls Complete. ReactivationLicenseProcess reuses all of this with another process
 * type.
 */
using System;
using System.IO;
using Pridelio.ActivationTool.Core.Offline.Base;
using Pridelio.Shared;
using System.Windows.Forms;
using Pridelio.ActivationTool.Properties;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class ActivationLicenseProcess : BaseOfflineProcess
    {
        #region Constructors

        public ActivationLicenseProcess(IOfflineProcess next)
            : base(next)
        {
        }

        #endregion Constructors

        #region Methods

        public override void Execute(OfflineFlowData context)
        {
            bool contitueAskLicense;
            do
            {
                contitueAskLicense = false;
                // The message is shown again only if the callback set contitueAskLicense, which
                // happens when the file dialog was closed without a choice.
                MessageDialog.ShowMessage(
                    context.UiOwner,
                    Resources.AskLicenseMessageText,
                    false,
                    askLicense =>
                    {
                        bool validationError;
                        do
                        {
                            validationError = false;
                            string licenseFile = this.AskLicenseFile(context);
                            if (string.IsNullOrEmpty(licenseFile))
                            {
                                contitueAskLicense = true;
                                return;
                            }
                            ValidationResult licenseResult = this.ProcessLicence(context, licenseFile);

                            // Null means the licence could not be processed. The inner loop
                            // reopens the file dialog when the user declines to cancel.
                            if (licenseResult != null)
                            {
                                this.FinishFlow(context, licenseResult);
                            }
                            else if (!this.CancelMessage(context, Resources.LicenseValidationMessageText))
                            {
                                validationError = true;
                            }
                            else
                            {
                                this.Complete(context);
                            }
                        } while (validationError);
                    },
                    cancel => this.Complete(context),
                    null);
            } while (contitueAskLicense);
        }

        protected virtual ValidationResult ProcessLicence(OfflineFlowData context, string licensePath)
        {
            return this.ProcessLicence(context, licensePath, LicenseProcessType.Activation);
        }

        /// <summary>
        /// Any exception from reading, parsing, registering or listing licences gives null, so a
        /// bad file never throws out of Execute. A result is returned only after every step has
        /// succeeded.
        /// </summary>
        protected virtual ValidationResult ProcessLicence(OfflineFlowData context, string licensePath, LicenseProcessType processType)
        {
            ValidationResult result = null;
            try
            {
                ValidationResult processResult = new ValidationResult()
                {
                    ProcessType = processType
                };
                var license = context.LicenseHelper.ParseToValidXmlLicense(File.ReadAllText(licensePath));
                var installationId = context.LicenseHelper.GetInstallationId(license);
                processResult.InstallationID = installationId;
                // The installation id is read from the parsed licence before the licence is saved
                // and registered, and the licence list is gathered only after that.
                context.ProcessHelper.SaveOrUpdateLicenseAndRegisterInstallation(license, installationId);
                processResult.Licenses = context.LicenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
                result = processResult;
            }
            catch (Exception)
                { }
            return result;
        }

        protected string AskLicenseFile(OfflineFlowData data)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog(data.UiOwner) == DialogResult.OK)
                {
                    return openFileDialog.FileName;
                }
            }
            return null;
        }

        #endregion Methods
    }
}
