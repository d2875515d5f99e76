/*
 * Runs scripted, timed test sequences on a background thread and reports each step as an event. A
 * TestThread is built for one test type, with either a single interval (log-on) or a table of
 * intervals (speak, mixer, file open). Start creates the matching nested sequence object, zeroes
 * its counter and launches the worker. The worker raises StartTestRound, then on every tick
 * sleeps, advances the counter and asks the sequence which action is due. Only changes of action
 * are reported, each turned into a TestWindowEventArgs event. Events are raised on the worker
 * thread, not on the thread that called Start.
 */
using System;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Carries an event type with either an int or a string value; only the field matching the
	/// constructor used is set, and the other keeps its default of 0 or null.
	/// </summary>
	public class TestingWindowEventArgs : System.EventArgs
	{
		public TestingWindowEventArgs(TestWindowEventType typeParameter)
		{
			type = typeParameter;
		}

		public TestingWindowEventArgs(TestWindowEventType typeParameter, int valueParameter)
		{
			type = typeParameter;
			parameter = valueParameter;

		}

		public TestingWindowEventArgs(TestWindowEventType typeParameter, string stringParameter)
		{
			type = typeParameter;
			parameter2 = stringParameter;
		}

		public TestWindowEventType Event
		{
			get { return type; }
			set { type = value; }
		}

		public int Parameter
		{
			get { return parameter; }
			set { parameter = value; }
		}

		public string ParameterString
		{
			get { return parameter2; }
			set { parameter2 = value; }
		}

		private TestWindowEventType type;
		private int parameter;	//since the number is directly recieve, I setup the format like this
		private string parameter2;
	}

	public class TestThread
	{

		/// <summary>
		/// Handlers receive the nested TestWindowEventArgs declared below, not the
		/// TestingWindowEventArgs class above.
		/// </summary>
		public delegate void TestThreadEventHandler(Object sender, TestWindowEventArgs e);
		
		public event TestThreadEventHandler TestThreadEvent;

		/// <summary>
		/// Gives data only to the log-on test, whose LoginTest uses interval as its phase length;
		/// the other test types need a constructor that supplies their table, because their
		/// sequence objects read the table's length.
		/// </summary>
		public TestThread(TestWindowTestType testType, int interval)
		{
			threadInterval = interval;
			TestThreadEvent = null;

			mainTestType = testType;
			threadLoop = true;
			myThread = null;

		}

		/// <summary>
		/// Only the table for the given test type is set. The assignment keeps the caller's array
		/// by reference, so later changes to it are seen by DoTest. Speak uses entries 0-3 as phase
		/// durations; mixer needs at least nine entries; file open needs at least three.
		/// </summary>
		public TestThread(TestWindowTestType testType, int[] paramTable)
		{
			switch(testType)
			{
				case TestWindowTestType.Speak:
					speakTestIntervalTable = new int[paramTable.Length];
					speakTestIntervalTable = paramTable;
					break;
				case TestWindowTestType.Mixer:
					mixerTestIntervalTable = new int[paramTable.Length];
					mixerTestIntervalTable = paramTable;
					break;
				case TestWindowTestType.FileOpen:
					fileOpenTestIntervalTable = new int[paramTable.Length];
					fileOpenTestIntervalTable = paramTable;
					break;
			}

			TestThreadEvent = null;

			mainTestType = testType;
			threadLoop = true;
			myThread = null;

		}

		/// <summary>
		/// Sets up only FileOpen; for any other type the table, path and source type are ignored.
		/// The path goes out with the OpenFile event, and the source type picks stream or file
		/// events.
		/// </summary>
		public TestThread(TestWindowTestType testType, int[] paramTable, string stringParameter, OpenSourceType typeParameter)
		{
			if(testType == TestWindowTestType.FileOpen)
			{
				fileOpenTestIntervalTable = new int[paramTable.Length];
				fileOpenTestIntervalTable = paramTable;
				fileToOpen = stringParameter;
				type = typeParameter;
			}

			TestThreadEvent = null;

			mainTestType = testType;
			threadLoop = true;
			myThread = null;
		}

		~TestThread()
		{

		}

		/// <summary>
		/// When called from the loop this runs on the worker thread, so handlers that touch forms
		/// must marshal to the form's thread themselves; with no subscribers nothing is raised.
		/// </summary>
		protected virtual void OnMyEvent(TestWindowEventArgs e)
		{
			
			if(TestThreadEvent != null)
				TestThreadEvent(this, e);
		}

		/// <summary>
		/// Each call builds a fresh sequence object, so per-sequence state such as the mixer volume
		/// starts again from its initial value.
		/// </summary>
		public void Start()
		{
			switch(mainTestType)
			{
				case TestWindowTestType.LogOn:
					loginTestTimeCounter = 0;
					loginTestSequence = new LoginTest(threadInterval);
					break;
				case TestWindowTestType.Speak:
					speakTestTimeCounter = 0;
					speakTestSequence = new SpeakTest(speakTestIntervalTable);
					break;
				case TestWindowTestType.Mixer:
					mixerTestTimeCounter = 0;
					mixerTestSequence = new MixerTest(mixerTestIntervalTable);
					break;
				case TestWindowTestType.FileOpen:
					fileOpenTestTimeCounter = 0;
					fileOpenTestSequence = new FileOpenTest(fileOpenTestIntervalTable);
					break;
			}


			// Stop clears threadLoop, so it must be set again here or a restarted worker would
			// leave its loop at once.
			threadLoop = true;
			myThread = new System.Threading.Thread(new System.Threading.ThreadStart(testThread));
			myThread.Start();
		}

		/// <summary>
		/// Clearing threadLoop ends the loop after its current tick; Abort interrupts the worker,
		/// and Join waits for it to finish before the references are dropped.
		/// </summary>
		public void Stop()
		{
			threadLoop = false;
			if(myThread != null)
			{
				myThread.Abort();
				myThread.Join();
			}
			myThread = null;

			loginTestSequence = null;
			speakTestSequence = null;
			mixerTestSequence = null;
		}

		private void testThread()
		{
			Console.WriteLine("Thread run start.");
			// Raised once per Start, before the first sleep; StopTestRound comes only from the
			// speak test's Reset.
			OnMyEvent(new TestWindowEventArgs(TestWindowEventType.StartTestRound));
			while(threadLoop)
			{
				// Because the sleep comes first, the first DoTest call sees a counter of 100,
				// never 0.
				System.Threading.Thread.Sleep(THREAD_INTERVAL);

				switch(mainTestType)
				{
					case TestWindowTestType.LogOn:
						runLoginTest();
						break;
					case TestWindowTestType.Speak:
						runSpeakTest();
						break;
					case TestWindowTestType.Mixer:
						runMixerTest();
						break;
					case TestWindowTestType.FileOpen:
						runFileOpenTest();
						break;
				}
			}
			Console.WriteLine("Thread run end.");
		}


		private void runLoginTest()
		{
			// The counter steps by THREAD_INTERVAL, the sleep per tick, so it counts milliseconds.
			// Time spent in handlers is not counted, so it falls behind real time.
			loginTestTimeCounter += THREAD_INTERVAL;
			if(loginTestSequence != null)
			{
				switch(loginTestSequence.DoTest(loginTestTimeCounter))
				{
					case LoginTest.LogOnTestActionType.Nothing:
						break;
					case LoginTest.LogOnTestActionType.Unjoin:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.Unjoin));
						break;
					case LoginTest.LogOnTestActionType.Join:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.Join));
						break;
					// Reset raises no event; zeroing the counter makes the next DoTest return to
					// Nothing, which starts the Unjoin/Join cycle again.
					case LoginTest.LogOnTestActionType.Reset:
						loginTestTimeCounter = 0;
						break;
				}
			}
		}

		private void runSpeakTest()
		{
			speakTestTimeCounter += THREAD_INTERVAL;
			if(speakTestSequence != null)
			{
				switch(speakTestSequence.DoTest(speakTestTimeCounter))
				{
					case SpeakTest.SpeakTestActionType.Nothing:
						break;
					case SpeakTest.SpeakTestActionType.StartSpeak:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.StartSpeak));
						break;
					case SpeakTest.SpeakTestActionType.StopSpeak:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.StopSpeak));
						break;
					case SpeakTest.SpeakTestActionType.NewFile:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.NewFile));
						break;
					// Speak is the only test that reports the end of a round; zeroing the counter
					// replays the table from StartSpeak.
					case SpeakTest.SpeakTestActionType.Reset:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.StopTestRound));
						speakTestTimeCounter = 0;
						break;
				}
			}
		}

		private void runMixerTest()
		{
			MixerTest.MixerTestActionType tmp = MixerTest.MixerTestActionType.Nothing;

			mixerTestTimeCounter += THREAD_INTERVAL;
			if(mixerTestSequence != null)
			{
				tmp = mixerTestSequence.DoTest(mixerTestTimeCounter);
				switch(tmp)
				{
					case MixerTest.MixerTestActionType.Nothing:
						break;
					// MainVolumeValue is read after DoTest has already stepped it, so the event
					// carries the new volume.
					case MixerTest.MixerTestActionType.ChangeMainVolume:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.ChangeMainVolume, mixerTestSequence.MainVolumeValue));
						break;
					// Two distinct values let the change check report back-to-back mute steps;
					// both map to the same event, so each round toggles mute twice, and the same
					// holds for sidetone.
					case MixerTest.MixerTestActionType.ToggleMute1:
					case MixerTest.MixerTestActionType.ToggleMute2:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.ToggleMute));
						break;
					case MixerTest.MixerTestActionType.ToggleSidetone1:
					case MixerTest.MixerTestActionType.ToggleSidetone2:
						OnMyEvent(new TestWindowEventArgs(TestWindowEventType.ToggleSideTone));
						break;
					// No event is raised, and the volume is not reset, so it keeps stepping across
					// rounds until it wraps.
					case MixerTest.MixerTestActionType.Reset:
						mixerTestTimeCounter = 0;
						break;
				}
			}
		}

		private void runFileOpenTest()
		{
			FileOpenTest.FileOpenTestActionType actionType = FileOpenTest.FileOpenTestActionType.Nothing;
			TestWindowEventType eventType = TestWindowEventType.None;

			fileOpenTestTimeCounter += THREAD_INTERVAL;
			if(fileOpenTestSequence != null)
			{
				actionType = fileOpenTestSequence.DoTest(fileOpenTestTimeCounter);
				switch(actionType)
				{
					case FileOpenTest.FileOpenTestActionType.Nothing:
						break;

					case FileOpenTest.FileOpenTestActionType.OpenFile:
						// Only Stream selects the stream events; File, MSStream and None all give
						// the file events. The path travels only with the open event.
						eventType = (type == OpenSourceType.Stream ? TestWindowEventType.StreamOpen : TestWindowEventType.FileOpen);
						OnMyEvent(new TestWindowEventArgs(eventType, fileToOpen));
						break;

					case FileOpenTest.FileOpenTestActionType.NewFile:
						eventType = (type == OpenSourceType.Stream ? TestWindowEventType.StreamNext : TestWindowEventType.FileNext);
						OnMyEvent(new TestWindowEventArgs(eventType));
						break;

					case FileOpenTest.FileOpenTestActionType.Reset:
						fileOpenTestTimeCounter = 0;
						break;
				}
			}
		}



		/// <summary>
		/// The int is exposed as MainVolume and the string as FilePathAndName; events built with
		/// the type-only constructor leave them at 0 and null.
		/// </summary>
		public class TestWindowEventArgs : System.EventArgs
		{
			public TestWindowEventArgs(TestWindowEventType typeParameter)
			{
				type = typeParameter;
			}

			public TestWindowEventArgs(TestWindowEventType typeParameter, int valueParameter)
			{
				type = typeParameter;
				parameter = valueParameter;
			}

			public TestWindowEventArgs(TestWindowEventType typeParameter, string StringParameter)
			{
				type = typeParameter;
				stringParameter = StringParameter;
			}

			public TestWindowEventType Event
			{
				get { return type; }
				set { type = value; }
			}

			public int MainVolume
			{
				get { return parameter; }
				set { parameter = value; }
			}

			public string FilePathAndName
			{
				get { return stringParameter; }
				set { stringParameter = value; }
			}

			private TestWindowEventType type;
			private int parameter;	//since the number is directly recieve, I setup the format like this
			private string stringParameter;	// Fot file or stream
		}

		private class LoginTest
		{
			public LoginTest(int interval)
			{
				actionInterval = interval;

				actionType = LogOnTestActionType.Nothing;
				tmpActionType = LogOnTestActionType.Nothing;
			}

			~LoginTest()
			{

			}

			/// <summary>
			/// Later checks override earlier ones, so Unjoin is due past one interval and Join past
			/// two; once Join has been reported, the next call yields Reset. With interval 1000 and
			/// 100 ms ticks: 1100 gives Unjoin, 2100 Join, 2200 Reset, and after the caller zeroes
			/// the counter, 100 gives Nothing again. These tests use &gt;, unlike the &gt;= of the
			/// other sequences.
			/// </summary>
			public LogOnTestActionType DoTest(uint currentTime)
			{
				tmpActionType = LogOnTestActionType.Nothing;
				if(currentTime > actionInterval)
				{
					tmpActionType = LogOnTestActionType.Unjoin;
				}

				if(currentTime > (2*actionInterval))
				{
					tmpActionType = LogOnTestActionType.Join;
				}

				if((currentTime > (2*actionInterval))
					&& (actionType == LogOnTestActionType.Join))
				{
					tmpActionType = LogOnTestActionType.Reset;
				}


				// Only a change is reported, and repeated calls in the same phase return Nothing.
				// Storing Nothing after Reset is what lets the next round's first action count as
				// a change.
				if(tmpActionType != actionType)
				{
					actionType = tmpActionType;
				}
				else
				{
					return LogOnTestActionType.Nothing;
				}

				return actionType;
			}

			public enum LogOnTestActionType
			{
				Nothing = 0,
				Unjoin,			//1
				Join,			//2
				Reset			//3
			}

			private int actionInterval;
			private LogOnTestActionType actionType;
			private LogOnTestActionType tmpActionType;
		}

		private class SpeakTest
		{
			public SpeakTest(int[] paramTable)
			{
				intervalTable = new int[paramTable.Length];
				intervalTable = paramTable;

				actionType = SpeakTestActionType.Nothing;
				tmpActionType = SpeakTestActionType.Nothing;
			}

			~SpeakTest()
			{
			}

			/// <summary>
			/// Entries are durations summed into running deadlines, and the last deadline reached
			/// wins. For {1000, 2000, 500, 3000} the deadlines are 1000, 3000, 3500 and 6500:
			/// StartSpeak at 1000, StopSpeak at 3000, NewFile at 3500 and Reset at 6500. Entries
			/// past the fourth add to the sum but select no action.
			/// </summary>
			public SpeakTestActionType DoTest(uint currentTime)
			{
				tmpActionType = SpeakTestActionType.Nothing;

				// The sum is rebuilt from zero on every call, so only currentTime carries progress
				// between calls.
				intervalCounter = 0;
				for(int i = 0 ; i < intervalTable.Length ; i++)
				{
					intervalCounter += intervalTable[i];
					if(currentTime >= intervalCounter)
					{
						switch(i)
						{
							case 0:
								tmpActionType = SpeakTestActionType.StartSpeak;
								break;
							case 1:
								tmpActionType = SpeakTestActionType.StopSpeak;
								break;
							case 2:
								tmpActionType = SpeakTestActionType.NewFile;
								break;
							case 3:
								tmpActionType = SpeakTestActionType.Reset;
								break;
						}
					}
				}

				if(tmpActionType != actionType)
				{
					actionType = tmpActionType;
				}
				else
				{
					return SpeakTestActionType.Nothing;
				}

				return actionType;
			}

			public enum SpeakTestActionType
			{
				Nothing = 0,
				StartSpeak,
				StopSpeak,
				NewFile,
				Reset
			}

			private int[] intervalTable;
			private int intervalCounter;
			private SpeakTestActionType actionType;
			private SpeakTestActionType tmpActionType;
		}

		private class MixerTest
		{
			public MixerTest(int[] paramTable)
			{
				intervalTable = new int[paramTable.Length];
				intervalTable = paramTable;

				actionType = MixerTestActionType.Nothing;
				tmpActionType = MixerTestActionType.Nothing;
				// The first ChangeMainVolume raises this by the step before it is reported, so the
				// first event never carries 0 unless the step is 0.
				volumeCurrent = VOLUMEMAIN_MIN;
			}

			~MixerTest()
			{
			}

			public int MainVolumeValue
			{
				get{ return volumeCurrent; }
			}

			/// <summary>
			/// Reads indices 0-5 as phase durations, like the speak test. On entering
			/// ChangeMainVolume it uses index 6 as the step, 8 as the limit and 7 as the value to
			/// wrap to, so the table needs at least nine entries. With step 20000, limit 65535 and
			/// wrap 0, successive rounds report 20000, 40000, 60000, then 80000 exceeds the limit
			/// and becomes 0.
			/// </summary>
			public MixerTestActionType DoTest(uint currentTime)
			{
				tmpActionType = MixerTestActionType.Nothing;

				intervalCounter = 0;
				for(int i = 0 ; i < 6 ; i++)
				{
					intervalCounter += intervalTable[i];
					if(currentTime >= intervalCounter)
					{
						switch(i)
						{
							case 0:
								tmpActionType = MixerTestActionType.ChangeMainVolume;
								break;
							case 1:
								tmpActionType = MixerTestActionType.ToggleMute1;
								break;
							case 2:
								tmpActionType = MixerTestActionType.ToggleMute2;
								break;
							case 3:
								tmpActionType = MixerTestActionType.ToggleSidetone1;
								break;
							case 4:
								tmpActionType = MixerTestActionType.ToggleSidetone2;
								break;
							case 5:
								tmpActionType = MixerTestActionType.Reset;
								break;
						}
					}
				}

				if(tmpActionType != actionType)
				{
					actionType = tmpActionType;
					if(actionType == MixerTestActionType.ChangeMainVolume)
					{
						volumeCurrent += intervalTable[6];
						if(volumeCurrent > intervalTable[8])
						{
							volumeCurrent = intervalTable[7];
						}
					}
				}
				else
				{
					return MixerTestActionType.Nothing;
				}

				return actionType;

			}


			public enum MixerTestActionType
			{
				Nothing = 0,
				ChangeMainVolume,
				ToggleMute1,
				ToggleMute2,
				ToggleSidetone1,
				ToggleSidetone2,
				Reset
			}

			private int[] intervalTable;
			private int intervalCounter;
			private MixerTestActionType actionType;
			private MixerTestActionType tmpActionType;
			private const int VOLUMEMAIN_MIN = 0;
			private const int VOLUMEMAIN_MAX = 65535;
			private int volumeCurrent;
		}

		private class FileOpenTest
		{
			public FileOpenTest(int[] paramTable)
			{
				intervalTable = new int[paramTable.Length];
				intervalTable = paramTable;

				actionType = FileOpenTestActionType.Nothing;
				tmpActionType = FileOpenTestActionType.Nothing;

			}

			~FileOpenTest()
			{
			}

			/// <summary>
			/// Uses the same running-deadline scheme with three entries: OpenFile, NewFile, then
			/// Reset. For {500, 2000, 1000} the open comes at 500, the next-file step at 2500 and
			/// the reset at 3500.
			/// </summary>
			public FileOpenTestActionType DoTest(uint currentTime)
			{

				tmpActionType = FileOpenTestActionType.Nothing;

				intervalCounter = 0;

				for(int i = 0 ; i < 3 ; i++)
				{
					intervalCounter += intervalTable[i];

					if(currentTime >= intervalCounter)
					{
						switch(i)
						{
							case 0:
								tmpActionType = FileOpenTestActionType.OpenFile;
								break;
							case 1:
								tmpActionType = FileOpenTestActionType.NewFile;
								break;
							case 2:
								tmpActionType = FileOpenTestActionType.Reset;
								break;
						}
					}
				}


				if(tmpActionType != actionType)
				{
					actionType = tmpActionType;
				}
				else
				{
					return FileOpenTestActionType.Nothing;
				}

				return actionType;
			}



			public enum FileOpenTestActionType
			{
				Nothing = 0,
				OpenFile,
				NewFile,
				Reset
			}

			private int[] intervalTable;
			private int intervalCounter;
			private FileOpenTestActionType actionType;
			private FileOpenTestActionType tmpActionType;
		}

		public enum OpenSourceType
		{
			None = 0,
			File,
			Stream,
			MSStream
		}

		#region constants
			/// <summary>
			/// The thread sleeps this long per tick, and the run methods add it to their time
			/// counters, so the counters stay in milliseconds.
			/// </summary>
			private const int THREAD_INTERVAL = 100;	//100 ms

		#endregion

		#region variables
			/// <summary>
			/// 	Normal global variables
			/// </summary>
			private TestWindowTestType mainTestType;
			private int threadInterval;
		

			/// <summary>
			/// 	Interval time table for the particular tests
			/// </summary>
			private int[] speakTestIntervalTable;
			private int[] mixerTestIntervalTable;
			private int[] fileOpenTestIntervalTable;


			private bool threadLoop;
			private System.Threading.Thread myThread;
		#endregion

		/// <summary>
		/// Each counter is zeroed by Start and again whenever its sequence reports Reset.
		/// </summary>
		private uint loginTestTimeCounter;
		private uint speakTestTimeCounter;
		private uint mixerTestTimeCounter;
		private uint fileOpenTestTimeCounter;
		/// <summary>
		/// Set only by the four-argument constructor; sent with the OpenFile event.
		/// </summary>
		private string fileToOpen;
		private OpenSourceType type;

		private LoginTest loginTestSequence;
		private SpeakTest speakTestSequence;
		private MixerTest mixerTestSequence;
		private FileOpenTest fileOpenTestSequence;
	}
}
