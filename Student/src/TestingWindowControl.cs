using System;
using System.Drawing;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// The support menu's test window: it runs one test of TestThread (log on and off, speak,
	/// mixer or file open, each on its own schedule) and hands each step of it to the main form
	/// as TestEvent.
	/// </summary>
	public class TestingWindowControl : System.Windows.Forms.Form
	{
		public event TestingWindowEventHandler TestEvent;

		private ComboBox testTypeComboBox;
		private Label intervalLabel;
		private TextBox intervalTextBox;
		private Label fileLabel;
		private TextBox fileTextBox;
		private CheckBox streamCheckBox;
		private Button startButton;
		private Button stopButton;

		private TestThread testThread;

		public TestingWindowControl()
		{
			InitializeComponent();
			testTypeComboBox.Items.AddRange(new object[] { TestWindowTestType.LogOn, TestWindowTestType.Speak, TestWindowTestType.Mixer, TestWindowTestType.FileOpen });
			testTypeComboBox.SelectedIndex = 0;
			stopButton.Enabled = false;
		}

		/// <summary>
		/// The schedule in the interval box: one time in milliseconds for the log on test, the
		/// times of the steps, separated by commas, for the others.
		/// </summary>
		private int[] readIntervals()
		{
			string[] parts = intervalTextBox.Text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int[] table = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				table[i] = int.Parse(parts[i].Trim());
			return table;
		}

		private void startButton_Click(object sender, EventArgs e)
		{
			int[] table;
			try
			{
				table = readIntervals();
			}
			catch (FormatException)
			{
				MessageBox.Show(this, "The schedule must be numbers of milliseconds, separated by commas.", Text);
				return;
			}
			if (table.Length == 0)
				return;

			TestWindowTestType type = (TestWindowTestType)testTypeComboBox.SelectedItem;
			switch (type)
			{
				case TestWindowTestType.LogOn:
					testThread = new TestThread(type, table[0]);
					break;
				case TestWindowTestType.FileOpen:
					testThread = new TestThread(type, table, fileTextBox.Text,
						streamCheckBox.Checked ? TestThread.OpenSourceType.Stream : TestThread.OpenSourceType.File);
					break;
				default:
					testThread = new TestThread(type, table);
					break;
			}
			testThread.TestThreadEvent += new TestThread.TestThreadEventHandler(testThread_TestThreadEvent);
			testThread.Start();
			startButton.Enabled = false;
			stopButton.Enabled = true;
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			stopTest();
		}

		private void stopTest()
		{
			if (testThread != null)
			{
				testThread.Stop();
				testThread = null;
			}
			startButton.Enabled = true;
			stopButton.Enabled = false;
		}

		/// <summary>
		/// Runs on the test's thread; the main form moves the event to its own.
		/// </summary>
		private void testThread_TestThreadEvent(object sender, TestThread.TestWindowEventArgs e)
		{
			TestingWindowEventArgs args;
			if (e.Event == TestWindowEventType.ChangeMainVolume)
				args = new TestingWindowEventArgs(e.Event, e.MainVolume);
			else
				args = new TestingWindowEventArgs(e.Event, e.FilePathAndName);
			if (TestEvent != null)
				TestEvent(this, args);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			stopTest();
			base.OnFormClosing(e);
		}

		private void InitializeComponent()
		{
			this.testTypeComboBox = new ComboBox();
			this.intervalLabel = new Label();
			this.intervalTextBox = new TextBox();
			this.fileLabel = new Label();
			this.fileTextBox = new TextBox();
			this.streamCheckBox = new CheckBox();
			this.startButton = new Button();
			this.stopButton = new Button();
			this.SuspendLayout();
			// 
			// testTypeComboBox
			// 
			this.testTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.testTypeComboBox.Location = new Point(12, 12);
			this.testTypeComboBox.Size = new Size(260, 21);
			// 
			// intervalLabel
			// 
			this.intervalLabel.Location = new Point(12, 42);
			this.intervalLabel.Size = new Size(260, 16);
			this.intervalLabel.Text = "Schedule (ms, comma separated):";
			// 
			// intervalTextBox
			// 
			this.intervalTextBox.Location = new Point(12, 60);
			this.intervalTextBox.Size = new Size(260, 20);
			this.intervalTextBox.Text = "5000";
			// 
			// fileLabel
			// 
			this.fileLabel.Location = new Point(12, 88);
			this.fileLabel.Size = new Size(260, 16);
			this.fileLabel.Text = "File or stream to open:";
			// 
			// fileTextBox
			// 
			this.fileTextBox.Location = new Point(12, 106);
			this.fileTextBox.Size = new Size(260, 20);
			// 
			// streamCheckBox
			// 
			this.streamCheckBox.Location = new Point(12, 132);
			this.streamCheckBox.Size = new Size(260, 20);
			this.streamCheckBox.Text = "Stream";
			// 
			// startButton
			// 
			this.startButton.Location = new Point(116, 162);
			this.startButton.Size = new Size(75, 23);
			this.startButton.Text = "Start";
			this.startButton.Click += new EventHandler(this.startButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Location = new Point(197, 162);
			this.stopButton.Size = new Size(75, 23);
			this.stopButton.Text = "Stop";
			this.stopButton.Click += new EventHandler(this.stopButton_Click);
			// 
			// TestingWindowControl
			// 
			this.ClientSize = new Size(284, 197);
			this.Controls.Add(this.testTypeComboBox);
			this.Controls.Add(this.intervalLabel);
			this.Controls.Add(this.intervalTextBox);
			this.Controls.Add(this.fileLabel);
			this.Controls.Add(this.fileTextBox);
			this.Controls.Add(this.streamCheckBox);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.stopButton);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "TestingWindowControl";
			this.Text = "Testing";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
