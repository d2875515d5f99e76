// Stand-in for the tutor application, which the commit does not hold. Usage:
//   Tutor [server] [classroom]
// It connects through the project's STM (026) to the classroom server of that name (default: the
// machine's name), logs in as the tutor, joins the classroom (default "Classroom") and prints what
// happens there, one line each. Users are named by their workstation id; on joining, it names itself
// the classroom's tutor and lists the users already there ("user <id> present"). Its media utilities
// (003) run as the tutor application's do; the end of each file it sends is printed ("file sent
// <name> <status> <error>"). Commands, one a line:
//   set <path> <value>        set a property of the tutor, visible to all
//   move <id> <classroom> <product id>  tell the user to change to that classroom (Student's
//                             CLASSROOMCHANGE custom message), under that product's licence
//   watch <path>              print the changes of that property of any user ('*' matches a name)
//   state <id>|<session>|classroom <path> [<value>]  set a state of that user, session or the
//                             classroom (a whole number as a number, True/False as a truth
//                             value); without a value remove it
//   send <id>|classroom <text> send a text to a user or to the classroom
//   session <name>            create a session
//   add <session> <id>        put a user into a session
//   users <session>           ask for the users of a session
//   table <name> <id> ...     open a round table (012) of the tutor and these users
//   floor <name> <id>         give that user the floor at the round table
//   chat <name> <text>        say a chat line at the round table
//   tablechat <name> True|False  enable or disable the chat of the round table
//   say <text>                say a line in the classroom's chat (019's chat message)
//   message <id> <command> [text|ms]  send the user's tutor message window a command:
//                             ADDMESSAGE text, CLEARMESSAGES, CLOSEWINDOW, TIMEDCLOSE ms
//   vocab <file> <id>|classroom  start the vocabulary test (040) saved in the file
//   results                   print what the vocabulary test's results form shows
//   poll <id>|classroom <question>|<choice A>|<choice B>...  put a poll (016) to a user or the classroom
//   endpoll <id>|classroom    end the poll (016) of a user or the classroom
//   tem <id> <step>           send the user a step of the oral exam (TEM 4; 1: the participant's data)
//   apexam <id> <text>        ask the user for his AP exam ID with that text
//   sendfile <id> <file> <share>   send a file into a share of the user (020)
//   collectlogs <id> <zip> <share>  ask the user for his logs, zipped, into the tutor's share;
//                             the files then sent into the tutor's shares are taken ("file
//                             received <name> <status> <error>")
//   collect <id> &<share>\<file>  collect the user's recording into the tutor's share (as
//                             collectlogs, the files are then taken)
//   receive                   take the files sent into the tutor's shares (returned homework)
//   share <folder> <name>     share a folder of the tutor's under that name
//   watchfolder <name>        watch the share, for the users who listen to it
//   screen <id> [control]     send the tutor's screen to the user over unicast (009), with
//                             remote control by the user when asked
//   whiteboard <session>      open the whiteboard (042) of the session for its users and the tutor
//   board                     print the drawings on the tutor's whiteboard
//   saveboards <session>      save the session's boards of the users to files
//   open <id> <document>      open a document on the user's machine (032); "&<share>\<file>"
//                             names a file of the user's share
//   close <id> <document> <exit type>  close it by that policy (NOSAVE, ALLOWSAVE, Delete)
//   quit                      log out and end (so does the end of the input)
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrawControl;
using RoundTableLogic;
using STM;
using STM.Enums;
using STM.Objects;
using SYNEVEL.FileUtility;
using SYNEVELCommon;
using VocabActivity;
using VocabActivity.Common;

namespace Tutor
{
	internal static class Program
	{
		private static StateManager s_pStateManager;
		private static string s_strClassRoom;

		/// <summary>The round tables the tutor opens (012, as their creator).</summary>
		private static RoundTable s_pRoundTable;

		/// <summary>Whether the tutor takes the files sent into its shares (collects).</summary>
		private static bool s_bReceiving;

		/// <summary>The teacher side of the vocabulary tests (040).</summary>
		private static VocabTeacherSide s_pVocab;

		/// <summary>The ID of the last message sent to a tutor message window.</summary>
		private static long s_nMessageId;

		private static int Main(string[] args)
		{
			string strServer = args.Length > 0 ? args[0] : Environment.MachineName;
			s_strClassRoom = args.Length > 1 ? args[1] : "Classroom";

			s_pStateManager = new StateManager();
			// With a window the media utilities start, as in the tutor application; it is not shown.
			s_pStateManager.Initialize(new Form());
			HookEvents(s_pStateManager.Interface);
			if (!s_pStateManager.Interface.Connect(UserType.Tutor, strServer, ""))
			{
				Print("cannot connect to " + strServer);
				s_pStateManager.Shutdown();
				return 1;
			}

			string strLine;
			while ((strLine = Console.ReadLine()) != null)
			{
				strLine = strLine.Trim();
				if (strLine == "quit")
				{
					break;
				}
				if (strLine.Length > 0)
				{
					try
					{
						Command(strLine.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries));
					}
					catch (Exception e)
					{
						Print("error: " + e.Message);
					}
				}
			}

			if (s_pVocab != null)
			{
				s_pVocab.Close();
			}
			s_pStateManager.Shutdown();
			Print("bye");
			return 0;
		}

		private static void HookEvents(IStateManager a_pStateManager)
		{
			a_pStateManager.Events.eventConnected += delegate (IUser me, bool reconnected) { Print("connected as " + Name(me)); };
			a_pStateManager.Events.eventDisconnected += delegate { Print("disconnected"); };
			a_pStateManager.Events.eventUncombatibleVersion += delegate { Print("refused: another STM version"); };
			a_pStateManager.Events.eventLoginStatusChanged += delegate (LoginStatus status)
			{
				Print("login " + status);
				if (status == LoginStatus.LOGGED_IN)
				{
					// Its user type, visible to all as the tutor application's is: by it a student's
					// tutor selection lists the tutor.
					PropertyBag pBag = Shared("user_type", UserType.Tutor);
					pBag.SetProperty("Name", "Tutor");
					s_pStateManager.CommonOperations.JoinClassRoom(s_strClassRoom, pBag);
				}
			};
			a_pStateManager.Events.eventClassRoomUserChanged += delegate (IClassRoom classRoom, IUser user, StateOperation operation)
			{
				if (IsMe(user))
				{
					Print((operation == StateOperation.ADD ? "joined " : "left ") + classRoom.Name);
					if (operation == StateOperation.ADD)
					{
						// As the tutor application does, the classroom names its tutor (its state
						// "tutor"), by which the students find theirs; then the users already there.
						PropertyBag pBag = Shared("tutor", user);
						s_pStateManager.CommonOperations.SetState(classRoom, classRoom, pBag);
						for (int i = 0; i < classRoom.UserListInterface.Count; i++)
						{
							if (!IsMe(classRoom.UserListInterface.GetUserInterface(i)))
							{
								Print("user " + Name(classRoom.UserListInterface.GetUserInterface(i)) + " present");
							}
						}
					}
				}
				else
				{
					Print("user " + Name(user) + (operation == StateOperation.ADD ? " joined" : " left"));
				}
			};
			a_pStateManager.Events.eventClassRoomSessionChanged += delegate (IClassRoom classRoom, ISession session, StateOperation operation)
			{
				Print("session " + session.SessionId + " " + Op(operation));
			};
			a_pStateManager.Events.eventSessionUserChanged += delegate (IClassRoom classRoom, ISession session, IUser user, StateOperation operation)
			{
				Print("session " + session.SessionId + " user " + Name(user) + " " + Op(operation));
			};
			a_pStateManager.Events.eventSessionUserListReceived += delegate (IClassRoom classRoom, ISession session, IUserList users)
			{
				StringBuilder text = new StringBuilder();
				for (int i = 0; i < users.Count; i++)
				{
					text.Append(i == 0 ? "" : " ").Append(Name(users.GetUserInterface(i)));
				}
				Print("session " + session.SessionId + " users: " + text);
			};
			s_pStateManager.CommonOperations.Events.eventUserObjectReceived += delegate (IUser from, IClassRoom classRoom, object data)
			{
				Print("object from " + Name(from) + ": " + data);
			};
			s_pStateManager.CommonOperations.Events.eventClassRoomObjectReceived += delegate (IUser from, IClassRoom classRoom, object data)
			{
				Print("classroom object from " + Name(from) + ": " + data);
			};
			s_pStateManager.FileOperations.Events.eventFileStartSend += delegate (STM.Events.FileStartEventArgs e)
			{
				IFileTransfer pTransfer = e.TransferArgs.Transfer;
				pTransfer.eventTransferEnded += delegate (TransferEndedEventArgs a_Args)
				{
					Print("file sent " + System.IO.Path.GetFileName(pTransfer.Filename) + " " + pTransfer.Status + " " + pTransfer.Error);
				};
			};
			s_pStateManager.CommonOperations.Events.eventSessionObjectReceived += delegate (IUser from, IClassRoom classRoom, ISession session, object data)
			{
				Print("session " + session.SessionId + " object from " + Name(from) + ": " + Text(data));
			};
		}

		private static void Command(string[] a_pWords)
		{
			IClassRoom pClassRoom = s_pStateManager.ClassRoomListInterface.GetClassRoomInterface(s_strClassRoom);
			if (pClassRoom == null)
			{
				Print("not in " + s_strClassRoom);
				return;
			}
			IUser me = null;
			s_pStateManager.WhoAmI(ref me);

			switch (a_pWords[0])
			{
			case "set":
			{
				PropertyBag pBag = Shared(a_pWords[1], a_pWords.Length > 2 ? a_pWords[2] : "");
				s_pStateManager.CommonOperations.SetState(pClassRoom, me, pBag);
				break;
			}
			case "move":
			{
				// The tutor's custom message as Student (019) reads it: its type, the classroom,
				// the product and its modules.
				string[] pArgs = a_pWords[2].Split(' ');
				GUICustomMessage.Message pMessage = new GUICustomMessage.Message();
				pMessage.Type = GUICustomMessage.MessageTypes.CLASSROOMCHANGE;
				pMessage.Data["ClassroomName"] = pArgs[0];
				pMessage.Data["product_id"] = int.Parse(pArgs[1]);
				pMessage.Data["moduleinfo"] = 0;
				s_pStateManager.CommonOperations.SendObject(pClassRoom, User(pClassRoom, a_pWords[1]), pMessage);
				break;
			}
			case "watch":
				s_pStateManager.Events.HookProperty(a_pWords[1], new STM.Events.STMUserPropertyChanged(PropertyChanged));
				break;
			case "state":
			{
				// A state of a user, a session or the classroom, as the tutor application sets
				// the students' locks, player and activity: a whole number goes as a number, True or
				// False as a truth value.
				string[] pArgs = a_pWords[2].Split(new char[] { ' ' }, 2);
				IItem pItem = a_pWords[1] == "classroom" ? (IItem)pClassRoom
					: pClassRoom.SessionListInterface.GetSessionInterface(a_pWords[1]) as IItem ?? User(pClassRoom, a_pWords[1]);
				int iValue;
				bool bValue;
				PropertyBag pBag = Shared(pArgs[0], pArgs.Length < 2 ? "" : int.TryParse(pArgs[1], out iValue) ? (object)iValue : bool.TryParse(pArgs[1], out bValue) ? (object)bValue : pArgs[1]);
				if (pArgs.Length < 2)
				{
					s_pStateManager.CommonOperations.RemoveState(pClassRoom, pItem, pBag);
				}
				else
				{
					s_pStateManager.CommonOperations.SetState(pClassRoom, pItem, pBag);
				}
				break;
			}
			case "send":
			{
				IItem pDestination = a_pWords[1] == "classroom" ? (IItem)pClassRoom : User(pClassRoom, a_pWords[1]);
				s_pStateManager.CommonOperations.SendObject(pClassRoom, pDestination, a_pWords.Length > 2 ? a_pWords[2] : "");
				break;
			}
			case "session":
				s_pStateManager.CommonOperations.CreateSession(pClassRoom, a_pWords[1], SessionType.Session);
				break;
			case "add":
				s_pStateManager.CommonOperations.AddUserToSession(pClassRoom, Session(pClassRoom, a_pWords[1]), User(pClassRoom, a_pWords[2]));
				break;
			case "users":
				s_pStateManager.CommonOperations.GetSessionUserList(pClassRoom, Session(pClassRoom, a_pWords[1]), null);
				break;
			case "table":
				OpenRoundTable(pClassRoom, me, a_pWords[1], a_pWords.Length > 2 ? a_pWords[2] : "");
				break;
			case "floor":
			{
				Conference pConference = Table(a_pWords[1]);
				pConference.SetActiveSpeaker(pConference.Participants.Get(User(pClassRoom, a_pWords[2])), true);
				break;
			}
			case "chat":
				Table(a_pWords[1]).SendMessage(a_pWords.Length > 2 ? a_pWords[2] : "");
				break;
			case "tablechat":
				Table(a_pWords[1]).ChatEnabled = bool.Parse(a_pWords[2]);
				break;
			case "say":
			{
				// A line of the tutor's chat, to the whole classroom, as Student (019) reads it.
				GUIMessages.ChatMessage pMessage = new GUIMessages.ChatMessage();
				pMessage.Type = GUIMessages.ChatMessage.ChatMessageType.PublicMessage;
				pMessage.SenderName = "Tutor";
				pMessage.Message = string.Join(" ", a_pWords, 1, a_pWords.Length - 1);
				s_pStateManager.CommonOperations.SendObject(pClassRoom, pClassRoom, pMessage);
				break;
			}
			case "message":
			{
				// A command to the user's tutor message window (019 MessageCommands), with its
				// text or its time; each added message has a new ID.
				string[] pArgs = a_pWords[2].Split(new char[] { ' ' }, 2);
				StudentApplication.MessageCommands command = (StudentApplication.MessageCommands)Enum.Parse(typeof(StudentApplication.MessageCommands), pArgs[0]);
				GUICustomMessage.UserMessage pMessage = new GUICustomMessage.UserMessage();
				pMessage.Data[StudentApplication.MessageCommandStrings.COMMAND] = command;
				if (command == StudentApplication.MessageCommands.ADDMESSAGE)
				{
					pMessage.Data[StudentApplication.MessageCommandStrings.MESSAGEID] = ++s_nMessageId;
					pMessage.Data[StudentApplication.MessageCommandStrings.MESSAGE] = pArgs.Length > 1 ? pArgs[1] : "";
				}
				else if (command == StudentApplication.MessageCommands.TIMEDCLOSE)
				{
					pMessage.Data[StudentApplication.MessageCommandStrings.SHOWTIME] = int.Parse(pArgs[1]);
				}
				s_pStateManager.CommonOperations.SendObject(pClassRoom, User(pClassRoom, a_pWords[1]), pMessage);
				break;
			}
			case "vocab":
			{
				if (s_pVocab == null)
				{
					s_pVocab = new VocabTeacherSide(s_pStateManager.Interface);
				}
				IItem pItem = a_pWords[2] == "classroom" ? (IItem)pClassRoom : User(pClassRoom, a_pWords[2]);
				s_pVocab.Start(pClassRoom, pItem, Storing.Load(a_pWords[1]));
				break;
			}
			case "results":
				PrintResults();
				break;
			case "poll":
			{
				// The poll data as the tutor's poll view (016 frmTutorView) hands it on: "Q" the
				// question, each choice under its letter.
				string[] pParts = a_pWords[2].Split('|');
				SortedList pPoll = new SortedList();
				pPoll.Add("Q", pParts[0]);
				for (int i = 1; i < pParts.Length; i++)
				{
					pPoll.Add(((char)('A' + i - 1)).ToString(), pParts[i]);
				}
				PropertyBag pBag = Shared(PollQuery.Constants.PN_POLLQUERY, pPoll);
				IItem pItem = a_pWords[1] == "classroom" ? (IItem)pClassRoom : User(pClassRoom, a_pWords[1]);
				s_pStateManager.CommonOperations.SetState(pClassRoom, pItem, pBag);
				break;
			}
			case "endpoll":
			{
				// The tutor's poll view ends the poll by taking its state away.
				PropertyBag pBag = new PropertyBag();
				pBag.SetProperty(PollQuery.Constants.PN_POLLQUERY, null);
				IItem pItem = a_pWords[1] == "classroom" ? (IItem)pClassRoom : User(pClassRoom, a_pWords[1]);
				s_pStateManager.CommonOperations.RemoveState(pClassRoom, pItem, pBag);
				break;
			}
			case "tem":
			{
				// A step of the oral exam (TEM 4) to the user, as the tutor application's custom message.
				GUICustomMessage.Message pMessage = new GUICustomMessage.Message();
				pMessage.Type = 7;
				pMessage.Data["ActivityType"] = GUICommon.TEMActivity.ActivityType.TEM_4;
				pMessage.Data["TestState"] = (GUICommon.TEMActivity.TestState)int.Parse(a_pWords[2]);
				s_pStateManager.CommonOperations.SendObject(pClassRoom, User(pClassRoom, a_pWords[1]), pMessage);
				break;
			}
			case "apexam":
			{
				// The AP exam asks the user for his ID (Command 1: show the number dialog) with a text.
				GUICustomMessage.Message pMessage = new GUICustomMessage.Message();
				pMessage.Data["Command"] = 1;
				pMessage.Data["Message"] = a_pWords.Length > 2 ? a_pWords[2] : "";
				PropertyBag pBag = new PropertyBag();
				pBag.SetProperty("Activities/APExam/Message", pMessage);
				s_pStateManager.CommonOperations.SetState(pClassRoom, User(pClassRoom, a_pWords[1]), pBag);
				break;
			}
			case "sendfile":
			{
				string[] pArgs = a_pWords[2].Split(' ');
				s_pStateManager.FileOperations.Send(pClassRoom, User(pClassRoom, a_pWords[1]), pArgs[0], pArgs[1], "handout", null);
				break;
			}
			case "collectlogs":
			{
				// As the tutor application asks a student for his logs (a custom message of type 5):
				// zipped under that name, sent into the tutor's share of that name, which then takes
				// the files sent to it.
				string[] pArgs = a_pWords[2].Split(' ');
				Receive();
				GUICustomMessage.Message pMessage = new GUICustomMessage.Message();
				pMessage.Type = 5;
				pMessage.Data["LogfileName"] = pArgs[0];
				pMessage.Data["ShareName"] = pArgs[1];
				s_pStateManager.CommonOperations.SendObject(pClassRoom, User(pClassRoom, a_pWords[1]), pMessage);
				break;
			}
			case "collect":
			{
				// As the tutor application collects a student's recording: where it goes (a file
				// of the tutor's share, "&<share>\<file>"), saved as WAVE, then the command.
				Receive();
				PropertyBag pInfo = new PropertyBag();
				pInfo.SetProperty("player/collect/fileinfo", a_pWords[2]);
				pInfo.SetProperty("player/collect/savetype", 0);
				pInfo.Inherit = true;
				pInfo.VisibleToAll = true;
				s_pStateManager.CommonOperations.SetState(pClassRoom, User(pClassRoom, a_pWords[1]), pInfo);
				// The command goes back to none first, so each collect is a change the student sees.
				for (int nCommand = 0; nCommand <= 1; nCommand++)
				{
					PropertyBag pCommand = Shared("player/collect/command", nCommand);
					s_pStateManager.CommonOperations.SetState(pClassRoom, User(pClassRoom, a_pWords[1]), pCommand);
				}
				break;
			}
			case "receive":
				Receive();
				break;
			case "share":
				s_pStateManager.FileOperations.Share(pClassRoom, me, a_pWords[1], a_pWords[2], 0);
				break;
			case "watchfolder":
				s_pStateManager.FileOperations.WatchFolder(pClassRoom, me, a_pWords[1]);
				break;
			case "screen":
			{
				// Unicast to the user's own address; remote control is the viewer's property.
				PropertyBag pSource = new PropertyBag();
				pSource.SetProperty(SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE, SYNEVELCommonDefs.SYNEVEL_SCREEN_CONNECTION_TYPE_UNICAST);
				PropertyBag pViewer = new PropertyBag();
				pViewer.Add(pSource);
				pViewer.SetProperty(SYNEVELCommonDefs.SYNEVEL_SCREEN_REMOTE_CONTROL, (a_pWords.Length > 2 && a_pWords[2] == "control").ToString());
				s_pStateManager.ScreenOperations.StartScreenTransfer(pClassRoom, me, User(pClassRoom, a_pWords[1]), pSource, pViewer);
				break;
			}
			case "whiteboard":
				s_pStateManager.WhiteboardOperations.Start(pClassRoom, Session(pClassRoom, a_pWords[1]));
				s_pStateManager.WhiteboardOperations.Join(pClassRoom, Session(pClassRoom, a_pWords[1]));
				Print("whiteboard " + a_pWords[1] + (Board() != null ? " open" : " not open"));
				break;
			case "board":
				PrintBoard();
				break;
			case "saveboards":
			{
				// Save(false): each board into a new file of its user's documents folder.
				PropertyBag pBag = new PropertyBag();
				pBag.SetProperty(((int)SYNEVELCommonDefs.WhiteboardProperty.Save).ToString(), false);
				s_pStateManager.WhiteboardOperations.SetProperty(pClassRoom, Session(pClassRoom, a_pWords[1]), pBag);
				break;
			}
			case "open":
				s_pStateManager.WorkstationOperations.OpenDocument(pClassRoom, User(pClassRoom, a_pWords[1]), a_pWords[2], null);
				break;
			case "close":
			{
				string[] pArgs = a_pWords[2].Split(' ');
				PropertyBag pBag = new PropertyBag();
				pBag.SetProperty(SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_EXITTYPE, pArgs[1]);
				s_pStateManager.WorkstationOperations.CloseDocument(pClassRoom, User(pClassRoom, a_pWords[1]), pArgs[0], pBag);
				break;
			}
			default:
				Print("unknown command " + a_pWords[0]);
				break;
			}
		}

		/// <summary>
		/// From the first collect (or receive) on, the tutor takes the files sent into its shares.
		/// </summary>
		private static void Receive()
		{
			if (s_bReceiving)
			{
				return;
			}
			s_bReceiving = true;
			s_pStateManager.FileOperations.Events.eventFileStartReceive += delegate (STM.Events.FileStartEventArgs e)
			{
				IFileTransfer pTransfer = e.TransferArgs.Transfer;
				pTransfer.eventTransferEnded += delegate (TransferEndedEventArgs a_Args)
				{
					Print("file received " + System.IO.Path.GetFileName(pTransfer.Filename) + " " + pTransfer.Status + " " + pTransfer.Error);
				};
				pTransfer.Continue();
			};
		}

		/// <summary>
		/// A round table of the tutor (its master) and the users given, which the round table logic
		/// opens as a session of the classroom; what happens at it is printed.
		/// </summary>
		private static void OpenRoundTable(IClassRoom a_pClassRoom, IUser a_pMe, string a_strName, string a_strIds)
		{
			if (s_pRoundTable == null)
			{
				s_pRoundTable = new RoundTable(s_pStateManager.Interface, true);
			}
			Conference pConference = new Conference(a_pClassRoom, a_strName);
			pConference.OnParticipantAudioModeChanged += delegate (object sender, ParticipantAudioModeChangedEventArgs e)
			{
				Print("table " + a_strName + " user " + Name(e.Participant.User) + " " + Mode(e.AudioMode));
			};
			pConference.OnChatMessageReceived += delegate (object sender, ChatMessageEventArgs e)
			{
				Print("table " + a_strName + " chat from " + Name(e.Participant.User) + ": " + e.Message);
			};
			// The participants are taken up (their states set, their joining the session) once
			// the round table's session is there.
			pConference.Participants.Add(new Participant(a_pMe));
			foreach (string strId in a_strIds.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				pConference.Participants.Add(new Participant(User(a_pClassRoom, strId)));
			}
			s_pRoundTable.Conferences.Add(pConference);
		}

		private static Conference Table(string a_strName)
		{
			int i = s_pRoundTable == null ? -1 : s_pRoundTable.Conferences.IndexOf(new Conference(a_strName));
			if (i == -1)
			{
				throw new ArgumentException("no round table " + a_strName);
			}
			return s_pRoundTable.Conferences[i];
		}

		/// <summary>
		/// What the open results form of a vocabulary test shows: its count line and a row per
		/// student (name, score, answers). The form opens with the first result; this waits for it
		/// up to 10 seconds and reads it on the form's own thread.
		/// </summary>
		private static void PrintResults()
		{
			ResultsForm pForm = null;
			for (int i = 0; i < 100 && pForm == null; i++, System.Threading.Thread.Sleep(100))
			{
				pForm = Application.OpenForms.Cast<Form>().ToArray().OfType<ResultsForm>().FirstOrDefault();
			}
			if (pForm == null)
			{
				Print("no results");
				return;
			}
			pForm.Invoke((MethodInvoker)delegate
			{
				StringBuilder text = new StringBuilder("results " + pForm.Controls.Find("labelCount", true)[0].Text + ":");
				foreach (DataGridViewRow pRow in ((DataGridView)pForm.Controls.Find("listResults", true)[0]).Rows)
				{
					text.Append(" |");
					foreach (DataGridViewCell pCell in pRow.Cells)
					{
						text.Append(" ").Append(pCell.Value);
					}
				}
				Print(text.ToString());
			});
		}

		/// <summary>
		/// The tutor's whiteboard window once it is open (waiting up to 10 seconds), else null.
		/// </summary>
		private static Form Board()
		{
			Form pForm = null;
			for (int i = 0; i < 100 && pForm == null; i++, System.Threading.Thread.Sleep(100))
			{
				pForm = Application.OpenForms.Cast<Form>().ToArray().OfType<Whiteboard.FrmMain>().FirstOrDefault(f => f.Visible);
			}
			return pForm;
		}

		/// <summary>
		/// The drawings on the tutor's whiteboard, once it shows any (up to 10 seconds), read on the
		/// board's own thread: their kinds and, for a line, its ends.
		/// </summary>
		private static void PrintBoard()
		{
			string strText = null;
			Form pForm = Board();
			for (int i = 0; i < 100 && strText == null && pForm != null; i++, System.Threading.Thread.Sleep(100))
			{
				pForm.Invoke((MethodInvoker)delegate
				{
					GraphList pGraphs = pForm.Controls.OfType<Canvas>().Single().GraphList;
					for (int j = 0; j < pGraphs.Count; j++)
					{
						strText = (j == 0 ? "" : strText + " ") + pGraphs[j].GetType().Name + (pGraphs[j] is GraphLine ? Ends((GraphLine)pGraphs[j]) : "");
					}
				});
			}
			Print("board " + (strText ?? "empty"));
		}

		/// <summary>
		/// A line's ends, as the line keeps them (its serialized fields).
		/// </summary>
		private static string Ends(GraphLine a_pLine)
		{
			System.Runtime.Serialization.SerializationInfo pInfo = new System.Runtime.Serialization.SerializationInfo(typeof(GraphLine), new System.Runtime.Serialization.FormatterConverter());
			a_pLine.GetObjectData(pInfo, new System.Runtime.Serialization.StreamingContext());
			return " " + pInfo.GetValue("Start0", typeof(object)) + "-" + pInfo.GetValue("End0", typeof(object));
		}

		/// <summary>
		/// A round table audio mode by the round table's own names (the chat control's share their values).
		/// </summary>
		private static string Mode(AudioModes a_Mode)
		{
			switch (a_Mode)
			{
			case AudioModes.Silent:
				return "Silent";
			case AudioModes.Speaking:
				return "Speaking";
			default:
				return a_Mode.ToString();
			}
		}

		private static void PropertyChanged(IClassRoom a_pClassRoom, IUser a_pUser, string a_strName, IStateList a_pState, StateOperation a_Operation)
		{
			Print("property " + Name(a_pUser) + " " + a_strName + " = " + a_pState.Value + " (" + Op(a_Operation) + ")");
		}

		private static IUser User(IClassRoom a_pClassRoom, string a_strId)
		{
			for (int i = 0; i < a_pClassRoom.UserListInterface.Count; i++)
			{
				IUser user = a_pClassRoom.UserListInterface.GetUserInterface(i);
				if (Name(user) == a_strId)
				{
					return user;
				}
			}
			throw new ArgumentException("no user " + a_strId + " in " + a_pClassRoom.Name);
		}

		private static ISession Session(IClassRoom a_pClassRoom, string a_strName)
		{
			ISession session = a_pClassRoom.SessionListInterface.GetSessionInterface(a_strName);
			if (session == null)
			{
				throw new ArgumentException("no session " + a_strName + " in " + a_pClassRoom.Name);
			}
			return session;
		}

		private static bool IsMe(IUser a_pUser)
		{
			IUser me = null;
			s_pStateManager.WhoAmI(ref me);
			return a_pUser.Equals(me);
		}

		/// <summary>
		/// An operation as a word (several names of the enum share one value).
		/// </summary>
		private static string Op(StateOperation a_Operation)
		{
			switch (a_Operation)
			{
			case StateOperation.ADD:
				return "added";
			case StateOperation.DELETE:
				return "removed";
			case StateOperation.UPDATE:
				return "updated";
			default:
				return a_Operation.ToString();
			}
		}

		/// <summary>
		/// A state of one value as the tutor application sets it: inherited and seen by all.
		/// </summary>
		private static PropertyBag Shared(string a_strName, object a_pValue)
		{
			PropertyBag pBag = new PropertyBag();
			pBag.SetProperty(a_strName, a_pValue);
			pBag.Inherit = true;
			pBag.VisibleToAll = true;
			return pBag;
		}

		/// <summary>
		/// A received object as the tutor's windows show it: a chat line (019) by its text.
		/// </summary>
		private static object Text(object a_pData)
		{
			GUIMessages.ChatMessage pChat = a_pData as GUIMessages.ChatMessage;
			return pChat != null ? "chat " + pChat.Message : a_pData;
		}

		private static string Name(IUser a_pUser)
		{
			return a_pUser == null ? "?" : a_pUser.WsId.ToString();
		}

		private static void Print(string a_strText)
		{
			lock (typeof(Program))
			{
				Console.WriteLine(a_strText);
			}
		}
	}
}
