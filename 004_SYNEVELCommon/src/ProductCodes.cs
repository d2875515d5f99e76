using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// ライセンスの製品コード (SWID)
	/// </summary>
	public class ProductCodes
	{
		public const string STUDY_1200 = "SW-0001";
		public const string STUDY_700 = "SW-0002";
		public const string STUDY_500 = "SW-0003";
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
	}
}
