using System.Text;
using STM;
using STM.Objects;

/// <summary>
/// Global helpers of the state manager.
/// </summary>
internal static class Module1
{
	/// <summary>
	/// The states on one line for the log: each node's path, value and operation.
	/// </summary>
	public static string GetLogFriendlyState(IStateList a_pStateList)
	{
		if (a_pStateList == null)
		{
			return "(no states)";
		}
		StringBuilder text = new StringBuilder();
		StateModify.AppendNodes(text, a_pStateList, "", "; ");
		return text.ToString();
	}
}
