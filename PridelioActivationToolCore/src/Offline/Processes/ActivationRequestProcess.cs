/*
 * Request step for activation. Once the request file is saved, the result of the offline
 * activation handler goes to FinishFlow.
 */
using Pridelio.ActivationTool.Core.Offline.Base;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
    class ActivationRequestProcess : RequestProcess
    {
        #region Methods

        protected override void Complete(OfflineFlowData context)
        {
            this.FinishFlow(context, context.ProcessHelper.HandleOfflineActivation());
        }

        #endregion Methods
    }
}
