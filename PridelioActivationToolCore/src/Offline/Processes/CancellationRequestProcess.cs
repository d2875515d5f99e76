/*
 * Request step for cancelling one installation. The request also carries InstallationIds, and
 * after the save the offline cancellation handler gets the first id, which
 * AskInstallationIdProcess fills in.
 */
using Pridelio.ActivationTool.Core.Offline.Base;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class CancellationRequestProcess : RequestProcess
    {
        #region Methods

        protected override RequestFileData GenerateRequest(OfflineFlowData context)
        {
            var request = base.GenerateRequest(context);
            request.InstallationIds = context.InstallationIds;
            request.SWIDs = context.SWIDs;
            return request;
        }

        protected override void Complete(OfflineFlowData context)
        {
            this.FinishFlow(context, context.ProcessHelper.HandleOfflineCancellation(context.InstallationIds[0]));
        }

        #endregion Methods
    }
}
