using System;
using System.Drawing;
using System.Windows.Forms;

using BitmapBmpLibraryControl;

namespace StudentApplication
{
	/// <summary>
	/// The About window: the program's logo, name, version, copyright, trademark, licence and
	/// module texts, the speech engines' logos and an OK button that closes it.
	/// </summary>
	public class AboutWindowControl : System.Windows.Forms.Form
	{
		private PictureBox logoPicture;
		private PictureBox ivonaLogoPicture;
		private PictureBox nuanceLogoPicture;
		private Label titleLabel;
		private Label programNameLabel;
		private Label aboutLabel;
		private Label copyrightLabel;
		private Label trademarkLabel;
		private Label licenseLabel;
		private Label modulesLabel;
		private PopupWindowButtonAreaControl cpopwba;

		public AboutWindowControl(ref StyleGuide styleGuide, ref BitmapBmpControl bmpLibrary)
		{
			InitializeComponent();

			if (styleGuide == null)
				return;

			BackColor = styleGuide.GetPropertyColor(StyleGuideType.PopupMainBackgroundColor);
			Color textColor = styleGuide.GetPropertyColor(StyleGuideType.TextBlackForegroundColor);
			foreach (Control control in Controls)
			{
				if (control is Label)
					control.ForeColor = textColor;
			}

			// One OK button, which the button area calls Apply.
			cpopwba = new PopupWindowButtonAreaControl(PopupControlButton.Apply, styleGuide, bmpLibrary);
			cpopwba.EventButton += new PopupButtonControlEventHandler(cpopwba_EventButton);
			ClientSize = new Size(ClientSize.Width, modulesLabel.Bottom + styleGuide.GetPropertyInt(StyleGuideType.PopupButtonAreaHeight)
				+ styleGuide.GetPropertyInt(StyleGuideType.PopupMarginBottom));
			MinimumSize = MaximumSize = Size;
			Controls.Add(cpopwba);
		}

		public void SetPropertyText(AboutWindowControlType type, string text)
		{
			switch (type)
			{
				case AboutWindowControlType.TitleText:
					titleLabel.Text = text;
					Text = text;
					break;
				case AboutWindowControlType.ProgramNameText:
					programNameLabel.Text = text;
					break;
				case AboutWindowControlType.AboutText:
					aboutLabel.Text = text;
					break;
				case AboutWindowControlType.CopyrightText:
					copyrightLabel.Text = text;
					break;
				case AboutWindowControlType.TrademarkText:
					trademarkLabel.Text = text;
					break;
				case AboutWindowControlType.LicenseText:
					licenseLabel.Text = text;
					break;
				case AboutWindowControlType.ButtonOk:
					if (cpopwba != null)
						cpopwba.SetPropertyString(PopupControlPropertyType.ApplyButtonText, text);
					break;
			}
		}

		public void SetPropertyImage(AboutWindowControlType type, Image image)
		{
			switch (type)
			{
				case AboutWindowControlType.LogoImage:
					logoPicture.Image = image;
					break;
				case AboutWindowControlType.IvonaLogo:
					ivonaLogoPicture.Image = image;
					ivonaLogoPicture.Visible = image != null;
					break;
				case AboutWindowControlType.NuanceLogo:
					nuanceLogoPicture.Image = image;
					nuanceLogoPicture.Visible = image != null;
					break;
			}
		}

		/// <summary>
		/// The names of the licensed modules, one a line; null entries are skipped.
		/// </summary>
		public void SetProperty(AboutWindowControlType type, string[] texts)
		{
			if (type != AboutWindowControlType.ModuleTexts)
				return;
			string lines = "";
			if (texts != null)
			{
				foreach (string text in texts)
				{
					if (text != null)
						lines += (lines.Length > 0 ? Environment.NewLine : "") + text;
				}
			}
			modulesLabel.Text = lines;
		}

		private void cpopwba_EventButton(object sender, PopupWindowEventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.logoPicture = new PictureBox();
			this.ivonaLogoPicture = new PictureBox();
			this.nuanceLogoPicture = new PictureBox();
			this.titleLabel = new Label();
			this.programNameLabel = new Label();
			this.aboutLabel = new Label();
			this.copyrightLabel = new Label();
			this.trademarkLabel = new Label();
			this.licenseLabel = new Label();
			this.modulesLabel = new Label();
			this.SuspendLayout();
			// 
			// logoPicture
			// 
			this.logoPicture.Location = new Point(12, 12);
			this.logoPicture.Size = new Size(64, 64);
			this.logoPicture.SizeMode = PictureBoxSizeMode.Zoom;
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new Font("Roboto", 9.75F, FontStyle.Bold);
			this.titleLabel.Location = new Point(88, 12);
			this.titleLabel.Size = new Size(300, 20);
			// 
			// programNameLabel
			// 
			this.programNameLabel.Location = new Point(88, 34);
			this.programNameLabel.Size = new Size(300, 20);
			// 
			// aboutLabel
			// 
			this.aboutLabel.Location = new Point(88, 56);
			this.aboutLabel.Size = new Size(300, 40);
			// 
			// copyrightLabel
			// 
			this.copyrightLabel.Location = new Point(12, 100);
			this.copyrightLabel.Size = new Size(376, 20);
			// 
			// trademarkLabel
			// 
			this.trademarkLabel.Location = new Point(12, 122);
			this.trademarkLabel.Size = new Size(376, 20);
			// 
			// licenseLabel
			// 
			this.licenseLabel.Location = new Point(12, 144);
			this.licenseLabel.Size = new Size(376, 32);
			// 
			// modulesLabel
			// 
			this.modulesLabel.Location = new Point(12, 178);
			this.modulesLabel.Size = new Size(260, 64);
			// 
			// ivonaLogoPicture
			// 
			this.ivonaLogoPicture.Location = new Point(280, 178);
			this.ivonaLogoPicture.Size = new Size(108, 30);
			this.ivonaLogoPicture.SizeMode = PictureBoxSizeMode.Zoom;
			this.ivonaLogoPicture.Visible = false;
			// 
			// nuanceLogoPicture
			// 
			this.nuanceLogoPicture.Location = new Point(280, 212);
			this.nuanceLogoPicture.Size = new Size(108, 30);
			this.nuanceLogoPicture.SizeMode = PictureBoxSizeMode.Zoom;
			this.nuanceLogoPicture.Visible = false;
			// 
			// AboutWindowControl
			// 
			this.ClientSize = new Size(400, 250);
			this.Controls.Add(this.logoPicture);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.programNameLabel);
			this.Controls.Add(this.aboutLabel);
			this.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.trademarkLabel);
			this.Controls.Add(this.licenseLabel);
			this.Controls.Add(this.modulesLabel);
			this.Controls.Add(this.ivonaLogoPicture);
			this.Controls.Add(this.nuanceLogoPicture);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutWindowControl";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
	}
}
