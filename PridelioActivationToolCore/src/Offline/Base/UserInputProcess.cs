/*
 * Asks for a line of text and hands it to UpdateInput. True moves on through Complete, and
 * cancelling the dialog calls Cancel. False sets canContinue, so the dialog repeats once
 * RequestText returns; subclasses validate the text and store it in the flow data.
 */
using System.Windows.Forms;

namespace Pridelio.ActivationTool.Core.Offline.Base
{
	class UserInputProcess : BaseOfflineProcess
	{
		#region Fields
		private readonly string message;
		#endregion Fields

		#region Constructors
		public UserInputProcess(string message)
		{
			this.message = message;
		}

		public UserInputProcess(string message, IOfflineProcess next)
			: base(next)
		{
			this.message = message;
		}
		#endregion Constructors

		#region Methods
		public override void Execute(OfflineFlowData context)
		{
			bool canContinue;
			do
			{
				canContinue = true;
				TextInputDialog.RequestText(context.UiOwner,
					this.message,
					false,
					t =>
					{
						if (this.UpdateInput(context, t))
						{
							this.Complete(context);
						}
						else
						{
							canContinue = false;
						}
					},
					e => this.Cancel(context));
			} while (!canContinue);
		}

		/// <summary>
		/// The default accepts any text and stores nothing.
		/// </summary>
		protected virtual bool UpdateInput(OfflineFlowData context, string inputData)
		{
			return true;
		}
		#endregion Methods
	}
}
