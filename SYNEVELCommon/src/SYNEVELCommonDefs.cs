using System;
using System.IO;

namespace SYNEVELCommon
{
	/// <summary>
	/// SYNEVEL 共通定義: レジストリルート、プロパティ・状態・名前の定数
	/// </summary>
	public class SYNEVELCommonDefs
	{
		private const string REGISTRY_ROOT = "SOFTWARE\\Pridelio";

		/// <summary>
		/// Study のレジストリルート
		/// </summary>
		public static string GetStudyRegistryRoot()
		{
			return REGISTRY_ROOT + "\\Study";
		}

		/// <summary>
		/// スチューデントのレジストリルート
		/// </summary>
		public static string GetStudentRegistryRoot()
		{
			return GetStudyRegistryRoot() + "\\Student";
		}

		/// <summary>
		/// チューターのレジストリルート
		/// </summary>
		public static string GetTutorRegistryRoot()
		{
			return GetStudyRegistryRoot() + "\\Tutor";
		}

		/// <summary>
		/// 共有コンポーネントのレジストリルート
		/// </summary>
		public static string GetSharedComponentsRegistryRoot()
		{
			return REGISTRY_ROOT + "\\Shared Components";
		}

		/// <summary>
		/// ブランドのレジストリルート
		/// </summary>
		public static string GetBrandRegistryRoot()
		{
			return REGISTRY_ROOT;
		}

		/// <summary>
		/// License Manager (LicenseActivation.exe) のパス。同じフォルダーに無いときは null。
		/// </summary>
		public static string GetLicenseManagerAppPath()
		{
			string strPath = Path.Combine(Path.GetDirectoryName(typeof(SYNEVELCommonDefs).Assembly.Location), "LicenseActivation.exe");
			return File.Exists(strPath) ? strPath : null;
		}

		// 全員のグループ
		public const int SYNEVEL_GROUP_ALL = 0;

		// オーディオのプロパティ名
		public const string SYNEVEL_AUDIO_MIC_MUTE = "MicMute";
		public const string SYNEVEL_AUDIO_OUTPUT_GAIN = "OutputGain";
		public const string SYNEVEL_AUDIO_VU_INTERVAL = "VuInterval";
		public const string SYNEVEL_AUDIO_STREAM_CAPTURE_DEVICE = "StreamCaptureDevice";
		public const string SYNEVEL_AUDIO_STREAM_LOOPBACK = "StreamLoopback";
		public const string SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_INPUT_GAIN = "PhoneSystemBaseInputGain";
		public const string SYNEVEL_AUDIO_PHONE_SYSTEM_BASE_OUTPUT_GAIN = "PhoneSystemBaseOutputGain";
		public const string SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_INPUT_GAIN = "PhoneSystemHandsetInputGain";
		public const string SYNEVEL_AUDIO_PHONE_SYSTEM_HANDSET_OUTPUT_GAIN = "PhoneSystemHandsetOutputGain";

		// ブラウザーのプロパティ名と値
		public const string SYNEVEL_BROWSER_PROP_BHOMODE = "BhoMode";
		public const string SYNEVEL_BROWSER_PROP_SESSION_NAME = "SessionName";
		public const string SYNEVEL_BROWSER_VALUE_BHO_ENABLED = "Enabled";
		public const string SYNEVEL_BROWSER_VALUE_BHO_DISABLED = "Disabled";

		// 画面転送のプロパティ名 (状態ツリーの子の名前でもある; IP は STM の Names.Screen.Transfer.IP と同じ)
		public const string SYNEVEL_SCREEN_CONNECTION_IP = "Ip";
		public const string SYNEVEL_SCREEN_SENDER_IP = "SenderIp";
		public const string SYNEVEL_SCREEN_IS_SERVER = "IsServer";
		public const string SYNEVEL_SCREEN_REMOTE_CONTROL = "RemoteControl";
		public const string SYNEVEL_SCREEN_BITRATE = "Bitrate";
		public const string SYNEVEL_SCREEN_QUALITYLOW = "QualityLow";
		public const string SYNEVEL_SCREEN_QUALITYHIGH = "QualityHigh";
		public const string SYNEVEL_SCREEN_QUALITYVIDEO = "QualityVideo";
		public const string SYNEVEL_SCREEN_FULLUPDATE_ON_ERROR = "FullUpdateOnError";
		public const string SYNEVEL_SCREEN_MAX_FPS = "MaxFps";
		public const string SYNEVEL_SCREEN_PARITY = "Parity";
		public const string SYNEVEL_SCREEN_DATA_RANDOMIZE_MODE = "DataRandomizeMode";
		public const string SYNEVEL_SCREEN_AUTORESIZE = "AutoResize";
		public const string SYNEVEL_SCREEN_INTERPOLATION_AUTORESIZE = "InterpolationAutoResize";
		public const string SYNEVEL_SCREEN_PACKETSIZE = "PacketSize";
		public const string SYNEVEL_SCREEN_HIGHQUALITYDELAY = "HighQualityDelay";
		public const string SYNEVEL_SCREEN_TTVM = "Ttvm";
		public const string SYNEVEL_SCREEN_TTFFVM = "Ttffvm";
		public const string SYNEVEL_SCREEN_MULTICAST_LOOPBACK = "MulticastLoopback";
		public const string SYNEVEL_SCREEN_CAPTURE_DEVICE = "CaptureDevice";
		public const string SYNEVEL_SCREEN_CONNECTION_TYPE = "ConnectionType";
		public const string SYNEVEL_SCREEN_CONNECTION_TYPE_UNICAST = "Unicast";
		public const string SYNEVEL_SCREEN_THUMB_WIDTH = "ThumbWidth";
		public const string SYNEVEL_SCREEN_THUMB_HEIGHT = "ThumbHeight";
		public const string SYNEVEL_SCREEN_THUMB_INTV = "ThumbInterval";
		public const string SYNEVEL_SCREEN_SNAPS_WIDTH = "SnapsWidth";
		public const string SYNEVEL_SCREEN_SNAPS_HEIGHT = "SnapsHeight";

		// ドキュメント制御のプロパティ名と状態名
		public const string RROBJ_DOCCTRL_PROP_DOCSTATE = "DOCSTATE";
		public const string RROBJ_DOCCTRL_PROP_EXITTYPE = "EXITTYPE";
		public const string RROBJ_DOCSTATE_NAME_OPENED = "OPENED";
		public const string RROBJ_DOCSTATE_NAME_CLOSED = "CLOSED";
		public const string RROBJ_DOCSTATE_NAME_DO_NOT_CLOSE = "DO_NOT_CLOSE";
		public const string RROBJ_DOCEXITTYPE_NAME_NOSAVE = "NOSAVE";
		public const string RROBJ_DOCEXITTYPE_NAME_ALLOWSAVE = "ALLOWSAVE";
		public const string RROBJ_DOCEXITTYPE_NAME_DELETE = "Delete";

		// プログラム制御のプロパティ名と状態名
		public const string RROBJ_PRGCTRL_PROP_PROGNAME = "PROGNAME";
		public const string RROBJ_PRGCTRL_PROP_PROGSTATE = "PROGSTATE";
		public const string RROBJ_PRGCTRL_PROP_ARGUMENTS = "ARGUMENTS";
		public const string RROBJ_PRGCTRL_PROP_INFO = "INFO";
		public const string RROBJ_PRGSTATE_NAME_STARTED = "STARTED";
		public const string RROBJ_PRGSTATE_NAME_CLOSED = "CLOSED";

		// ワークステーション制御のプロパティ名と状態名
		public const string RROBJ_WKSCTRL_PROP_LOCKED = "LOCKED";
		public const string RROBJ_WKSCTRL_PROP_KEYBOARDLOCKED = "KEYBOARDLOCKED";
		public const string RROBJ_WKSCTRL_PROP_MOUSELOCKED = "MOUSELOCKED";
		public const string RROBJ_WKSCTRL_PROP_EXITTYPE = "EXITTYPE";
		public const string RROBJ_WKSCTRL_PROP_EXITMETHOD = "EXITMETHOD";
		public const string RROBJ_LOCKSTATE_NAME_LOCKED = "LOCKED";
		public const string RROBJ_LOCKSTATE_NAME_UNLOCKED = "UNLOCKED";
		public const string RROBJ_WKSEXITTYPE_NAME_NOSAVE = "NOSAVE";
		public const string RROBJ_WKSEXITTYPE_NAME_ALLOWSAVE = "ALLOWSAVE";
		public const string RROBJ_WKSEXITMETHOD_NAME_LOGOFF = "LOGOFF";
		public const string RROBJ_WKSEXITMETHOD_NAME_REBOOT = "REBOOT";
		public const string RROBJ_WKSEXITMETHOD_NAME_SHUTDOWN = "SHUTDOWN";

		/// <summary>
		/// ホワイトボードのプロパティ (値は Whiteboard.Client.Property と同じ)
		/// </summary>
		public enum WhiteboardProperty
		{
			User = 0,
			Classroom = 1,
			Session = 2,
			Language = 3,
			BlockSend = 4,
			EnableGUI = 5,
			FitImageToScreen = 6,
			AutoPaste = 7,
			Save = 8
		}

		/// <summary>
		/// マーカーのプロパティ (番号で渡される)
		/// </summary>
		public enum MarkerProperty
		{
		}
	}
}
