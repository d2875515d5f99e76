/*
 * Request step for uninstalling. The request lists every id in AllInstallations rather than one
 * chosen id, and after the save the offline uninstallation handler gets the SWIDs.
 */
using Pridelio.ActivationTool.Core.Offline.Base;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class UninstallRequestProcess : RequestProcess
    {
        #region Methods

        protected override RequestFileData GenerateRequest(OfflineFlowData context)
        {
            var request = base.GenerateRequest(context);
            // AllInstallations must be set before this step runs, since ToArray needs a list.
            request.InstallationIds = context.AllInstallations.ToArray();
            request.SWIDs = context.SWIDs;
            return request;
        }

        protected override void Complete(OfflineFlowData context)
        {
            this.FinishFlow(context, context.ProcessHelper.HandleOfflineUninstallation(context.SWIDs));
        }

        #endregion Methods
    }
}
