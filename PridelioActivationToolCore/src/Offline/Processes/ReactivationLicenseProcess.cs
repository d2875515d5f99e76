/*
 * Same licence import as ActivationLicenseProcess, but results are marked as reactivation. Only
 * the two-argument ProcessLicence is overridden, so Execute and all error handling come from the
 * base class.
 */
using Pridelio.ActivationTool.Core.Offline.Base;
using Pridelio.Shared;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class ReactivationLicenseProcess : ActivationLicenseProcess
    {
        #region Constructors

        public ReactivationLicenseProcess(IOfflineProcess next)
            : base(next)
        {
        }

        #endregion Constructors

        #region Methods

        protected override ValidationResult ProcessLicence(OfflineFlowData context, string licensePath)
        {
            return this.ProcessLicence(context, licensePath, LicenseProcessType.Reactivation);
        }

        #endregion Methods
    }
}
