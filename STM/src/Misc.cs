/*
 * Names supplies the string keys of a slash-separated hierarchy, such as "Screen/Transfer/Port",
 * and Concat helpers that join segments with the separator _s. Nested structs usually pair a leaf
 * segment (_This) with its full key (_Path), and parent structs repeat their children's full keys
 * as fields. Misc converts objects to and from byte arrays with BinaryFormatter and ranks user
 * types as integers. All of these values are public static fields that are not readonly, so
 * assigning one at runtime changes it for every caller.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace STM
{
    /// <summary>
    /// Holds no instance data; every member is static, so it is used only through the type name, as
    /// in Names.Screen._Path.
    /// </summary>
    public struct Names
    {
        /// <summary>
        /// Puts _s between arguments but not at either end, so Concat("Screen", "Transfer", "Port")
        /// gives "Screen/Transfer/Port", the same text as Screen.Transfer._Port. A null argument
        /// adds nothing, because string concatenation treats null as empty: Concat(null, "x") gives
        /// "/x".
        /// </summary>
        public static string Concat(string str1, string str2, string str3, string str4, string str5)
        {
            return str1 + _s + str2 + _s + str3 + _s + str4 + _s + str5;
        }

        public static string Concat(string str1, string str2, string str3, string str4)
        {
            return str1 + _s + str2 + _s + str3 + _s + str4;
        }

        public static string Concat(string str1, string str2, string str3)
        {
            return str1 + _s + str2 + _s + str3;
        }

        public static string Concat(string str1, string str2)
        {
            return str1 + _s + str2;
        }

        /// <summary>
        /// Unlike the other overloads, this one appends a trailing separator, so Concat("File")
        /// gives "File/", a prefix ready for a child segment.
        /// </summary>
        public static string Concat(string str1)
        {
            return str1 + _s;
        }

        public static string _Separator = "/";
        /// <summary>
        /// Static initializers run in textual order, so _s copies "/" from _Separator once, when
        /// the type is initialized. Assigning _Separator later leaves _s, and so every Concat
        /// result, unchanged.
        /// </summary>
        public static string _s = _Separator; // '_s' is the short path separator
        public static string _MulticastIP = "%MCASTIP%";

        /// <summary>
        /// The root and session values are single tokens, not slash paths, so Concat never produces
        /// them.
        /// </summary>
        public static string _Root = "#ROOT#";
        public static string _SessionStr = "s"; // first field of a session's string form (Session.ToString)
        /// <summary>
        /// The single-segment fields below repeat the _This values of the nested structs with the
        /// same names; Names._Events is "Event", matching Events._This.
        /// </summary>
        public static string __STM = "STM";
        public static string _Audio  = "Audio";
        public static string _Screen = "Screen";
        public static string _Workstation = "Workstation";
        public static string _Marker = "Marker";
        public static string _Mixer = "Mixer";
        public static string _Player = "Player";
        public static string _Browser = "Browser";
        public static string _File = "File";
        public static string _Streamer = "Streamer";
        public static string _Whiteboard = "Whiteboard";
        public static string _Events = "Event";
        public static string _ExternalApp = "ExternalApp";
        public static string _License = "License";
        public static string _Webcam  = "Webcam";
        public static string _FileOpenType = "FileOpenType";
        
        public struct Wildcards
        {
            public static string _Any = "*";
        }

        /// <summary>
        /// Every full key in this struct and its children is written out as a literal, not built
        /// with Concat, so changing _Separator does not change these paths.
        /// </summary>
        public struct STM
        {
            /// <summary>
            /// At the top level the leaf and the full key are the same text, so _This and _Path are
            /// both "STM".
            /// </summary>
            public static string _This = "STM";
            public static string _Path = "STM";
            public static string _Version = "STM/Version";
            public static string _Postfix = "STM/Postfix";
            public static string _PhoneSystem = "STM/PhoneSystem";

            public struct PhoneSystem
            {
                public static string _This = "PhoneSystem";
                public static string _Path = "STM/PhoneSystem";
            }

            public struct Version
            {
                public static string _This = "Version";
                public static string _Path = "STM/Version";
                public static string _dotNetFramework = "STM/Version/dotNetFramework";
                public static string _Minor = "STM/Version/Minor";
                public static string _Major = "STM/Version/Major";
                public static string _Build = "STM/Version/Build";

                public struct dotNetFramework
                {
                    public static string _This = "dotNetFramework";
                    public static string _Path = "STM/Version/dotNetFramework";
                }

                public struct Minor
                {
                    public static string _This = "Minor";
                    public static string _Path = "STM/Version/Minor";
                }

                public struct Major
                {
                    public static string _This = "Major";
                    public static string _Path = "STM/Version/Major";
                }

                public struct Build
                {
                    public static string _This = "Build";
                    public static string _Path = "STM/Version/Build";
                }
            }
        }

        /// <summary>
        /// These values contain no slash; "STM.SERVICE" uses a dot, so splitting it on _s gives
        /// back one segment.
        /// </summary>
        public struct Reserved
        {
            public static string _ServicesClassRoom = "STM.SERVICE";
            public static string _ServiceActive = "ServiceActive";
        }

        /// <summary>
        /// _User, _Session and _Classroom are percent-delimited tokens in the same style as
        /// _MulticastIP, and the four event names share the "eventOn" prefix.
        /// </summary>
        public struct Events
        {
            public static string _This = "Event";
            public static string _Path = "Event";

            public static string _User = "%USER%";
            public static string _Session = "%SESSION%";
            public static string _Classroom = "%CLASSROOM%";

            public static string _OnJoin = "eventOnJoin";
            public static string _OnLeave = "eventOnLeave";
            public static string _OnSet = "eventOnSet";
            public static string _OnDelete = "eventOnDelete";
        }

        /// <summary>
        /// Entries from _Filename to _ConnectionType are plain field names, not paths; _Filename
        /// has the same text, "File", as the struct's own key.
        /// </summary>
        public struct File
        {
            public static string _This = "File";
            public static string _Path = "File";

            public static string _SharePrefix = "&";
            public static string _Share = "Share";

            public static string _Filename = "File";
            public static string _IP = "IP";
            public static string _Destination = "Dest";
            public static string _Type = "Type";
            public static string _Tag = "Tag";
            public static string _ConnectionType = "ConnectionType";

            public static string _TypeSend = "Send";
            public static string _TypeGet = "Get";

            public static string _Listen = "File/Listen";
            /// <summary>
            /// The key ends in the singular "Listener" even though the field is named Listeners;
            /// code that builds paths must use the value, not the field name.
            /// </summary>
            public static string _Listeners = "File/Listener";
            public static string _Folders = "File/Folder";

            public struct Listen
            {
                public static string _This = "Listen";
                public static string _Path = "File/Listen";
            }

            public struct Listeners
            {
                public static string _This = "Listener";
                public static string _Path = "File/Listener";
            }

            public struct Folders
            {
                public static string _This = "Folder";
                public static string _Path = "File/Folder";
            }
        }

        public struct ExternalApp
        {
            public static string _This = "ExternalApp";
            public static string _Path = "ExternalApp";

            public static string _StartTime = "StartTime";
        }

        /// <summary>
        /// Only a field name is defined here, with no _This or _Path, so no "Webcam/..." key comes
        /// from this struct.
        /// </summary>
        public struct Webcam
        {
            public static string _IP = "ConnectIP";
        }


        public struct License
        {
            public static string _This = "License";
            public static string _Path = "License";

            public static string _ProductId = "License/ProductId";
            /// <summary>
            /// _Error is "LicenseError" with no "License/" prefix, so it does not sit under
            /// License._Path the way _ProductId does.
            /// </summary>
            public static string _Error = "LicenseError";
        }
        
        public struct Audio
        {
            public static string _This = "Audio";
            public static string _Path = "Audio";

            public static string _SoundCard = "Audio/SoundCard";
        }

        public struct Screen
        {
            public static string _This = "Screen";
            public static string _Path = "Screen";

            public static string _Transfer = "Screen/Transfer";
            public static string _Receive = "Screen/Receive";
            public static string _Thumbnail = "Screen/Thumbnail";
            public static string _RemoteControl = "Screen/RemoteControl";
            public static string _RemoteControlled = "Screen/RemoteControlled";

            public struct Transfer
            {
                public static string _This = "Transfer";
                public static string _Path = "Screen/Transfer";
                /// <summary>
                /// The segment is spelled "Ip", with a lower-case p, here and in IP._This.
                /// </summary>
                public static string _IP = "Screen/Transfer/Ip";
                public static string _Port = "Screen/Transfer/Port";

                public struct IP
                {
                    public static string _This = "Ip";
                    public static string _Path = "Screen/Transfer/Ip";
                }

                public struct Port
                {
                    public static string _This = "Port";
                    public static string _Path = "Screen/Transfer/Port";
                }
            }

            /// <summary>
            /// The full port key comes from Receive._Port; the nested IP and Port structs carry
            /// only leaf segments and no _Path, and Receive has no IP path field.
            /// </summary>
            public struct Receive
            {
                public static string _This = "Receive";
                public static string _Path = "Screen/Receive";
                public static string _Port = "Screen/Receive/Port";

                public struct IP
                {
                    public static string _This = "Ip";
                }

                public struct Port
                {
                    public static string _This = "Port";
                }
            }

            public struct Thumbnail
            {
                public static string _This = "Thumbnail";
                public static string _Path = "Screen/Thumbnail";
                public static string _Send = "Screen/Thumbnail/Send";
                public static string _Receive = "Screen/Thumbnail/Receive";

                public struct Send
                {
                    public static string _This = "Send";
                    public static string _Path = "Screen/Thumbnail/Send";
                }

                public struct Receive
                {
                    public static string _This = "Receive";
                    public static string _Path = "Screen/Thumbnail/Receive";
                }
            }

            public struct RemoteControl
            {
                public static string _This = "RemoteControl";
                public static string _Path = "Screen/RemoteControl";
            }

            public struct RemoteControlled
            {
                public static string _This = "RemoteControlled";
                public static string _Path = "Screen/RemoteControlled";
            }
        }

        public struct Workstation
        {
            public static string _This = "Workstation";
            public static string _Path = "Workstation";
            /// <summary>
            /// _Destination is a bare name, not a path under "Workstation/".
            /// </summary>
            public static string _Destination = "Destination";

            public static string _Applications = "Workstation/Application";
            public static string _Programs = "Workstation/Program";
            public static string _Documents = "Workstation/Document";
            public static string _LockScreen = "Workstation/LockScreen";
            public static string _LockKeyboard = "Workstation/LockKeyboard";
            public static string _LockMouse = "Workstation/LockMouse";
            public static string _LockVoiceInsert = "Workstation/LockVoiceInsert";
            public static string _LockDevice = "Workstation/LockDevice";
            public static string _ServiceControl = "Workstation/ServiceControl";
            public static string _Handouts = "Workstation/Handout";

            public struct Applications
            {
                public static string _This = "Application";
                public static string _Path = "Workstation/Application";
            }

            public struct Programs
            {
                public static string _This = "Program";
                public static string _Path = "Workstation/Program";
            }

            public struct Documents
            {
                public static string _This = "Document";
                public static string _Path = "Workstation/Document";
            }

            public struct LockScreen
            {
                public static string _This = "LockScreen";
                public static string _Path = "Workstation/LockScreen";
            }

            public struct LockKeyboard
            {
                public static string _This = "LockKeyboard";
                public static string _Path = "Workstation/LockKeyboard";
            }

            public struct LockMouse
            {
                public static string _This = "LockMouse";
                public static string _Path = "Workstation/LockMouse";
            }

            public struct LockVoiceInsert
            {
                public static string _This = "LockVoiceInsert";
                public static string _Path = "Workstation/LockVoiceInsert";
            }

            public struct LockDevice
            {
                public static string _This = "LockDevice";
                public static string _Path = "Workstation/LockDevice";
            }

            /// <summary>
            /// The "Workstation/Net" key is reachable only through Net._Path; the parent struct has
            /// no matching field, unlike its other children.
            /// </summary>
            public struct Net
            {
                public static string _This = "Net";
                public static string _Path = "Workstation/Net";
            }

            public struct ServiceControl
            {
                public static string _This = "ServiceControl";
                public static string _Path = "Workstation/ServiceControl";
            }

            public struct Handouts
            {
                public static string _This = "Handout";
                public static string _Path = "Workstation/Handout";
            }
        }

        public struct Player
        {
            public static string _This = "Player";
            public static string _Path = "Player";
            /// <summary>
            /// Player._EventCall holds only the leaf "EventCall"; the full key "Player/EventCall"
            /// is in EventCall._Path.
            /// </summary>
            public static string _EventCall = "EventCall";

            public struct EventCall
            {
                public static string _This = "EventCall";
                public static string _Path = "Player/EventCall";
            }
        }

        public struct Streamer
        {
            public static string _This = "Streamer";
            public static string _Path = "Streamer";
            public static string _SDPAddress = "Streamer/SDP";
            public static string _ServerAddress = "Streamer/ServerAddress";

            /// <summary>
            /// The struct is named SDPAddress, but its segment is "SDP", so the full key is
            /// "Streamer/SDP".
            /// </summary>
            public struct SDPAddress
            {
                public static string _This = "SDP";
                public static string _Path = "Streamer/SDP";
            }

            public struct ServerAddress
            {
                public static string _This = "ServerAddress";
                public static string _Path = "Streamer/ServerAddress";
            }
        }

        public struct Whiteboard
        {
            public static string _This = "Whiteboard";
            public static string _Path = "Whiteboard";
        }

        public struct Browser
        {
            public static string _This = "Browser";
            public static string _Path = "Browser";
            public static string _Master = "Browser/Master";
            public static string _Client = "Browser/Client";

            public struct Master
            {
                public static string _This = "Master";
                public static string _Path = "Browser/Master";
            }

            public struct Client
            {
                public static string _This = "Client";
                public static string _Path = "Browser/Client";
            }
        }

        public struct Marker
        {
            public static string _This = "Marker";
            public static string _Path = "Marker";
        }
    }

    /// <summary>
    /// Helper methods that keep no state; the two Serialize overloads share one implementation, and
    /// Deserialize reverses their output.
    /// </summary>
    class Misc
    {
        /// <summary>
        /// Writes a_InData with BinaryFormatter into a growable memory stream, then copies only the
        /// bytes written into a new array of exactly that length. a_OutLen is set to 0 first, so if
        /// the formatter throws, the caller sees a length of 0 and a_OutData keeps whatever it held
        /// before.
        /// </summary>
        public static void Serialize(object a_InData, ref byte[] a_OutData, ref int a_OutLen)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            a_OutLen = 0;

            bf.Serialize(ms, a_InData);

            // After writing, the stream position equals the number of bytes produced, because
            // writing started at position 0 and never seeked back.
            int iLength = (int)ms.Position;
            a_OutLen = iLength;
            byte[] abOut = new byte[iLength];
            // GetBuffer returns the stream's internal array, which can be longer than the data
            // written, so the loop copies only the first iLength bytes. Returning the buffer
            // directly would add unused trailing bytes.
            byte[] abData = ms.GetBuffer();
            for (int ix1 = 0; ix1 < a_OutLen; ix1++)
            {
                abOut[ix1] = abData[ix1];
            }
            a_OutData = abOut;
        }

        /// <summary>
        /// Same as the overload above, but returns the array; a_OutLen still receives its length,
        /// which equals the returned array's Length.
        /// </summary>
        public static byte[] Serialize(object a_InData, ref int a_OutLen)
        {
            byte[] bRetVal = null;
            Serialize(a_InData, ref bRetVal, ref a_OutLen);
            return bRetVal;

        }

        /// <summary>
        /// Null input returns null without creating a formatter; any other array is read as one
        /// object graph starting at its first byte. The caller must cast the result to the expected
        /// type.
        /// </summary>
        public static object Deserialize(byte[] a_InData)
        {
            if (a_InData == null)
            {
                return null;
            }
            BinaryFormatter bf = new BinaryFormatter();
            // A binder set on a BinaryFormatter takes part in resolving the type named in the
            // stream to a runtime type before objects are created.
            bf.Binder = new SYNEVELCommon.MessageTypeBinder();
            MemoryStream ms = new MemoryStream(a_InData);
            ms.Position = 0;

            return bf.Deserialize(ms);
        }

		/// <summary>
		/// Ranks the six user types: Participant 0, Moderator 1, Speaker 2, Pupil 3, Student 4,
		/// Teacher 5. The ranks are distinct, so sorting ascending by this value puts a Participant
		/// first and a Teacher last. The rank order differs from the order of the case labels.
		/// </summary>
		public static int UserTypeToOrder(Enums.UserType t)
		{
			switch(t)
			{
				case Enums.UserType.Participant: return 0;
				case Enums.UserType.Pupil: return 3;
				case Enums.UserType.Student: return 4;
				case Enums.UserType.Teacher: return 5;
				case Enums.UserType.Speaker: return 2;
				case Enums.UserType.Moderator: return 1;
				// Any other value, such as an integer cast to Enums.UserType that matches none of
				// the cases above, throws instead of returning a rank, so callers that sort a
				// mixed list must expect the exception.
				default:
				{
					throw new Exception("Unknown user type!");
				}
			}
		}
	}
}
