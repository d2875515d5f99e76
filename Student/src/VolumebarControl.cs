using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace StudentApplication
{
	/// <summary>
	/// Event data of the volume bar: the new volume (0 ... 100000) or the new mute state.
	/// </summary>
	public class VolumebarEventArgs : System.EventArgs
	{
		public VolumebarEventArgs(VolumebarEventType eventType, long persentage, bool mute)
		{
			Event = eventType;
			Persentage = persentage;
			Mute = mute;
		}

		public VolumebarEventType Event { get; private set; }
		public long Persentage { get; private set; }
		public bool Mute { get; private set; }
	}

	/// <summary>
	/// The student's volume bar: a mute button, a volume slider (0 ... 100000) over a level meter
	/// and a side tone button. The user's changes are raised as EventVolumebar; the host sets the
	/// bar's state through SetProperty, from any thread.
	/// </summary>
	public class Volumebar : System.Windows.Forms.UserControl
	{
		public event MyEventHandler EventVolumebar;

		private const long VOLUME_MAX = 100000;
		private const int BUTTON_SIZE = 30;

		private readonly StateButton muteButton;
		private readonly StateButton sideToneButton;
		private readonly Panel sliderPanel;
		private readonly ToolTip toolTip;

		private long volume = VOLUME_MAX / 2;
		private long audioLevel;
		private long micLevel;
		private bool muted;
		private bool sideToneMuted;
		private bool audioDevicesOK = true;
		private bool dragging;
		private Image[] sliderImages = new Image[8];
		private Color barColor = Color.FromArgb(80, 160, 80);
		private string tooltipSlider, tooltipMute, tooltipUnmute, tooltipMuteDisabled;
		private string tooltipSideToneMute, tooltipSideToneUnmute, tooltipSideToneDisabled;

		public Volumebar()
		{
			toolTip = new ToolTip();
			muteButton = new StateButton();
			muteButton.Location = new Point(0, 2);
			muteButton.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
			muteButton.Click += muteButton_Click;

			sideToneButton = new StateButton();
			sideToneButton.Size = new Size(BUTTON_SIZE, BUTTON_SIZE);
			sideToneButton.Click += sideToneButton_Click;

			sliderPanel = new DoubleBufferedPanel();
			sliderPanel.BackColor = Color.Transparent;
			sliderPanel.Paint += sliderPanel_Paint;
			sliderPanel.MouseDown += sliderPanel_MouseDown;
			sliderPanel.MouseMove += sliderPanel_MouseMove;
			sliderPanel.MouseUp += sliderPanel_MouseUp;

			Controls.Add(muteButton);
			Controls.Add(sliderPanel);
			Controls.Add(sideToneButton);
			Size = new Size(170, 34);
		}

		/// <summary>
		/// The translations the bar reads its own texts from.
		/// </summary>
		public ResourceManager ResourceMan { get; set; }

		/// <summary>
		/// Tooltips of the slider and of the mute button (mute, unmute, disabled).
		/// </summary>
		public void SetTexts(string slider, string mute, string unmute, string muteDisabled)
		{
			tooltipSlider = slider;
			tooltipMute = mute;
			tooltipUnmute = unmute;
			tooltipMuteDisabled = muteDisabled;
			updateTooltips();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			sideToneButton.Location = new Point(Width - BUTTON_SIZE, 2);
			int left = sideToneButton.Visible ? sideToneButton.Left : Width;
			sliderPanel.Bounds = new Rectangle(muteButton.Right + 2, 0, Math.Max(0, left - muteButton.Right - 4), Height);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			updateButtons();
		}

		#region Setters from the host

		/// <summary>
		/// Commands without a value: side tone and mute on or off.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Func<VolumeBarProperty, bool>(SetProperty), property);
				return true;
			}
			switch (property)
			{
				case VolumeBarProperty.EnableSideTone:
					sideToneButton.Enabled = Enabled;
					break;
				case VolumeBarProperty.DisableSideTone:
					sideToneButton.Enabled = false;
					break;
				case VolumeBarProperty.EnableMute:
					muteButton.Enabled = Enabled;
					break;
				case VolumeBarProperty.DisableMute:
					muteButton.Enabled = false;
					break;
				default:
					return false;
			}
			updateTooltips();
			return true;
		}

		/// <summary>
		/// Numeric values: the volume and the audio and microphone levels, all 0 ... 100000.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, long downValue)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new delegateSetProperty(setPropertyValue), property, downValue);
				return true;
			}
			return SetPropertyValue(property, downValue);
		}

		private void setPropertyValue(VolumeBarProperty property, long downValue)
		{
			SetPropertyValue(property, downValue);
		}

		private bool SetPropertyValue(VolumeBarProperty property, long downValue)
		{
			switch (property)
			{
				case VolumeBarProperty.VolumePercentage:
					volume = Math.Max(0, Math.Min(VOLUME_MAX, downValue));
					break;
				case VolumeBarProperty.AudioLevel:
					audioLevel = Math.Max(0, Math.Min(VOLUME_MAX, downValue));
					break;
				case VolumeBarProperty.MicLevel:
					micLevel = Math.Max(0, Math.Min(VOLUME_MAX, downValue));
					break;
				default:
					return false;
			}
			sliderPanel.Invalidate();
			return true;
		}

		/// <summary>
		/// On/off states: mute, side tone muted (DisableSideTone with a value), side tone button
		/// shown, slider shown.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, bool status)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new delegateSetBoolProperty(setPropertyState), property, status);
				return true;
			}
			return SetPropertyState(property, status);
		}

		private void setPropertyState(VolumeBarProperty property, bool status)
		{
			SetPropertyState(property, status);
		}

		private bool SetPropertyState(VolumeBarProperty property, bool status)
		{
			switch (property)
			{
				case VolumeBarProperty.MuteStatus:
					muted = status;
					break;
				case VolumeBarProperty.DisableSideTone:
				case VolumeBarProperty.ButtonSideTone:
					sideToneMuted = status;
					break;
				case VolumeBarProperty.ButtonSideToneVisible:
				case VolumeBarProperty.ButtonSideToneUpEnable:
					sideToneButton.Visible = status;
					PerformLayout();
					break;
				case VolumeBarProperty.ShowSlider:
					sliderPanel.Visible = status;
					break;
				default:
					return false;
			}
			updateButtons();
			return true;
		}

		/// <summary>
		/// The side tone button's state, as the mixer reports it.
		/// </summary>
		public void SetCommand(VolumeBarProperty property, bool status)
		{
			SetProperty(property, status);
		}

		/// <summary>
		/// Whether the playback and the capture device answer; without them the bar is dimmed.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, bool playbackOK, bool captureOK)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Func<VolumeBarProperty, bool, bool, bool>(SetProperty), property, playbackOK, captureOK);
				return true;
			}
			if (property != VolumeBarProperty.AudioStatus)
				return false;
			audioDevicesOK = playbackOK && captureOK;
			sliderPanel.Invalidate();
			return true;
		}

		/// <summary>
		/// The background picture of the bar.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, Image image)
		{
			if (property != VolumeBarProperty.BackgroundImage)
				return false;
			BackgroundImage = image;
			return true;
		}

		/// <summary>
		/// Pictures of the mute button, the slider knob and the side tone button: normal, over,
		/// pressed, disabled, then the same four for the on state.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, Image normal, Image over, Image pressed, Image disabled,
			Image onNormal, Image onOver, Image onPressed, Image onDisabled)
		{
			Image[] images = new Image[] { normal, over, pressed, disabled, onNormal, onOver, onPressed, onDisabled };
			switch (property)
			{
				case VolumeBarProperty.MuteImages:
					muteButton.Images = images;
					break;
				case VolumeBarProperty.SliderImages:
					sliderImages = images;
					sliderPanel.Invalidate();
					break;
				case VolumeBarProperty.ButtonSideTone:
					sideToneButton.Images = images;
					break;
				default:
					return false;
			}
			updateButtons();
			return true;
		}

		/// <summary>
		/// Tooltips of the side tone button: mute, unmute, disabled.
		/// </summary>
		public bool SetProperty(VolumeBarProperty property, string mute, string unmute, string disabled)
		{
			if (property != VolumeBarProperty.ButtonSideTone)
				return false;
			tooltipSideToneMute = mute;
			tooltipSideToneUnmute = unmute;
			tooltipSideToneDisabled = disabled;
			updateTooltips();
			return true;
		}

		#endregion

		#region User actions

		private void muteButton_Click(object sender, EventArgs e)
		{
			if (!audioDevicesOK)
			{
				raise(new VolumebarEventArgs(VolumebarEventType.QueryAudiodeviceStates, volume, muted));
				return;
			}
			muted = !muted;
			updateButtons();
			raise(new VolumebarEventArgs(VolumebarEventType.MuteChanged, volume, muted));
		}

		private void sideToneButton_Click(object sender, EventArgs e)
		{
			sideToneMuted = !sideToneMuted;
			updateButtons();
			raise(new VolumebarEventArgs(VolumebarEventType.SideToneChanged, volume, sideToneMuted));
		}

		private void sliderPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (!audioDevicesOK)
			{
				raise(new VolumebarEventArgs(VolumebarEventType.QueryAudiodeviceStates, volume, muted));
				return;
			}
			dragging = true;
			moveKnob(e.X);
		}

		private void sliderPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragging)
				moveKnob(e.X);
		}

		private void sliderPanel_MouseUp(object sender, MouseEventArgs e)
		{
			if (!dragging)
				return;
			dragging = false;
			moveKnob(e.X);
			raise(new VolumebarEventArgs(VolumebarEventType.VolumeChanged, volume, muted));
		}

		private void moveKnob(int x)
		{
			int track = Math.Max(1, sliderPanel.Width - knobWidth());
			long value = (long)(x - knobWidth() / 2) * VOLUME_MAX / track;
			volume = Math.Max(0, Math.Min(VOLUME_MAX, value));
			sliderPanel.Invalidate();
		}

		private void raise(VolumebarEventArgs e)
		{
			if (EventVolumebar != null)
				EventVolumebar(this, e);
		}

		#endregion

		#region Drawing

		private int knobWidth()
		{
			Image knob = sliderImages[0];
			return knob != null && knob.Width > 1 ? knob.Width : 8;
		}

		private void sliderPanel_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int width = sliderPanel.Width, height = sliderPanel.Height;
			int knob = knobWidth();
			int track = Math.Max(1, width - knob);
			int middle = height / 2;

			// The level meter: the louder of the speaker and the microphone, under the track.
			long level = Math.Max(audioLevel, micLevel);
			using (Brush levelBrush = new SolidBrush(audioDevicesOK ? barColor : SystemColors.GrayText))
				g.FillRectangle(levelBrush, knob / 2, middle + 4, (int)(level * track / VOLUME_MAX), 3);
			using (Pen trackPen = new Pen(Enabled && audioDevicesOK ? SystemColors.ControlDark : SystemColors.GrayText, 2))
				g.DrawLine(trackPen, knob / 2, middle, knob / 2 + track, middle);

			int x = (int)(volume * track / VOLUME_MAX);
			Image image = sliderImages[Enabled ? (dragging ? 2 : 0) : 3] ?? sliderImages[0];
			if (image != null && image.Width > 1)
				g.DrawImage(image, x, middle - image.Height / 2, image.Width, image.Height);
			else
				using (Brush knobBrush = new SolidBrush(Enabled ? SystemColors.ControlText : SystemColors.GrayText))
					g.FillRectangle(knobBrush, x, middle - 6, knob, 12);
		}

		private void updateButtons()
		{
			muteButton.On = muted;
			sideToneButton.On = sideToneMuted;
			muteButton.Invalidate();
			sideToneButton.Invalidate();
			sliderPanel.Invalidate();
			updateTooltips();
		}

		private void updateTooltips()
		{
			toolTip.SetToolTip(sliderPanel, tooltipSlider);
			toolTip.SetToolTip(muteButton, !muteButton.Enabled ? tooltipMuteDisabled : (muted ? tooltipUnmute : tooltipMute));
			toolTip.SetToolTip(sideToneButton, !sideToneButton.Enabled ? tooltipSideToneDisabled : (sideToneMuted ? tooltipSideToneUnmute : tooltipSideToneMute));
		}

		/// <summary>
		/// A button drawn from eight pictures: normal, over, pressed and disabled, off and on.
		/// </summary>
		private class StateButton : Control
		{
			public Image[] Images = new Image[8];
			public bool On;
			private bool over, pressed;

			public StateButton()
			{
				SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
				BackColor = Color.Transparent;
			}

			protected override void OnMouseEnter(EventArgs e) { over = true; Invalidate(); base.OnMouseEnter(e); }
			protected override void OnMouseLeave(EventArgs e) { over = false; Invalidate(); base.OnMouseLeave(e); }
			protected override void OnMouseDown(MouseEventArgs e) { pressed = true; Invalidate(); base.OnMouseDown(e); }
			protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }
			protected override void OnEnabledChanged(EventArgs e) { Invalidate(); base.OnEnabledChanged(e); }

			protected override void OnPaint(PaintEventArgs e)
			{
				int index = (On ? 4 : 0) + (!Enabled ? 3 : (pressed ? 2 : (over ? 1 : 0)));
				Image image = Images[index] ?? Images[On ? 4 : 0] ?? Images[0];
				if (image != null && image.Width > 1)
				{
					e.Graphics.DrawImage(image, 0, 0, Width, Height);
					return;
				}
				// Without pictures the state is drawn plainly: a frame, filled when on.
				Color color = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
				using (Pen pen = new Pen(color))
					e.Graphics.DrawRectangle(pen, 2, 2, Width - 5, Height - 5);
				if (On)
					using (Brush brush = new SolidBrush(color))
						e.Graphics.FillRectangle(brush, 6, 6, Width - 12, Height - 12);
			}
		}

		private class DoubleBufferedPanel : Panel
		{
			public DoubleBufferedPanel()
			{
				DoubleBuffered = true;
			}
		}

		#endregion
	}
}
