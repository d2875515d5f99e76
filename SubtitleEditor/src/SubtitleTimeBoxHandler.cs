/*
 * Handles two UI events: a double-click on the file-info box opens its video in the shell's
 * associated program, and key presses in a masked time box notify the basic view through
 * updateSubtitleFromBasicView or shift the time by 1000 units. Exceptions in both handlers go to
 * Trace.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

internal sealed partial class SubtitleTimeBoxHandler : IDisposable {
	private void FileProperties_Doubleclick(object sender, EventArgs e) {
		// Tag must hold a FileEntry; the cast sits outside the try, so a wrong Tag is not caught
		// here.
		FileEntry fileInfoGroupBoxTag = (FileEntry)this.fileInfoGroupBox.Tag;

		try {
			Process.Start(fileInfoGroupBoxTag.GetVideoFileName().FullName);
		} catch (Exception exception) {
			Trace.WriteLine("Opening the video in the external media player failed because:" + exception.Message);
		}
	}

	private void OnBasicKeyDown(object sender, KeyEventArgs e) {
		try {
			MaskedTextBox maskedTextBox = (MaskedTextBox)sender;

			// KeyData includes modifier flags, so Shift+5 (0x10035) exceeds the char range,
			// Convert.ToChar throws and the catch logs it. Keypad digits map to non-digit chars
			// (NumPad0 is 96, '`') and take the else branch.
			if (char.IsNumber(Convert.ToChar((int)e.KeyData))) {
				string maskedTextBoxText = maskedTextBox.Text;
				maskedTextBoxText = maskedTextBoxText.Replace(' ', '0');

				if (maskedTextBoxText.Length < 9)
					maskedTextBoxText = maskedTextBoxText.PadRight(5, Convert.ToChar("0"));

				maskedTextBoxText.Substring(maskedTextBoxText.Length - 2, 1);

				updateSubtitleFromBasicView.Invoke();
			} else {
				if (e.KeyCode == Keys.Add) {
					// The text is parsed, shifted and formatted back before the callback runs, so
					// the callback reads the updated value.
					long simpleTime = SubtitleForm.EditorView.TimeStringToLong(maskedTextBox.Text);
					simpleTime += 1000;
					maskedTextBox.Text = this.ToSubtitleTime(simpleTime);
					updateSubtitleFromBasicView.Invoke();
				}

				if (e.KeyCode == Keys.Subtract) {
					long simpleTime = SubtitleForm.EditorView.TimeStringToLong(maskedTextBox.Text);
					simpleTime -= 1000;
					maskedTextBox.Text = this.ToSubtitleTime(simpleTime);
					updateSubtitleFromBasicView.Invoke();
				}
			}
		} catch (Exception exception) {
			Trace.WriteLine("Error in OnBasicKeyDown: " + exception.ToString());
		}
	}
}
