/*
 * Input step that accepts an installation id only if the text is an integer matching one of the
 * installations returned by InstallationHelper. The accepted id becomes the single entry of
 * InstallationIds, which CancellationRequestProcess reads later; any other input shows a message
 * and asks again.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Pridelio.ActivationTool.Core.Offline.Base;
using Pridelio.ActivationTool.Properties;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
	class AskInstallationIdProcess : UserInputProcess
	{
		#region Constructors
		public AskInstallationIdProcess(string message)
			: base(message)
		{
		}

		public AskInstallationIdProcess(string message, IOfflineProcess next)
			: base(message, next)
		{
		}
		#endregion Constructors

		#region Methods
		protected override bool UpdateInput(OfflineFlowData context, string inputData)
		{
			int installationId;
			// NumberStyles.Integer allows surrounding whitespace and a sign. Text such as 12a, or
			// a number above int.MaxValue, fails and leads to the message.
			if (int.TryParse(inputData, NumberStyles.Integer, null, out installationId))
			{
				try
				{
					var installations = context.InstallationHelper.GetAll();
					if(context.InstallationHelper.GetOneById(installations, installationId) != null)
					{
						context.InstallationIds = new int[] { installationId }; 
						return true;
					}
				}
				catch (Exception)
				{}
			}
			// An error while loading installations reaches this line too, so it is handled the
			// same way as an unknown id.
			this.ShowMessage(context.UiOwner, Resources.InstallationIdValidationMessageText);
			return false;
		}

		protected void ShowMessage(Form owner, string message)
		{
			new CustomMessageBox(message)
			{
				StartPosition = FormStartPosition.CenterParent
			}.ShowDialog(owner);
		}
		#endregion Methods
	}
}
