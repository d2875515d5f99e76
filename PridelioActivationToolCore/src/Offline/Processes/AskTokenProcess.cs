/*
 * Input step that accepts the text only when the validation helper reports a valid token, and
 * stores it in Token; an invalid token reopens the dialog without a message.
 */
using Pridelio.ActivationTool.Core.Offline.Base;

namespace Pridelio.ActivationTool.Core.Offline.Processes
{
	class AskTokenProcess : UserInputProcess
	{
		#region Constructors
		public AskTokenProcess(string message)
			: base(message)
		{
		}

		public AskTokenProcess(string message, IOfflineProcess next)
			: base(message, next)
		{
		}
		#endregion Constructors

		#region Methods
		protected override bool UpdateInput(OfflineFlowData context, string token)
		{
			if (context.Validation.IsTokenValid(token))
			{
				context.Token = token;
				return true;
			}
			return false;
		}
		#endregion Methods
	}
}
