/*
 * Request step for reactivation. Once the request file is saved, the result of the offline
 * reactivation handler goes to FinishFlow.
 */
using Pridelio.ActivationTool.Core.Offline.Base;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class ReactivationRequestProcess : RequestProcess
    {
        #region Methods

        protected override void Complete(OfflineFlowData context)
        {
            this.FinishFlow(context, context.ProcessHelper.HandleOfflineReactivation());
        }

        #endregion Methods
    }
}
