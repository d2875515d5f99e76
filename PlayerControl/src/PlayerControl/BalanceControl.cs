using System;
using System.Drawing;
using System.Windows.Forms;

namespace PlayerControl
{
	/// <summary>
	/// Balance between program and student track: a horizontal slider over a background image.
	/// Its value runs from 0 to 100000 like the other player sliders; a move the user ends is
	/// raised as FromToCursor of ControlType.SliderBalance.
	/// </summary>
	public class BalanceControl : System.Windows.Forms.UserControl
	{
		public enum BalanceStatus
		{
			Enabled,
			Disabled
		}

		private SliderControl.SliderButton _sbBalance;

		public event MyEventHandler EventBalance;

		public BalanceControl()
		{
			_sbBalance = new SliderControl.SliderButton();
			_sbBalance.Name = "_sbBalance";
			_sbBalance.Visible = false;
			_sbBalance.EventSlider += new SliderControl.MyEventHandler(this.EventSliderBalance);
			this.Controls.Add(_sbBalance);
			this.Name = "BalanceControl";
			this.Size = new Size(112, 20);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.BackColor = Color.Transparent;
		}

		public void SetProperty(BalanceStatus status)
		{
			_sbBalance.ActionEnabled = (status == BalanceStatus.Enabled);
		}

		public void SetValue(long value)
		{
			_sbBalance.SetProperty(SliderControl.PropertySetSlider.SetValue, value);
		}

		public string Tooltip
		{
			get { return _sbBalance.Tooltip; }
			set { _sbBalance.Tooltip = value; }
		}

		/// <summary>
		/// BackgroundBalance takes the background, SliderBalance the knob images; the knob runs
		/// over the background's width less its own.
		/// </summary>
		public void SetControlImage(ControlType control, Image image1, Image image2, Image image3, Image image4)
		{
			if (image1 == null)
				return;
			switch (control)
			{
				case ControlType.BackgroundBalance:
					this.BackgroundImage = image1;
					this.Size = image1.Size;
					break;
				case ControlType.SliderBalance:
					_sbBalance.Initialize(SliderControl.TypeSlider.Horizontal, 0, Math.Max(0, (Height - image1.Height) / 2), Math.Max(1, Width - image1.Width), image1.Height, image1, image2, image3, image4);
					break;
			}
		}

		private void EventSliderBalance(object sender, SliderControl.MyEventArgs e)
		{
			switch (e.Event)
			{
				case SliderControl.EventTypeSlider.PositionChanged:
					OnBalance(_sbBalance.GetPropertyLong(SliderControl.PropertyGetSlider.Value));
					break;
				case SliderControl.EventTypeSlider.Click:
					// The knob ignores the mouse while disabled; a click on the track does too.
					if (!_sbBalance.ActionEnabled)
						break;
					long value = _sbBalance.GetPropertyLong(SliderControl.PropertyGetSlider.CurrentValue);
					SetValue(value);
					OnBalance(value);
					break;
			}
		}

		private void OnBalance(long value)
		{
			if (EventBalance != null)
				EventBalance(this, new MyEventArgs(EventTypePlayer.FromToCursor, ControlType.SliderBalance, value));
		}
	}
}
