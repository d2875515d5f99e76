/*
 * Shared constants: property-name and poll-data keys, the resource base name, the letters that
 * label answer choices by position, and the background and foreground colors of the student form.
 */
using System.Drawing;

namespace PollQuery
{
	static public class Constants
	{
		internal const string PN_POLLQUERY_ANSWER_NA = "NA";
		internal const string PN_POLLQUERY_QUESTION = "Q";
		internal const string PN_POLLQUERY_ANSWER_COUNT = "Count";
		public const string PN_POLLQUERY = "PollQuery";
		public const string PN_POLLQUERY_LANGUAGE = "PollQuery/Language";
		public const string PN_POLLQUERY_TARGET = "PollQuery/Target";
		public const string PN_POLLQUERY_VIEWEXISTS = "PollQuery/ViewExists";
		internal const string DEFAULT_LANGUAGE_FILE = "StudyLocalization";
		/// <summary>
		/// frmStudentView gives the i-th choice radio button the i-th letter here as its Tag. This
		/// value, not the poll-data key, is what Send reports.
		/// </summary>
		internal static string[] ChoiseLabels = {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J"};
		internal static System.Drawing.Color oBGColor = System.Drawing.Color.White;
		/// <summary>
		/// Foreground color for the divider lines above and below the choices.
		/// </summary>
		internal static System.Drawing.Color oFGColor = System.Drawing.Color.FromArgb(3, 170, 109);
	}
}
