using System;
using System.Reflection;

namespace SYNEVELCommon
{
	/// <summary>
	/// ライセンスの製品コード (SWID)
	/// </summary>
	public class ProductCodes
	{
		// The classroom licences that the licence server lends carry the program's major version,
		// as the server's trial and demo licences do: "S12" + "05" for version 5.
		public static readonly string STUDY_1200 = "S12" + MajorVersion();
		public static readonly string STUDY_700 = "S07" + MajorVersion();
		public static readonly string STUDY_500 = "S05" + MajorVersion();
		public const string STUDY_PRIMARY = "SW-0004";
		public const string SINCLAIR_VOICENET = "SW-0005";
		public const string CONTENT_SOLO = "SW-0006";
		public const string CONTENT_CLASSROOM = "SW-0007";
		public const string CONTENT_TUTOR = "SW-0008";
		public const string CONTENT_BOTH = "SW-0009";
		public const string MP3 = "SW-0010";
		public const string TTS = "SW-0011";
		public const string SCREEN_RECORD = "SW-0012";
		public const string LITE_RECORDER = "SW-0013";
		public const string LITE_RECORDER_7 = "SW-0014";
		public const string LITE_RECORDER_MP3 = "SW-0015";
		public const string PRIMARY_SOLO = "SW-0016";

		private static string MajorVersion()
		{
			Assembly program = Assembly.GetEntryAssembly() ?? typeof(ProductCodes).Assembly;
			return program.GetName().Version.Major.ToString("00");
		}
	}
}
