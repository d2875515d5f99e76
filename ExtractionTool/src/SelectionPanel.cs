using System.ComponentModel;
using System.Windows.Forms;
using StudentLocalization;

public sealed class SelectionPanel : UserControl
{
	private Localization Loc;

	private IContainer components;

	private GroupBox VolumeSelectionGroupBox;

	private ComboBox DriveLetterComboBox;

	private Label VolumeChoiceLabel;

	private Label VolumeChoiceDescriptionLabel;

	private RadioButton EjectDriveNeverRadioButton;

	private RadioButton EjectDriveIfSuccessfulRadioButton;

	private RadioButton EjectDriveAlwaysRadioButton;

	public SelectionPanel()
	{
		InitializeComponent();
		// Replaces the blank placeholder item added by InitializeComponent with the detected
		// drives.
		UpdateSourceVolumeList();
	}

	private delegate char CharGetter();

	public SelectionMode SelectedMode()
	{
		if (EjectDriveAlwaysRadioButton.Checked)
		{
			return SelectionMode.EjectAlways;
		}
		if (EjectDriveIfSuccessfulRadioButton.Checked)
		{
			return SelectionMode.EjectIfSuccessful;
		}
		if (EjectDriveNeverRadioButton.Checked)
		{
			return SelectionMode.EjectNever;
		}
		// Reached only when none of the three buttons is checked, for instance if code clears the
		// default Never choice.
		return SelectionMode.Disabled;
	}

	public void SetThirdOptionEnabled(bool enable)
	{
		EjectDriveAlwaysRadioButton.Enabled = enable;
	}

	public void SetSecondOptionEnabled(bool enable)
	{
		EjectDriveIfSuccessfulRadioButton.Enabled = enable;
	}

	public bool HasItems()
	{
		// The drive list is rebuilt on every call, which also resets the selection to the first
		// drive whenever any drive is found.
		UpdateSourceVolumeList();
		return DriveLetterComboBox.Items.Count > 0;
	}

	public bool IsValidSelection()
	{
		if (!HasItems())
		{
			return false;
		}
		if (!HasSelection())
		{
			return false;
		}
		// A non-empty list with a selection is still invalid unless the selected drive reports a
		// ready disc.
		return CdRipper.RIP_IsCDReady(((ComboItem)DriveLetterComboBox.SelectedItem).GetDriveLetter());
	}

	public bool HasSelection()
	{
		return DriveLetterComboBox.SelectedIndex > -1;
	}

	public char GetSelectedChar()
	{
		return ((ComboItem)DriveLetterComboBox.SelectedItem).GetDriveLetter();
	}

	public char GetSelectedCharThreadSafe()
	{
		if (InvokeRequired)
		{
			// Called off the UI thread, the call is marshalled back here through Invoke, so the
			// combo box is read only on the thread that owns it.
			return (char)Invoke(new CharGetter(GetSelectedCharThreadSafe));
		}
		return ((ComboItem)DriveLetterComboBox.SelectedItem).GetDriveLetter();
	}

	public int GetSelectedNumber()
	{
		return ((ComboItem)DriveLetterComboBox.SelectedItem).GetDriveNumber();
	}

	public void ApplyLocalization(Localization loc)
	{
		Loc = loc;
		VolumeSelectionGroupBox.Text = Loc.GetString("logical_drive_device", "Logical Drive Device");
		VolumeChoiceLabel.Text = Loc.GetString("logical_drive_description", VolumeChoiceLabel.Text);
		VolumeChoiceDescriptionLabel.Text = Loc.GetString("logical_drive_choice_text", "Select Drive Letter");
		// The three slots are the sources of SelectedMode: the CD, the karaoke and the VoIP device.
		EjectDriveNeverRadioButton.Text = Loc.GetString("logical_drive_source_cd", "Audio CD");
		EjectDriveIfSuccessfulRadioButton.Text = Loc.GetString("logical_drive_source_karaoke", "Karaoke capture");
		EjectDriveAlwaysRadioButton.Text = Loc.GetString("logical_drive_source_voip", "VoIP capture");
		// Runs after the texts are set, so the combo box sits 10 pixels right of the Never button
		// at its localized width.
		DriveLetterComboBox.Location = new System.Drawing.Point(EjectDriveNeverRadioButton.Right + 10, DriveLetterComboBox.Top);
	}

	private void UpdateSourceVolumeList()
	{
		DriveLetterComboBox.Items.Clear();
		for (int i = 0; i < CdRipper.RIP_GetCDDriveCount(); i++)
		{
			ComboItem lv = new ComboItem(i, CdRipper.RIP_GetCDDriveLetter(i));
			DriveLetterComboBox.Items.Add(lv);
		}

		if (DriveLetterComboBox.Items.Count > 0)
		{
			// With no drives found, the list stays empty and nothing is selected, so HasSelection
			// returns false.
			DriveLetterComboBox.SelectedIndex = 0;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionPanel));
		VolumeSelectionGroupBox = new GroupBox();
		DriveLetterComboBox = new ComboBox();
		VolumeChoiceLabel = new Label();
		VolumeChoiceDescriptionLabel = new Label();
		EjectDriveNeverRadioButton = new RadioButton();
		EjectDriveIfSuccessfulRadioButton = new RadioButton();
		EjectDriveAlwaysRadioButton = new RadioButton();
		VolumeSelectionGroupBox.SuspendLayout();
		SuspendLayout();
		VolumeSelectionGroupBox.BackColor = System.Drawing.Color.Transparent;
		VolumeSelectionGroupBox.Controls.Add(DriveLetterComboBox);
		VolumeSelectionGroupBox.Controls.Add(VolumeChoiceLabel);
		VolumeSelectionGroupBox.Controls.Add(VolumeChoiceDescriptionLabel);
		VolumeSelectionGroupBox.Controls.Add(EjectDriveNeverRadioButton);
		VolumeSelectionGroupBox.Controls.Add(EjectDriveIfSuccessfulRadioButton);
		VolumeSelectionGroupBox.Controls.Add(EjectDriveAlwaysRadioButton);
		VolumeSelectionGroupBox.ForeColor = System.Drawing.Color.Black;
		VolumeSelectionGroupBox.Location = new System.Drawing.Point(6, 6);
		VolumeSelectionGroupBox.Margin = new System.Windows.Forms.Padding(6);
		VolumeSelectionGroupBox.Name = "VolumeSelectionGroupBox";
		VolumeSelectionGroupBox.Padding = new System.Windows.Forms.Padding(6);
		VolumeSelectionGroupBox.Size = new System.Drawing.Size(646, 346);
		VolumeSelectionGroupBox.TabIndex = 15;
		VolumeSelectionGroupBox.TabStop = false;
		VolumeSelectionGroupBox.Text = "Logical Drive Device";
		DriveLetterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		DriveLetterComboBox.FormattingEnabled = true;
		DriveLetterComboBox.Items.AddRange(new object[]
		{
			""
		});
		DriveLetterComboBox.Location = new System.Drawing.Point(172, 188);
		DriveLetterComboBox.Margin = new System.Windows.Forms.Padding(6);
		DriveLetterComboBox.Name = "DriveLetterComboBox";
		DriveLetterComboBox.Size = new System.Drawing.Size(60, 33);
		DriveLetterComboBox.TabIndex = 5;
		VolumeChoiceLabel.AutoSize = true;
		VolumeChoiceLabel.ForeColor = System.Drawing.Color.Black;
		VolumeChoiceLabel.Location = new System.Drawing.Point(12, 32);
		VolumeChoiceLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
		VolumeChoiceLabel.Name = "VolumeChoiceLabel";
		VolumeChoiceLabel.Size = new System.Drawing.Size(537, 100);
		VolumeChoiceLabel.TabIndex = 4;
		VolumeChoiceLabel.Text = resources.GetString("VolumeChoiceLabel.Text");
		VolumeChoiceDescriptionLabel.AutoSize = true;
		VolumeChoiceDescriptionLabel.ForeColor = System.Drawing.Color.Black;
		VolumeChoiceDescriptionLabel.Location = new System.Drawing.Point(12, 162);
		VolumeChoiceDescriptionLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
		VolumeChoiceDescriptionLabel.Name = "VolumeChoiceDescriptionLabel";
		VolumeChoiceDescriptionLabel.Size = new System.Drawing.Size(143, 25);
		VolumeChoiceDescriptionLabel.TabIndex = 0;
		VolumeChoiceDescriptionLabel.Text = "Select Drive Letter";
		EjectDriveNeverRadioButton.AutoSize = true;
		EjectDriveNeverRadioButton.Checked = true;
		EjectDriveNeverRadioButton.ForeColor = System.Drawing.Color.Black;
		EjectDriveNeverRadioButton.Location = new System.Drawing.Point(18, 196);
		EjectDriveNeverRadioButton.Margin = new System.Windows.Forms.Padding(6);
		EjectDriveNeverRadioButton.Name = "EjectDriveNeverRadioButton";
		EjectDriveNeverRadioButton.Size = new System.Drawing.Size(134, 29);
		EjectDriveNeverRadioButton.TabIndex = 1;
		EjectDriveNeverRadioButton.TabStop = true;
		EjectDriveNeverRadioButton.Text = "Never Eject";
		EjectDriveNeverRadioButton.UseVisualStyleBackColor = true;
		EjectDriveIfSuccessfulRadioButton.AutoSize = true;
		EjectDriveIfSuccessfulRadioButton.ForeColor = System.Drawing.Color.Black;
		EjectDriveIfSuccessfulRadioButton.Location = new System.Drawing.Point(18, 242);
		EjectDriveIfSuccessfulRadioButton.Margin = new System.Windows.Forms.Padding(6);
		EjectDriveIfSuccessfulRadioButton.Name = "EjectDriveIfSuccessfulRadioButton";
		EjectDriveIfSuccessfulRadioButton.Size = new System.Drawing.Size(176, 29);
		EjectDriveIfSuccessfulRadioButton.TabIndex = 2;
		EjectDriveIfSuccessfulRadioButton.Text = "Eject if Successful";
		EjectDriveIfSuccessfulRadioButton.UseVisualStyleBackColor = true;
		EjectDriveAlwaysRadioButton.AutoSize = true;
		EjectDriveAlwaysRadioButton.ForeColor = System.Drawing.Color.Black;
		EjectDriveAlwaysRadioButton.Location = new System.Drawing.Point(18, 288);
		EjectDriveAlwaysRadioButton.Margin = new System.Windows.Forms.Padding(6);
		EjectDriveAlwaysRadioButton.Name = "EjectDriveAlwaysRadioButton";
		EjectDriveAlwaysRadioButton.Size = new System.Drawing.Size(108, 29);
		EjectDriveAlwaysRadioButton.TabIndex = 3;
		EjectDriveAlwaysRadioButton.Text = "Always Eject";
		EjectDriveAlwaysRadioButton.UseVisualStyleBackColor = true;
		base.AutoScaleDimensions = new System.Drawing.SizeF(192f, 192f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		BackColor = System.Drawing.Color.White;
		base.Controls.Add(VolumeSelectionGroupBox);
		base.Margin = new System.Windows.Forms.Padding(6);
		base.Name = "LogicalDriveUserControl";
		base.Size = new System.Drawing.Size(662, 356);
		VolumeSelectionGroupBox.ResumeLayout(false);
		VolumeSelectionGroupBox.PerformLayout();
		ResumeLayout(false);
	}
}
