using System.Windows.Forms;
using Pridelio.Shared;

namespace Pridelio.ActivationTool.Core.Offline.Base
{
    /// <summary>
    /// A step of an offline flow. Completing a step runs the next one; the flow's result goes to
    /// the application through the context's communication point.
    /// </summary>
    abstract class BaseOfflineProcess : IOfflineProcess
    {
        #region Fields
        private readonly IOfflineProcess next;
        #endregion Fields

        #region Constructors
        protected BaseOfflineProcess()
        {
        }

        protected BaseOfflineProcess(IOfflineProcess next)
        {
            this.next = next;
        }
        #endregion Constructors

        #region Methods
        public abstract void Execute(OfflineFlowData context);

        /// <summary>
        /// Runs the next step; the last step of a flow that ends here without a result ends it as
        /// cancelled.
        /// </summary>
        protected virtual void Complete(OfflineFlowData context)
        {
            if (this.next != null)
                this.next.Execute(context);
            else
                this.Cancel(context);
        }

        /// <summary>
        /// Ends the flow with error 5/510, offline mode flow was cancelled.
        /// </summary>
        protected virtual void Cancel(OfflineFlowData context)
        {
            this.FinishFlow(context, new ValidationResult
            {
                ProcessType = context.ProcessType,
                Result = false,
                ErrorCode = 5,
                ErrorSubCode = 510
            });
        }

        protected void FinishFlow(OfflineFlowData context, ValidationResult result)
        {
            context.CommunicationPoint.LicenseValidationResult(result);
        }

        /// <summary>
        /// Shows the message and asks whether to give up: true when the user cancels, false when
        /// the user tries again.
        /// </summary>
        protected bool CancelMessage(OfflineFlowData context, string message)
        {
            return MessageBox.Show(context.UiOwner, message, context.UiOwner != null ? context.UiOwner.Text : string.Empty,
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel;
        }
        #endregion Methods
    }
}
