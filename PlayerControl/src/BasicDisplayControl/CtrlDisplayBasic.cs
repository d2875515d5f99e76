/*
 * Places four slider buttons and four labels over a background image and turns slider activity
 * into a single EventDisplayBasic event. Two tabulator sliders report positions computed from
 * their value, X coordinate and image width, divided by the 302 display width. Two
 * current-position markers mirror each other: moving one copies its delta or position onto the
 * other, usually before the event is raised. SetControlImage must be called before the sliders are
 * initialized and before the width fields are anything but zero. After that, the
 * SetControlProperty overloads show, hide, reset, position or label the parts, and only the string
 * overload marshals itself onto the UI thread.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PlayerControl.BasicDisplayControl
{
	/// <summary>
	/// Zusammenfassung für CtrlDisplayBasic.
	/// </summary>
	public class CtrlDisplayBasic : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds the last value given to SeekEnabled; the setter also pushes it to all four
		/// sliders, but the getter reads only this field.
		/// </summary>
		private bool _bSeekEnabled = false;
		private SliderControl.SliderButton _sbTabulatorLeft;
		private SliderControl.SliderButton _sbTabulatorRight;
		private SliderControl.SliderButton _sbCurPosUpper;
		private SliderControl.SliderButton _CurPosLower;
		private Label CurrentTimeLabel;
		/// <summary>
		/// Pixel widths of the tabulator images, recorded by SetControlImage and subtracted from
		/// the slider X in the position formulas; they stay 0 until that tabulator's image is set.
		/// </summary>
		private int _iWidthLeft = 0;
		private int _iWidthRight = 0;
		private ToolTip toolTip1;
		private Label PersonalActivityLabel;
		private Label PersonalActivityStateLabel;
		private Label SpeakTimeLabel;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Matches the string overload of SetControlProperty so that overload can invoke itself
		/// again on the UI thread.
		/// </summary>
		private delegate void mySetControlProperty(DBControlType control, DBControlProperty property, string text);

		/// <summary>
		/// Designer controls are built first; then the four sliders are created hidden, parented
		/// and wired to their handlers, and only the left tabulator also gets SetMarkerFree. No
		/// images are passed here, so SetControlImage has to follow.
		/// </summary>
		public CtrlDisplayBasic()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			CurrentTimeLabel.Text = "";
			//
			// Left control
			// 
			this._sbTabulatorLeft = new SliderControl.SliderButton();
			this._sbTabulatorLeft.Name = "_sbTabulatorLeft";
			this._sbTabulatorLeft.TabIndex = 2;
			this._sbTabulatorLeft.EventSlider += new SliderControl.MyEventHandler(this.EventSliderLeftTabulator);
			this.Controls.Add(this._sbTabulatorLeft);
			this._sbTabulatorLeft.Visible = false;
			this._sbTabulatorLeft.Parent = this;
			this._sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.SetMarkerFree);
           
			// 
			// Right control
			// 
			this._sbTabulatorRight = new SliderControl.SliderButton();
			this._sbTabulatorRight.Name = "_sbTabulatorRight";
			this._sbTabulatorRight.TabIndex = 3;
			this._sbTabulatorRight.EventSlider += new SliderControl.MyEventHandler(this.EventSliderRightTabulator);
			this.Controls.Add(this._sbTabulatorRight);
			this._sbTabulatorRight.Visible = false;
			this._sbTabulatorRight.Parent = this;

			// 
			// Upper current position
			// 
			this._sbCurPosUpper = new SliderControl.SliderButton();
			this._sbCurPosUpper.Name = "_sbCurPosUpper";
			this._sbCurPosUpper.TabIndex = 3;
			this._sbCurPosUpper.EventSlider += new SliderControl.MyEventHandler(this.EventSliderLeftCurPos);
			this.Controls.Add(this._sbCurPosUpper);
			this._sbCurPosUpper.Visible = false;
			this._sbCurPosUpper.Parent = this;

			// 
			// Lower current position
			// 
			this._CurPosLower = new SliderControl.SliderButton();
			this._CurPosLower.Name = "_CurPosLower";
			this._CurPosLower.TabIndex = 4;
			this._CurPosLower.EventSlider += new SliderControl.MyEventHandler(this.EventSliderBothCurPos);
			this.Controls.Add(this._CurPosLower);
			this._CurPosLower.Visible = false;
			this._CurPosLower.Parent = this;

			// SupportsTransparentBackColor has to be set before the Transparent BackColor below,
			// which WinForms otherwise rejects with an exception.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.BackColor = System.Drawing.Color.Transparent;
		}

		/// <summary>
		/// initisalisiert den Ereignishandle für die Zusammengefassten Data-Events
		/// </summary>
		public event DisplayBasicEventHandler EventDisplayBasic;

		/// <summary>
		/// The designer container owns toolTip1, so it is disposed only on an explicit dispose,
		/// before the base class releases the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// All labels start with empty text; the personal-activity, activity-state and speak-time
		/// labels start hidden and only appear through SetControlProperty.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.CurrentTimeLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.PersonalActivityLabel = new System.Windows.Forms.Label();
			this.PersonalActivityStateLabel = new System.Windows.Forms.Label();
			this.SpeakTimeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// CurrentTimeLabel
			// 
			this.CurrentTimeLabel.BackColor = System.Drawing.Color.Transparent;
			this.CurrentTimeLabel.Location = new System.Drawing.Point(264, 8);
			this.CurrentTimeLabel.Name = "CurrentTimeLabel";
			this.CurrentTimeLabel.Size = new System.Drawing.Size(48, 16);
			this.CurrentTimeLabel.TabIndex = 0;
			this.CurrentTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PersonalActivityLabel
			// 
			this.PersonalActivityLabel.AutoSize = true;
			this.PersonalActivityLabel.BackColor = System.Drawing.Color.Transparent;
			this.PersonalActivityLabel.Location = new System.Drawing.Point(5, 8);
			this.PersonalActivityLabel.Name = "PersonalActivityLabel";
			this.PersonalActivityLabel.Size = new System.Drawing.Size(0, 16);
			this.PersonalActivityLabel.TabIndex = 1;
			this.PersonalActivityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.PersonalActivityLabel.Visible = false;
			// 
			// PersonalActivityStateLabel
			// 
			this.PersonalActivityStateLabel.AutoSize = true;
			this.PersonalActivityStateLabel.BackColor = System.Drawing.Color.Transparent;
			this.PersonalActivityStateLabel.Location = new System.Drawing.Point(25, 8);
			this.PersonalActivityStateLabel.Name = "PersonalActivityStateLabel";
			this.PersonalActivityStateLabel.Size = new System.Drawing.Size(0, 16);
			this.PersonalActivityStateLabel.TabIndex = 2;
			this.PersonalActivityStateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.PersonalActivityStateLabel.Visible = false;
			// 
			// SpeakTimeLabel
			// 
			this.SpeakTimeLabel.BackColor = System.Drawing.Color.Transparent;
			this.SpeakTimeLabel.Location = new System.Drawing.Point(160, 99);
			this.SpeakTimeLabel.Name = "SpeakTimeLabel";
			this.SpeakTimeLabel.Size = new System.Drawing.Size(152, 16);
			this.SpeakTimeLabel.TabIndex = 3;
			this.SpeakTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.SpeakTimeLabel.Visible = false;
			// 
			// CtrlDisplayBasic
			// 
			this.Controls.Add(this.SpeakTimeLabel);
			this.Controls.Add(this.PersonalActivityStateLabel);
			this.Controls.Add(this.PersonalActivityLabel);
			this.Controls.Add(this.CurrentTimeLabel);
			this.Name = "CtrlDisplayBasic";
			this.Size = new System.Drawing.Size(325, 123);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// gibt den Status des Slider zurück
		/// </summary>
		public bool SeekEnabled
		{
			get { return _bSeekEnabled; }
			// The chained assignment stores the value and sets ActionEnabled on both markers; the
			// next line does the same for both tabulators.
			set { _CurPosLower.ActionEnabled = _sbCurPosUpper.ActionEnabled = _bSeekEnabled = value; 
				  _sbTabulatorRight.ActionEnabled = _sbTabulatorLeft.ActionEnabled = value; 
			}
		}
		/// <summary>
		/// steuert die Bewegung des Studentensteuerungsmarker; true, wenn der Zeitbasis betrachtet werden soll
		/// </summary>
		public bool StudentTrackAnimateTimer
		{
			// Passes straight through to the lower marker; the upper marker gets no matching
			// setting here.
			get { return _CurPosLower.AnimateTimer; }
			set { _CurPosLower.AnimateTimer = value; }
		}

		/// <summary>
		/// Raises EventDisplayBasic only when a handler is attached; with none, the event is
		/// dropped.
		/// </summary>
		protected virtual void OnMyEvent(MyEventArgs e) 
		{
			if(EventDisplayBasic  != null) 
				EventDisplayBasic(this, e);
		}

		//Ereignishandler der Einzelslider
		private void EventSliderLeftTabulator(object sender, SliderControl.MyEventArgs e)
		{
			// Only PositionChanged is handled; every other event from the left tabulator is
			// ignored.
			SliderControl.EventTypeSlider myEvent = e.Event;
			switch (myEvent)
			{
				case SliderControl.EventTypeSlider.PositionChanged:
					// Value times pixel offset, divided by 302; e.g. value 100000, X 155, image
					// width 4 gives 100000 * 151 / 302 = 50000. Multiplying before dividing keeps
					// small offsets from truncating to 0.
					long lTabPos = (_sbTabulatorLeft.GetPropertyLong(SliderControl.PropertyGetSlider.Value) * ((long)_sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.X) - ((long)_iWidthLeft))/ 302);
					OnMyEvent(new MyEventArgs(DBControlType.TabulatorLeft, EventTypeDisplayBasic.LeftTabMoved, lTabPos));
					break;
			}

		}

		private void EventSliderRightTabulator(object sender, SliderControl.MyEventArgs e)
		{
			SliderControl.EventTypeSlider myEvent = e.Event;
			switch (myEvent)
			{
				case SliderControl.EventTypeSlider.InitialDraw:
					// Uses the left tabulator's Left as the first argument and derives the other
					// two from 312, the x this slider gets in SetControlImage; e.g. Left 100 gives
					// 100, 218 and 212.
					_sbTabulatorRight.SetProperty(SliderControl.PropertySetSlider.Position, _sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.Left), 312 - _sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.Left) + 6, 312 - _sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.Left));
					break;
				case SliderControl.EventTypeSlider.Redraw:
					// Combines both sliders' positions net of their offsets; the left tabulator
					// then gets 4, its initial x, with iDeltaPos and iDeltaPos - 6, the same
					// 6-pixel gap used in InitialDraw.
					int iDeltaPos = _sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.Left) - _sbTabulatorLeft.GetProperty(SliderControl.PropertyGetSlider.Offset) + _sbTabulatorRight.GetProperty(SliderControl.PropertyGetSlider.Position) - _sbTabulatorRight.GetProperty(SliderControl.PropertyGetSlider.Offset);
					_sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.Position, 4, iDeltaPos, iDeltaPos - 6);
					break;

				case SliderControl.EventTypeSlider.PositionChanged:
					// Distance from the right end (302 minus the pixel offset) is scaled to 100000
					// and added to the value-weighted offset; e.g. offset 151, value 20000 gives
					// 50000 + 10000 = 60000.
					long lRealPos = _sbTabulatorRight.GetProperty(SliderControl.PropertyGetSlider.X) - _iWidthRight;
					long lNewPos = 302 - lRealPos;
					long rightPosVal = (_sbTabulatorRight.GetPropertyLong(SliderControl.PropertyGetSlider.Value) * ((long)_sbTabulatorRight.GetProperty(SliderControl.PropertyGetSlider.X) - ((long)_iWidthRight))/ 302);
					long lPosNewVal = (100000 * lNewPos / 302) + rightPosVal;

					OnMyEvent(new MyEventArgs(DBControlType.TabulatorRight, EventTypeDisplayBasic.RightTabMoved, lPosNewVal));
					break;
			}

		}

		/// <summary>
		/// Most cases update the lower marker first and then raise the event, so listeners see both
		/// markers aligned; Click instead raises SeekStart before either marker changes.
		/// </summary>
		private void EventSliderLeftCurPos(object sender, SliderControl.MyEventArgs e)
		{
			SliderControl.EventTypeSlider myEvent = e.Event;
			switch (myEvent)
			{
				case SliderControl.EventTypeSlider.LeftMouseDown:
					// Prepares the lower marker before SeekStart is raised; -1 means no value goes
					// with the event.
					ResetDeltaValuesOnClick(ref _CurPosLower);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.SeekStart, -1));
					break;
				case SliderControl.EventTypeSlider.ValueChanged:
					SetDeltaValues(ref _sbCurPosUpper, ref _CurPosLower);
					// The marker's value plus its pixel delta scaled to 100000 over 303 pixels;
					// e.g. delta 30 adds 3000000 / 303 = 9900 with integer division.
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.CurrentPositionMoving, _sbCurPosUpper.GetPropertyLong(SliderControl.PropertyGetSlider.Value) + (((long)_sbCurPosUpper.DeltaValue * 100000)/(long)303)));
					break;
				case SliderControl.EventTypeSlider.PositionChanged:
					// Copies the upper marker's position onto the lower one before NewPosition is
					// raised, so both show the same spot.
					OnPositionChangedHandler(ref _sbCurPosUpper, ref _CurPosLower);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.NewPosition, _sbCurPosUpper.GetPropertyLong(SliderControl.PropertyGetSlider.Value)));
					break;
				case SliderControl.EventTypeSlider.LeftRightMouseUp:
					OnPositionChangedHandler(ref _sbCurPosUpper, ref _CurPosLower);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.CurrentPositionUpperRightMouseUp, -1));
					break;
				case SliderControl.EventTypeSlider.Click:
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.SeekStart, -1));
					// Both markers take the value under the click, read from CurrentValue, and
					// NewPosition reports that same value.
					long lValue = _sbCurPosUpper.GetPropertyLong(SliderControl.PropertyGetSlider.CurrentValue);
					_sbCurPosUpper.SetProperty(SliderControl.PropertySetSlider.SetValue,lValue);
					_CurPosLower.SetProperty(SliderControl.PropertySetSlider.SetValue,lValue);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.NewPosition, _sbCurPosUpper.GetPropertyLong(SliderControl.PropertyGetSlider.CurrentValue)));
					break;
			}

		}

		/// <summary>
		/// Ereignishandler des Studentsteuerungsmarkers
		/// </summary>
		private void EventSliderBothCurPos(object sender, SliderControl.MyEventArgs e)
		{
			// Same as EventSliderLeftCurPos with the roles swapped: the lower marker is the source
			// and the upper one follows.
			SliderControl.EventTypeSlider myEvent = e.Event;
			switch (myEvent)
			{
				case SliderControl.EventTypeSlider.LeftMouseDown:
					ResetDeltaValuesOnClick(ref _sbCurPosUpper);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.SeekStart, -1));
					break;
				case SliderControl.EventTypeSlider.ValueChanged:
					SetDeltaValues(ref _CurPosLower,ref _sbCurPosUpper);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.CurrentPositionMoving, _CurPosLower.GetPropertyLong(SliderControl.PropertyGetSlider.Value) + (((long)_CurPosLower.DeltaValue * 100000)/(long)303)));
					break;
				case SliderControl.EventTypeSlider.PositionChanged:
					OnPositionChangedHandler(ref _CurPosLower,ref _sbCurPosUpper);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.NewPosition , _CurPosLower.GetPropertyLong(SliderControl.PropertyGetSlider.Value)));
					break;
				case SliderControl.EventTypeSlider.LeftRightMouseUp:
					OnPositionChangedHandler(ref _CurPosLower,ref _sbCurPosUpper);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.CurrentPositionLowerRightMouseUp, -1));
					break;
				case SliderControl.EventTypeSlider.Click:
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.SeekStart, -1));
					long lValue = _CurPosLower.GetPropertyLong(SliderControl.PropertyGetSlider.CurrentValue);
					_sbCurPosUpper.SetProperty(SliderControl.PropertySetSlider.SetValue,lValue);
					_CurPosLower.SetProperty(SliderControl.PropertySetSlider.SetValue,lValue);
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.NewPosition, _CurPosLower.GetPropertyLong(SliderControl.PropertyGetSlider.CurrentValue)));
					break;
			}

		}

		/// <summary>
		/// Initializes the slider for the given control with up to four images; image1 supplies the
		/// height and, for tabulators, the width used later in the position math. A null image1
		/// returns before anything changes, and control types not listed are ignored.
		/// </summary>
		public void SetControlImage(DBControlType control, Image image1, Image image2, Image image3, Image image4) 
		{

			if (image1 == null)
				return;
			
			switch (control)
			{
				case DBControlType.TabulatorLeft:
					_iWidthLeft = image1.Width;
					// The left tabulator starts at x 4 with 302, the right at 312 with 0 and both
					// markers at 5 with 303, the same 302 and 303 the event formulas divide by.
					this._sbTabulatorLeft.Initialize(SliderControl.TypeSlider.Horizontal, 4, 55, 302, image1.Height, image1, image2, image3, image4);
					break;
				case DBControlType.TabulatorRight:
					_iWidthRight = image1.Width;
					this._sbTabulatorRight.Initialize(SliderControl.TypeSlider.Horizontal, 312, 55, 0, image1.Height, image1, image2, image3, image4);
					break;
				case DBControlType.CurPosUpper:
						
					this._sbCurPosUpper.Initialize(SliderControl.TypeSlider.Horizontal, 5, 41, 303, image1.Height, image1, image2, image3, image4);
					break;
				case DBControlType.CurPosLower:
						
					this._CurPosLower.Initialize(SliderControl.TypeSlider.Horizontal, 5, 75, 303, image1.Height, image1, image2, image3, image4);
					// Only the lower marker also receives image2 through SetProperty Value, after
					// Initialize.
					_CurPosLower.SetProperty(SliderControl.PropertySetSlider.Value,image2);
					break;
				case DBControlType.BackgroundImage:
					// Only image1 is used for the background; the other images are ignored.
					this.BackgroundImage = image1;
					break;

			}


		}

		/// <summary>
		/// Applies one visual change per call; each branch tests the property on its own, so a
		/// property that does not fit the control does nothing. Resets put the left tabulator at 0,
		/// the right at 100000 and both markers at 0.
		/// </summary>
		public void SetControlProperty(DBControlType control, DBControlProperty property ) 
		{
			switch (control) 
			{
				case DBControlType.TabulatorLeft:
					if (property == DBControlProperty.ResetLeftTabulator)
					{
						_sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.SetValue,0);
					}
					if (property == DBControlProperty.Hide)
					{
						_sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.SetVisible);
					}
					if (property == DBControlProperty.Show)
					{
						_sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.UnSetVisible);
					}
					break;
				case DBControlType.TabulatorRight:
					if (property == DBControlProperty.ResetRightTabulator)
					{
						_sbTabulatorRight.SetProperty(SliderControl.PropertySetSlider.SetValue,100000);
					}
					if (property == DBControlProperty.Hide)
					{
						_sbTabulatorRight.SetProperty(SliderControl.PropertySetSlider.SetVisible);
					}
					if (property == DBControlProperty.Show)
					{
						_sbTabulatorRight.SetProperty(SliderControl.PropertySetSlider.UnSetVisible);
					}
					break;
				case DBControlType.PersonalActivityLabel:
					if (property == DBControlProperty.Show)
					{
						this.PersonalActivityLabel.Visible = true;
					}
					if (property == DBControlProperty.Hide)
					{
						this.PersonalActivityLabel.Visible = false;
					}
					break;
				case DBControlType.PersonalActivityStateLabel:
					if (property == DBControlProperty.Show)
					{
						this.PersonalActivityStateLabel.Visible = true;
					}
					if (property == DBControlProperty.Hide)
					{
						this.PersonalActivityStateLabel.Visible = false;
					}
					break;
				case DBControlType.BothCurPos:
					if (property == DBControlProperty.ResetBothCurPos)
					{
						// Both markers are reset together so they stay aligned.
						_CurPosLower.SetProperty(SliderControl.PropertySetSlider.SetValue,0);
						_sbCurPosUpper.SetProperty(SliderControl.PropertySetSlider.SetValue,0);
					}
					break;
				case DBControlType.SpeakTimeLabel:
					if (property == DBControlProperty.SpeakTimeVisible)
					{
						this.SpeakTimeLabel.Visible = true;
					}
					if (property == DBControlProperty.SpeakTimeInVisible)
					{
						this.SpeakTimeLabel.Visible = false;
					}
					break;
			}


		}

		/// <summary>
		/// Off the UI thread the method calls itself again through Invoke and returns, so labels
		/// and tooltips are touched only on the thread that owns the control. A call with Tooltip
		/// matches none of the text cases, so it changes only the tooltip.
		/// </summary>
		public void SetControlProperty(DBControlType control, DBControlProperty property, string text) 
		{

			if (this.InvokeRequired)
			{
				// Invoke waits until the UI thread has run the call; this call then returns
				// without doing anything itself.
				this.Invoke(new mySetControlProperty(this.SetControlProperty),new object[]{control, property,  text});
				return;
			}
			else
			{
				switch (control) {
					case DBControlType.CurrentTimeLabel:
						if (property == DBControlProperty.CurrentTime) 
							this.CurrentTimeLabel.Text = text;
						break;
					case DBControlType.SpeakTimeLabel:
						if (property == DBControlProperty.SpeakTime) 
							this.SpeakTimeLabel.Text = text;
						break;
					case DBControlType.PersonalActivityLabel:
						if (property == DBControlProperty.Text) 
							this.PersonalActivityLabel.Text = text;
						break;
					case DBControlType.PersonalActivityStateLabel:
						if (property == DBControlProperty.Text) 
							this.PersonalActivityStateLabel.Text = text;
						break;
				}
			}
			if (property == DBControlProperty.Tooltip) 
			{
				switch (control) 
				{
					// BothCurPos is accepted here but changes nothing.
					case DBControlType.BothCurPos:
						break;
					case DBControlType.CurPosUpper:
						_sbCurPosUpper.Tooltip = text;
						break;
					case DBControlType.CurPosLower:
						_CurPosLower.Tooltip = text;
						break;
					case DBControlType.TabulatorLeft:
						_sbTabulatorLeft.Tooltip = text;
						break;
					case DBControlType.TabulatorRight:
						_sbTabulatorRight.Tooltip = text;
						break;
					case DBControlType.CurrentTimeLabel:
						// The label uses the shared ToolTip component, while each slider keeps its
						// own Tooltip property.
						toolTip1.SetToolTip(CurrentTimeLabel, text);
						break;
				}

			}


		}

		/// <summary>
		/// Positions are set through SetValue. BothCurPos writes the same value to both markers,
		/// and CurPosUpper or CurPosLower alone are ignored, so this overload never moves the
		/// markers apart.
		/// </summary>
		public void SetControlProperty(DBControlType control, DBControlProperty property, long data) 
		{
			switch (control) 
			{
				case DBControlType.BothCurPos:
					if (property == DBControlProperty.Position) { 
						_CurPosLower.SetProperty(SliderControl.PropertySetSlider.SetValue,data);
						_sbCurPosUpper.SetProperty(SliderControl.PropertySetSlider.SetValue,data);
					}
					break;
				case DBControlType.TabulatorLeft:
					if (property == DBControlProperty.Position) 
						_sbTabulatorLeft.SetProperty(SliderControl.PropertySetSlider.SetValue,data);
					break;
				case DBControlType.TabulatorRight:
					if (property == DBControlProperty.Position) 
						_sbTabulatorRight.SetProperty(SliderControl.PropertySetSlider.SetValue,data);
					break;
				case DBControlType.CurPosUpper:
					break;
				case DBControlType.CurPosLower:
					break;

			}


		}

		/// <summary>
		/// Static lookup that returns 302, the divisor in the tabulator formulas, only for Display
		/// with Width; any other pair yields 0.
		/// </summary>
		public static long GetControlProperty(DBControlType control, DBControlProperty property) 
		{
			long lReturn = 0;

			switch (control) 
			{
				case DBControlType.Display:
					if (property == DBControlProperty.Width)
						lReturn = 302;
					break;
			}
			return lReturn;
		}

		/// <summary>
		/// Sends SetVisible, then LeftMouseDown, to the given slider; the handlers pass the marker
		/// opposite to the one that was pressed.
		/// </summary>
		private static void ResetDeltaValuesOnClick(ref SliderControl.SliderButton sbScrollButton)
		{
			sbScrollButton.SetProperty(SliderControl.PropertySetSlider.SetVisible);
			sbScrollButton.SetProperty(SliderControl.PropertySetSlider.LeftMouseDown);
		}

		/// <summary>
		/// Copies DeltaValue from the first slider to the second; callers pass the moved marker
		/// first.
		/// </summary>
		private static void SetDeltaValues(ref SliderControl.SliderButton sbScrollButton1, ref SliderControl.SliderButton sbScrollButton2) 
		{
			sbScrollButton2.DeltaValue = sbScrollButton1.DeltaValue;
		}
        
		private static void OnPositionChangedHandler(ref SliderControl.SliderButton sbScrollButton1, ref SliderControl.SliderButton sbScrollButton2)
		{
			// Moves the second slider to the first one's PositionX and DeltaX and carries over
			// PreviousPositionX. Only then are MousePositionChanged and UnSetVisible sent, in that
			// order.
			sbScrollButton2.SetProperty(SliderControl.PropertySetSlider.SetPosition, sbScrollButton1.GetProperty(SliderControl.PropertyGetSlider.PositionX), sbScrollButton1.GetProperty(SliderControl.PropertyGetSlider.DeltaX));
			sbScrollButton2.PreviousPositionX = sbScrollButton1.PreviousPositionX;
			sbScrollButton2.SetProperty(SliderControl.PropertySetSlider.MousePositionChanged);
			sbScrollButton2.SetProperty(SliderControl.PropertySetSlider.UnSetVisible);
		}

	}
}
