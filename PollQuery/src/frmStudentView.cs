/*
 * A fixed-size WinForms dialog that shows one poll question with a radio button for each answer.
 * The constructor stores the poll data, culture and screen position. Load reads the question from
 * the "Q" entry, removes it, and lays out the remaining entries as choices. Picking a choice
 * enables Send. Send raises PollAnswerAccepted with that choice's Tag letter and then disables
 * every choice. A timer started at the end of Load raises ViewCreated once. CultureChanged and
 * SetLocation re-post themselves to the UI thread with BeginInvoke when called from another
 * thread.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CmdButton;
using System.Runtime.CompilerServices;

using Microsoft.VisualBasic.CompilerServices;
namespace PollQuery
{


	internal partial class frmStudentView : System.Windows.Forms.Form
	{

		/// <summary>
		/// Applied at the end of Load. The designer sets StartPosition to Manual, so this position
		/// is kept.
		/// </summary>
		private System.Drawing.Point m_pLocation;
		private string m_sUserName;
		private System.Windows.Forms.RadioButton rbChoise;
				
internal event PollAnswerAcceptedEventHandler PollAnswerAccepted;
internal delegate void PollAnswerAcceptedEventHandler(string sAnswer);
		
/// <summary>
/// Raised by the first tick of tmrUpdate after Load.
/// </summary>
internal event ViewCreatedEventHandler ViewCreated;
internal delegate void ViewCreatedEventHandler();



		private clsLocalization LOCAL;

		/// <summary>
		/// The SortedList is stored as the same reference, and Load removes its "Q" entry from the
		/// caller's list.
		/// </summary>
		public frmStudentView(System.Collections.SortedList oPollData, string Culture, System.Drawing.Point pLocation) : this()
		{
			this.m_sCulture = Culture;
			if (this.m_sCulture == null)
			{
				this.m_sCulture = "en";
			}
			m_PollData = oPollData;
					
			this.m_pLocation = pLocation;
		}

		private void frmStudentView_Load(object sender, System.EventArgs e)
		{
			int btnTop = 0;
			int i = 0;

			// The result is ignored. If initialization fails, LOCAL.Text returns the English
			// defaults below.
			LOCAL.Initialize(m_sCulture, System.Windows.Forms.Application.StartupPath);
			
			this.BackColor = Constants.oBGColor;
			
			// question
			lblQuestionIcon.Left = 15;
			
			// make sure that question is in correct position
			System.Windows.Forms.Label l = lblQuestion;
			l.Text = Conversions.ToString(this.m_PollData["Q"]);
			l.Left = lblQuestionIcon.Left + lblQuestionIcon.Width + 10;
			l.Width = checked(this.Width - l.Left);
			// Centers the question on the icon, e.g. icon Top 16 and Height 32 with label Height
			// 18 gives 16 + 7 = 23.
			l.Top = (int) Math.Round((double)(lblQuestionIcon.Top + (lblQuestionIcon.Height - l.Height) / 2.0));
			l.Refresh();
			l = null;
			// After this, only answer entries remain, in the SortedList's key order.
			m_PollData.Remove("Q");
					
			// top line
			System.Windows.Forms.Label lblTopLine = this.lblTopLine;
			
			lblTopLine.Left = lblQuestionIcon.Left;
			// Leaves the same margin on both sides of the form.
			lblTopLine.Width = checked(this.Width - (lblTopLine.Left * 2));
			lblTopLine.Top = lblQuestion.Top + lblQuestion.Height + 15;
			lblTopLine.BackColor = Constants.oFGColor;
			lblTopLine = null;
			
			// choise radio buttons are added here
			btnTop = lblQuestionIcon.Top + lblQuestionIcon.Height + 15;
			
			// Each pass overwrites rbChoise, so after the loop it refers to the last button, which
			// positions the bottom line. Each caption shows the key and the value, while the Tag
			// is the letter taken from Constants.ChoiseLabels by position.
			for (i = 0; i <= this.m_PollData.Count - 1; i++)
			{
				this.rbChoise = new RadioButton();
				System.Windows.Forms.RadioButton r = rbChoise;	
				Controls.Add(r);
				r.Parent = this;
				r.Location = new System.Drawing.Point(20, btnTop);
				r.Width = checked(this.lblTopLine.Width - (r.Left - this.lblTopLine.Left));
				r.Text = Conversions.ToString(m_PollData.GetKey(i)) + "        " + Conversions.ToString(m_PollData.GetByIndex(i));
				
				r.Font = new Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
				r.Tag = Constants.ChoiseLabels[i];
				r = null;
				// Stacks the next button 3 pixels below this one.
				btnTop = checked(btnTop + (rbChoise.Height + 3));
				rbChoise.CheckedChanged += rbChoise_CheckedChanged;
			}

			// bottom line
			System.Windows.Forms.Label lblBottomLine = this.lblBottomLine;
			lblBottomLine.Left = this.lblTopLine.Left;
			lblBottomLine.Width = this.lblTopLine.Width;
			lblBottomLine.Top = rbChoise.Top + rbChoise.Height + 10;
			lblBottomLine.BackColor = Constants.oFGColor;
			
			// send button
			CmdButton.CmdButton btnSend = this.btnSend;
			this.Controls.Add(btnSend);
			btnSend.ButtonImageList = this.ilstButton75_20;	
			btnSend.Location = new System.Drawing.Point(lblBottomLine.Left, lblBottomLine.Top + lblBottomLine.Height + 10);
			btnSend.Enabled = false;

			// Sizes the form to end 50 pixels below Send. MinimumSize then fixes that size as the
			// smallest allowed.
			this.Height = btnSend.Top + btnSend.Height + 50;
			this.MinimumSize = this.Size;
					
			this.Location = m_pLocation;

			ChangeCultureDependentTexts();
			
			// Overrides the designer's 1000 ms so ViewCreated fires shortly after the form loads.
			this.tmrUpdate.Interval = 50;
			this.tmrUpdate.Enabled = true;
		}

		private delegate void CultureChanged_Delegate(string sNewCulture);
		
		public string UserName
		{
			get
			{
				return m_sUserName;
			}
			set
			{
				m_sUserName = value;
				// Re-applies the captions so the new name appears in the title bar.
				CultureChanged(m_sCulture);
				
			}
		}

		/// <summary>
		/// When called off the UI thread, this queues itself with BeginInvoke and returns without
		/// waiting.
		/// </summary>
		public void CultureChanged(string sNewCulture)
		{
			if (InvokeRequired)
			{
				object[] args = {sNewCulture};
				this.BeginInvoke(new CultureChanged_Delegate(CultureChanged), args);
				return;
			}
			LOCAL.SetCurrentCulture(sNewCulture);
			ChangeCultureDependentTexts();
			this.BringToFront();
		}
		public void ChangeCultureDependentTexts()
		{
			if (UserName.Length == 0)
			{
				Text = LOCAL.Text("STU_FORM_CAPTION", "Poll query");
			}
			else
			{
				this.Text = UserName + " - " + LOCAL.Text("STU_FORM_CAPTION", "Poll query");
			}
			this.btnSend.ButtonText = LOCAL.Text("STU_BTN_SEND", "Send");
		}

		/// <summary>
		/// The exact type comparison matches plain RadioButton controls only. Every such control is
		/// disabled, and the one whose Tag equals the argument turns light green.
		/// </summary>
		public void CorrectAnswerReceived(string sCorrectAnswer)
		{
            btnSend.Enabled = false;
			
            System.Windows.Forms.RadioButton oRadio = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.Control oControl = new System.Windows.Forms.Control();
			
			foreach (Control  tempLoopVar_oControl in this.Controls)
			{
				oControl = tempLoopVar_oControl;
				if (oControl.GetType() == oRadio.GetType())
				{
					if (sCorrectAnswer.Equals(oControl.Tag))
					{
						oControl.BackColor = System.Drawing.Color.LightGreen;
					}
					oControl.Enabled = false;
				}
				oControl.Refresh();
			}
		}

		public void SetLocation(System.Drawing.Point pLocation)
		{
			if (InvokeRequired)
			{
				object[] args = {pLocation};
				this.BeginInvoke(new SetLocation_Delegate(SetLocation), args);
				return;
			}
			Location = pLocation;
		}


		private void rbChoise_CheckedChanged(object sender, System.EventArgs e)
		{
			// Send stays disabled until some choice changes its checked state.
			this.btnSend.Enabled = true;
			System.Windows.Forms.RadioButton oRadio = (System.Windows.Forms.RadioButton) sender;
			m_sSelectedItem = Conversions.ToString(oRadio.Tag);

		}

		private void btnSend_ButtonMouseClick(object sender)
		{
			PollAnswerAccepted?.Invoke(m_sSelectedItem);

			// "NA" matches no choice letter, so this call just locks the choices and Send without
			// highlighting one.
			this.CorrectAnswerReceived("NA");
			
		}

		private void tmrUpdate_Tick(object sender, System.EventArgs e)
		{
			// Disabling the timer first makes ViewCreated fire only once.
			tmrUpdate.Enabled = false;
			ViewCreated?.Invoke();
		}
		private delegate void SetLocation_Delegate(System.Drawing.Point pLocation);
		
	}
	
}
