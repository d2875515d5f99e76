/*
 * A slider knob control: a hidden-until-initialised PictureBox holds the knob image inside a
 * UserControl that spans the track, and every user action is reported through the EventSlider
 * event. Initialize sets the track geometry once and loads the images, which must happen before
 * dragging or painting means anything. A left-button drag hides the knob and paints its image at
 * Position plus the drag offset (deltaX or deltaY) on each Paint. Mouse-up commits that offset
 * into the PictureBox location and shows the knob again. Positions go out as 0..100000 values
 * scaled over the limit range, and the same scale is used to set the knob from outside. A partner
 * slider can use slave mode, SetPosition and DeltaValue to have this knob painted at its own drag
 * offset; optional WinForms timers report the position while moving and swap images for animation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace SliderControl
{
	/// <summary>
	/// Signature of the EventSlider event; the sender is always the SliderButton raising it.
	/// </summary>
	public delegate void MyEventHandler(Object sender, MyEventArgs e);

    /// <summary>
    /// Carries the kind of slider event and, for position-related events, a value on the 0..100000
    /// scale; constructors without a value leave it at 0.
    /// </summary>
    public class MyEventArgs: System.EventArgs
    {
        private EventTypeSlider eventType;
        private long percentage;

        public MyEventArgs( EventTypeSlider type )
        {
            eventType = type;
            percentage = 0;
        }
        /// <summary>
        /// Used for events that report a position, such as MouseMoved, MouseUp and TimerMove, where
        /// parameter comes from GetPropertyLong.
        /// </summary>
        public MyEventArgs( EventTypeSlider type, long parameter )
        {
            eventType = type;
            percentage = parameter;
        }

        public EventTypeSlider Event
        {
            get { return eventType; }
            set { eventType = value; }
        }
        public long Persentage
        {
            get { return percentage; }
            set { percentage = value; }
        }
    }


    /// <summary>
    /// The control's own area is the track, and clicks on it outside the knob raise the
    /// SliderMovingArea events; pictureBox1 is the knob and raises the drag events.
    /// </summary>
    public class SliderButton : System.Windows.Forms.UserControl
	{
		public delegate void CreateTimerCallback();
		public delegate void DisposeTimerCallback();
		public  event MyEventHandler EventSlider;
		/// <summary>
		/// Created on demand when AnimateTimer is turned on and disposed when it is turned off; it
		/// is not in components, so Dispose stops it separately.
		/// </summary>
		private System.Windows.Forms.Timer animateTimer;
        /// <summary>
        /// Milliseconds between animation image swaps, so one full on/off cycle takes 1.2 s.
        /// </summary>
        private const int animateTimerInterval = 600;
        private bool animateTimerEnabled;        // timer: enable animation 
        private bool toggle;                     // toggle animation images 

        /// <summary>
        /// Created lazily on the first drag while MoveTimer is on, then only stopped and restarted,
        /// never recreated.
        /// </summary>
        private System.Windows.Forms.Timer mouseMoveTimer;
        /// <summary>
        /// Event type raised by mouseMoveTimer_Tick; the MoveTimer setter sets it to TimerMove.
        /// </summary>
        private EventTypeSlider mouseMoveTimerEvent;
        private const int mouseMoveTimerInterval = 400;
        private bool moveTimerEnabled;           // timer: enable repeated messages when the slider is still moving
        /// <summary>
        /// When false, the knob's mouse handlers return early, so the knob cannot be dragged; the
        /// track-area events are still raised.
        /// </summary>
        private bool userActionEnabled;          // enable mouse to move slider   

        /// <summary>
        /// Last value SliderPositionX applied, compared there so a repeated value does no work;
        /// redrawSlider and PreviousPositionX also write it.
        /// </summary>
        private long previousXposition;          // previous position   

        /// <summary>
        /// Committed knob location in control pixels, kept in step with pictureBox1.Location by
        /// SliderLocation and redrawSlider; Draw and the edge getters add to it.
        /// </summary>
        private System.Drawing.Point Position = new System.Drawing.Point(0, 0);
        /// <summary>
        /// Static, so the flag is shared by every SliderButton instance: while one setPicture call
        /// holds it, a concurrent call skips its image change instead of waiting.
        /// </summary>
        private static int usingResource;        // only 1 thread at a time may access the bitmap 
        /// <summary>
        /// Same skip-if-busy flag as usingResource, but guarding setLocation, and also shared
        /// across all instances.
        /// </summary>
        private static int usingResourceLocation;

        /// <summary>
        /// Point of the last mouse-down on the track area, compared on mouse-up to detect a click
        /// and used by MouseDownPositionX.
        /// </summary>
        private System.Drawing.Point clickedPoint = new System.Drawing.Point(0, 0);
		private TypeSlider typeSlider;

		/// <summary>
		/// Pixel range the knob's X may take; Initialize and LocationSizeLimits set it to 0..track
		/// width. The range is the divisor for the 0..100000 scale.
		/// </summary>
		private int limitXlow;
		private int limitXhigh;
		private int limitYlow;
		private int limitYhigh;
		/// <summary>
		/// Drag offset in pixels from Position while the left button is held; a partner also writes
		/// it through DeltaValue or SetPosition so slave painting follows its drag.
		/// </summary>
		private int deltaX;
		private int deltaY;
		/// <summary>
		/// Last value mouseMoveTimer_Tick reported; reset to 0 each time the timer starts.
		/// </summary>
		private long posTimerOld;
		/// <summary>
		/// Mouse point on the knob at left-button press; the drag offset is the current mouse
		/// coordinate minus this.
		/// </summary>
		private System.Drawing.Point locationMouseDown;

        /// <summary>
        /// Size of the first knob image, set in setImages; EdgeRight and MouseDownPositionX use
        /// width.
        /// </summary>
        private int width;
		private int height;

		/// <summary>
		/// Set true once a mouse move lands inside the knob bounds and false on MouseLeave; drag
		/// moves and mouse-up only take effect while it is true.
		/// </summary>
		private bool focused;
        /// <summary>
        /// While true, Paint draws the knob at Position plus the drag offset even without a local
        /// drag, which is how a partner's drag is mirrored.
        /// </summary>
        private bool slave;
        private bool keypressedMouseLeft;

        /// <summary>
        /// Knob images: image1 is the resting image, image2 the hover or released image, image3 the
        /// pressed image.
        /// </summary>
        private System.Drawing.Image image1;
		private System.Drawing.Image image2;
		private System.Drawing.Image image3;
        /// <summary>
        /// Alternates with image1 while animation runs; it must be set through AnimationImageUE
        /// before AnimateTimer can be turned on.
        /// </summary>
        private System.Drawing.Image animationImage;

        private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.PictureBox pictureBox1;                
		private System.ComponentModel.IContainer components;


        /// <summary>
        /// Type starts as None, so Initialized is false until the first Initialize call sets the
        /// geometry.
        /// </summary>
        public SliderButton()
        {
            InitializeComponent();
            Type = TypeSlider.None;

            Position.X = pictureBox1.Location.X;                 
            Position.Y = pictureBox1.Location.Y;

            MouseDown += new MouseEventHandler(SliderButton_MouseDown);
            MouseUp += new MouseEventHandler(SliderButton_MouseUp);
            DoubleClick += new EventHandler(SliderButton_DoubleClick);

            // Dragging is allowed by default until ActionEnabled is set false.
            ActionEnabled = true;
            Paint += new PaintEventHandler(Form1_Paint);

            animationImage = null;
        }

        /// <summary>
        /// components holds the tooltip; the animation timer is disposed here by hand because it
        /// was not added to components.
        /// </summary>
        protected override void Dispose( bool disposing )                      
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (animateTimer != null)
                {
                    animateTimer.Stop();
                    animateTimer.Dispose();
                    animateTimer = null;
                }
            }
            base.Dispose(disposing);
        }

        private bool leftMouseDown
        {
            get
            {
                return keypressedMouseLeft;
            }
            set
            {
                keypressedMouseLeft = value;
            }
        }               
        
		/// <summary>
		/// pictureBox1 starts hidden at 10x10; setImages resizes it to the knob image and the
		/// Visible property calls show it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 5000;
			this.toolTip1.InitialDelay = 100;
			this.toolTip1.ReshowDelay = 100;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(10, 10);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Visible = false;
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// SliderButton
			// 
			this.Controls.Add(this.pictureBox1);
			this.Name = "SliderButton";
			this.Size = new System.Drawing.Size(10, 10);
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Remembers where the press happened on the track, so the mouse-up handler can tell a
        /// click from a drag.
        /// </summary>
        private void SliderButton_MouseDown( object obj, MouseEventArgs args )
        {
            clickedPoint = new System.Drawing.Point( args.X, args.Y );
            OnMyEvent( new MyEventArgs( EventTypeSlider.SliderMovingAreaMouseDown ) );
        }

        /// <summary>
        /// SliderMovingAreaMouseUp is raised only when the release happens at the very same pixel
        /// as the press, so any movement between them suppresses it.
        /// </summary>
        private void SliderButton_MouseUp( object obj, MouseEventArgs args )
        {
            if ( clickedPoint.X == args.X && clickedPoint.Y == args.Y )
            {
                OnMyEvent( new MyEventArgs( EventTypeSlider.SliderMovingAreaMouseUp ) );
            }
        }

        private void SliderButton_DoubleClick( object obj, EventArgs args )
        {
            OnMyEvent( new MyEventArgs( EventTypeSlider.SliderMovingAreaDoubleClick ) );
        }

        /// <summary>
        /// Each subscriber is called separately: a target that implements ISynchronizeInvoke and
        /// needs it is invoked on its own thread, others are called directly. An exception from one
        /// subscriber is swallowed, so the rest still run.
        /// </summary>
        protected virtual void OnMyEvent(MyEventArgs e) 
        {
            MyEventHandler tmp = EventSlider;
            if(tmp != null) 
            {
                foreach (MyEventHandler subscriber in tmp.GetInvocationList())
                    try { 
                        // Invoke through the ISynchronizeInvoke if available 
                        ISynchronizeInvoke si = subscriber.Target as ISynchronizeInvoke; 
                        if(si != null && si.InvokeRequired) si.Invoke(subscriber, new object[] { this, e }); 
                        else subscriber(this, e); 
                    } catch { }               
            }
        }

        //--------------------------------------------------------------------------- 
        // Timer event every 400 ms to monitor a moving slider    
        //--------------------------------------------------------------------------- 
        private void mouseMoveTimer_Tick(object obj, EventArgs args)
        {
            // Polls the dragged position, which includes the live offset, and reports it only when
            // it changed since the last tick, giving at most one TimerMove per 400 ms.
            long tmp;
            if (Type == TypeSlider.Horizontal)
            {
                tmp = GetPropertyLong(PropertyGetSlider.SliderCurrentPositionX);
            }
            else
            {
                tmp = GetPropertyLong(PropertyGetSlider.SliderCurrentPositionY);
            }
            // posTimerOld is reset to 0 at timer start, so the first tick reports any nonzero
            // position; a knob resting at value 0 is not reported until it moves.
            if (posTimerOld != tmp)
            {
                posTimerOld = tmp;
                OnMyEvent(new MyEventArgs(mouseMoveTimerEvent, tmp));
            }
        }


        //--------------------------------------------------------------------------- 
        // Timer event to toggle the sliders animation images  
        //---------------------------------------------------------------------------             
        private void animateTimer_Tick(object obj, EventArgs args)
        {            
            // A tick queued before the timer was stopped does nothing once animation is off.
            if (!AnimateTimer)
            {
                return;
            }
            // Swaps between animationImage and image1 on each 600 ms tick.
            if (!toggle)
            {
                setPicture(animationImage);
                toggle = true;
            }
            else
            {
                setPicture(image1);
                toggle = false;
            }
        }


        //--------------------------------------------------------------------------- 
        // Slider movement action enabled  
        //--------------------------------------------------------------------------- 
        public bool ActionEnabled
        {
            get { return userActionEnabled; }
            set { userActionEnabled = value; }
        }
        
        //--------------------------------------------------------------------------- 
        // Slider movement: action time interval (timer) enabled  
        //--------------------------------------------------------------------------- 
        public bool MoveTimer
        {
            get { return moveTimerEnabled; }
            // Each assignment, true or false, also sets the timer event type to TimerMove; the
            // timer itself only starts on the next knob mouse-down.
            set 
            { 
                moveTimerEnabled = value;
                mouseMoveTimerEvent = EventTypeSlider.TimerMove;                
            }
        }

        //--------------------------------------------------------------------------- 
        // Slider: timer animation enabled  
        //--------------------------------------------------------------------------- 
        public bool AnimateTimer
        {
            get { return animateTimerEnabled; }
            // Turning on with no animation image set is quietly stored as false, and that path
            // stops the timer and shows image1 instead of starting it.
            set 
            { 
                animateTimerEnabled = value;

                if (animationImage == null)
                {
                    // silently turn the animation off
                    animateTimerEnabled = false;
                }

                if (animateTimerEnabled)
                {
                    timerAnimationCreateAndStart();
                }
                else
                {
                    timerAnimationStopAndDispose();
                }
            }
        }

        //--------------------------------------------------------------------------- 
        // previous X position of the slider  
        //---------------------------------------------------------------------------         
        public long PreviousPositionX
        {
            get { return previousXposition; }
            set { previousXposition = value; }
        }

        //--------------------------------------------------------------------------- 
        // called once.  
        //---------------------------------------------------------------------------
		public void Initialize(TypeSlider type, int locationX, int locationY, int width, int height, System.Drawing.Image image1, System.Drawing.Image image2, System.Drawing.Image image3, System.Drawing.Image image4)
		{
            // A null first image makes the whole call a no-op, including setting the images.
            if (image1 == null)
                return;

			// Geometry is set only on the first successful call; later calls just replace the
			// images.
			if (Initialized == false)
			{
				Type = type;
				SetProperty(PropertySetSlider.Location, locationX, locationY);
				// Example for a horizontal slider with width 200 and a 12x20 knob: the control
				// becomes 212x20 and the X limits become 0..200, so the knob's left edge can
				// travel the full width.
				SetProperty(PropertySetSlider.Size, 
                            Type == TypeSlider.Horizontal ? width  + image1.Width  : image1.Width,
                            Type == TypeSlider.Horizontal ? image1.Height          : height + image1.Height);
                SetProperty((PropertySetSlider)(Type == TypeSlider.Horizontal ? 
                                                PropertySetSlider.XLimits :
                                                PropertySetSlider.YLimits), 
                            0, Type == TypeSlider.Horizontal ? width : height);
				SetProperty(PropertySetSlider.Visible);
				SetProperty(PropertySetSlider.Transparent);  
                Visible = true;              	
                // Subscribers receive InitialDraw once, after the geometry is in place.
                OnMyEvent(new MyEventArgs(EventTypeSlider.InitialDraw));
			}

			// setImages uses the first three entries; image1 also sets the knob size.
			System.Drawing.Image [] ima = new System.Drawing.Image[4]{image1, image2, image3, image4};
			setImages(ima);
		}

        //--------------------------------------------------------------------------- 
        // Get/Set tooltop of slider   
        //---------------------------------------------------------------------------
        public string Tooltip
        {
            // The tooltip is attached to the knob PictureBox, so it appears only over the knob,
            // not over the track.
            get 
            { 
                return this.toolTip1.GetToolTip(this.pictureBox1);
            }
            set 
            { 
                this.toolTip1.SetToolTip(this.pictureBox1, value); 
            }
        }            

        //--------------------------------------------------------------------------- 
        // Set operations 
        //---------------------------------------------------------------------------
        public void SetProperty( PropertySetSlider property )
        {
            switch ( property )
            {
                case PropertySetSlider.Visible:
                case PropertySetSlider.UnSetVisible:
		            pictureBox1.Visible = true;
                    break;

	            case PropertySetSlider.Invisible:
	            case PropertySetSlider.SetVisible:
                    pictureBox1.Visible = false;
                    break;

	            case PropertySetSlider.Transparent:
                    // Transparency needs UserPaint and SupportsTransparentBackColor before
                    // BackColor can be Transparent; double buffering smooths the repaints done
                    // while dragging.
                    SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
                    BackColor = Color.Transparent;
                    break;

	            case PropertySetSlider.NotTransparent:
                    SetStyle(ControlStyles.UserPaint, true);
                    BackColor = System.Drawing.SystemColors.Control;
                    break;

                case PropertySetSlider.SlaveModeOn:
                    slave = true;
                    break;

                // Leaving slave mode and MousePositionChanged both clear slave and repaint, so a
                // mirrored knob drawn in Paint disappears.
                case PropertySetSlider.SlaveModeOff:
                case PropertySetSlider.MousePositionChanged:
                    slave = false;
                    this.Invalidate();
                    break;
            }
        }

        public void SetProperty( PropertySetSlider property, long tmp )
        {
            switch ( property )
            { 
	            case PropertySetSlider.SliderPositionX:
                    // Values outside 0..100000 are ignored rather than clamped.
                    if (tmp < 0 || tmp > 100000)
                        return;

                    if (tmp != previousXposition)
                        previousXposition = tmp;
                    else
                        return;

                    // The value is scaled to pixels with long arithmetic, for example limits
                    // 0..200 and value 25000 give 200*25000/100000 = 50. The knob keeps its Y.
                    long posX = (limitXhigh - limitXlow) * tmp / 100000;
		            SetProperty(PropertySetSlider.SliderLocation, (int)posX, GetProperty(PropertyGetSlider.SliderLocationY));
                    break;

	            case PropertySetSlider.SliderPositionY:
                    if (tmp < 0 || tmp > 100000)
                        return;

                    // Unlike the X case, a repeated Y value is applied again and triggers a
                    // repaint.
                    long posY = (limitYhigh - limitYlow) * tmp / 100000;
		            SetProperty(PropertySetSlider.SliderLocation, GetProperty(PropertyGetSlider.SliderLocationX), (int)posY);
                    this.Invalidate();
                    break;                               
            }            
        }	
        

		public void SetProperty(PropertySetSlider property, int x, int y)
		{
			switch (property)
			{
				case PropertySetSlider.Location:
					// BringToFront keeps this slider above sibling controls after a move.
					this.Location  = new System.Drawing.Point(x, y);
                    this.BringToFront();
					this.Invalidate();
					break;
				case PropertySetSlider.Size:
					this.Size = new System.Drawing.Size(x, y);
					break;
				case PropertySetSlider.XLimits:
					limitXlow = x;
					limitXhigh = y;
					break;
				case PropertySetSlider.YLimits:
					limitYlow = x;
					limitYhigh = y;
					break;                
                // Moves the knob and then copies the resulting location into Position; if
                // setLocation skipped the move because its flag was busy, Position picks up the
                // old location.
                case PropertySetSlider.SliderLocation:
                    setLocation(x, y);                    
                    Position.X = pictureBox1.Location.X;
                    Position.Y = pictureBox1.Location.Y;
                    break;
                // x is the knob position and y is stored as deltaX, the offset the slave-mode
                // Paint adds to Position.
                case PropertySetSlider.SetPosition:
                    SetProperty(PropertySetSlider.SliderLocation, x, pictureBox1.Location.Y);
                    deltaX = y;
                    break;
                case PropertySetSlider.Visible:
                case PropertySetSlider.Invisible:
                case PropertySetSlider.Transparent:
                case PropertySetSlider.NotTransparent:
					SetProperty(property);
					break;
			}
		}
            
		public void SetProperty(PropertySetSlider property, int x, int y, int z)
		{
			// posX is taken before the move: EdgeLeft minus the new X is the knob offset that
			// keeps it at the same parent coordinate. Example: control at 100, knob at 40, new X
			// 120 gives posX 20, so the knob stays at 140.
			if (property == PropertySetSlider.LocationSizeLimits)
			{
				int posX = GetProperty(PropertyGetSlider.EdgeLeft) - x;
				SetProperty(PropertySetSlider.Location, x, GetProperty(PropertyGetSlider.LocationY));
				SetProperty(PropertySetSlider.Size, y, GetProperty(PropertyGetSlider.Height));
                // Height is kept; only the width and the limit range change, and the range always
                // restarts at 0.
                SetProperty((PropertySetSlider)(Type == TypeSlider.Horizontal ? PropertySetSlider.XLimits : PropertySetSlider.YLimits), 0, z);
				SetProperty(PropertySetSlider.SliderLocation, posX, pictureBox1.Location.Y);
				OnMyEvent(new MyEventArgs(EventTypeSlider.Redraw));
			}
		}

        public void SetProperty(PropertySetSlider property, Object objParameter)
        {
            // objParameter must be an Image or null; null disables later attempts to turn
            // AnimateTimer on.
            if (property == PropertySetSlider.AnimationImageUE)
            {
                animationImage = (System.Drawing.Image)objParameter;
            }
        }

        //--------------------------------------------------------------------------- 
        // Get operations 
        //---------------------------------------------------------------------------
        public int GetProperty( PropertyGetSlider property )
        {
            // Property kinds not handled here return 0.
            switch ( property )
            {
                case PropertyGetSlider.LocationX:
                    return this.Location.X;                    

				case PropertyGetSlider.LocationY:
                    return this.Location.Y;

				case PropertyGetSlider.Width:
		            return this.Size.Width;                    

				case PropertyGetSlider.Height:
                    return this.Size.Height;
				
				case PropertyGetSlider.LowLimit:
		            return Type == TypeSlider.Vertical ? limitYlow : limitXlow;					

				case PropertyGetSlider.HighLimit:
		            return Type == TypeSlider.Vertical ? limitYhigh : limitXhigh;

                // Edges are in parent coordinates: control location plus committed knob location,
                // plus the knob image width for the right edge.
                case PropertyGetSlider.EdgeRight:
                    return this.Location.X + Position.X + width;

                case PropertyGetSlider.EdgeLeft:
                    return this.Location.X + Position.X;

                case PropertyGetSlider.SliderLocationX:
                    return pictureBox1.Location.X;

                case PropertyGetSlider.SliderLocationY:
                    return pictureBox1.Location.Y;

                case PropertyGetSlider.DeltaX:
                    return deltaX;
            }
            return 0;
        }

        public long GetPropertyLong(PropertyGetSlider property)
        {
            // Returns 0 before any type is set or when the limit range is zero, which also keeps
            // the divisions below from dividing by zero.
            switch ( Type )
            {
                case TypeSlider.Horizontal:
                    if ((limitXhigh - limitXlow) == 0)
                    {
                        return 0;
                    }
                    break;

                case TypeSlider.Vertical:
                    if ((limitYhigh - limitYlow) == 0)
                    {
                        return 0;
                    }
                    break;

                default:
                    return 0;
            }

            switch (property)
            {
                case PropertyGetSlider.SliderPositionX:
                    // Uses the committed knob location only, ignoring any drag offset. Example: X
                    // 50 over limits 0..200 gives 25000.
                    return pictureBox1.Location.X * 100000 / (limitXhigh - limitXlow);

                case PropertyGetSlider.SliderPositionY:
                    return pictureBox1.Location.Y * 100000 / (limitYhigh - limitYlow);

                // Adds the live drag offset and clamps to the limits before scaling, so during a
                // drag the value stays in range even when the mouse goes past the track ends.
                case PropertyGetSlider.SliderCurrentPositionX:
                    return GetLimitedX(pictureBox1.Location.X + deltaX);

                case PropertyGetSlider.SliderCurrentPositionY:
                    return GetLimitedY(pictureBox1.Location.Y + deltaY);

                case PropertyGetSlider.MouseDownPositionX:
                    // Centres the knob on the track click point: a click at X 100 with a 12-pixel
                    // knob gives 94, which on limits 0..200 is 47000.
                    return GetLimitedX(clickedPoint.X - width / 2);
            }

            return 0;
        }

        /// <summary>
        /// Clamps a pixel Y into limitYlow..limitYhigh and scales it by 100000 over the range; the
        /// caller must already have checked that the range is not zero.
        /// </summary>
        private long GetLimitedY( int tmpY )
        {
            if ( tmpY > limitYhigh )
            {
                tmpY = limitYhigh;
            }
            if ( tmpY < limitYlow )
            {
                tmpY = limitYlow;
            }
            return tmpY * 100000 / (limitYhigh - limitYlow);
        }

        /// <summary>
        /// Same clamp and scale for X. Example: knob at 50 with deltaX 30 on limits 0..200 gives
        /// 80*100000/200 = 40000.
        /// </summary>
        private long GetLimitedX( int tmpX )
        {
            if ( tmpX > limitXhigh )
            {
                tmpX = limitXhigh;
            }
            if ( tmpX < limitXlow )
            {
                tmpX = limitXlow;
            }
            return tmpX * 100000 / (limitXhigh - limitXlow);
        }

		//--------------------------------------------------------------------------- 

		public int DeltaValue
		{
			get { return deltaX; }
			// Setting the offset repaints, so a partner in slave mode sees its mirrored knob move
			// at once.
			set 
			{ 
				deltaX = value; 
				this.Invalidate();
			}
		}

        
		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The position timer stops on release of any button, whether or not the drag is
			// accepted below.
			timerStop();

			if (e.Button == MouseButtons.Left || 
				e.Button == MouseButtons.Middle ||
				e.Button == MouseButtons.Right)
			{
                leftMouseDown = false;

                if (ActionEnabled == false)
                {
                    return;
                }

				if (focused == true)
				{					
					// Commits the drag offset into the knob location before the offsets are
					// cleared; doing these the other way round would drop the drag.
					redrawSlider();

                    deltaX = 0;
                    deltaY = 0;
					// Right-button releases are reported as RightMouseUp and left or middle
					// releases as MouseUp. The reported value is the committed position, since the
					// offsets are already 0.
					EventTypeSlider et = (e.Button != MouseButtons.Right) ? EventTypeSlider.MouseUp : EventTypeSlider.RightMouseUp;
					OnMyEvent(new MyEventArgs(et, (Type == TypeSlider.Horizontal) ? GetPropertyLong(PropertyGetSlider.SliderCurrentPositionX) : GetPropertyLong(PropertyGetSlider.SliderCurrentPositionY)));
					this.Invalidate();
				}
			}
		}

                
        private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // While the left button is held, presses of other buttons are ignored so they cannot
            // restart the drag state.
            if (e.Button != MouseButtons.Left && leftMouseDown == true)
            {
                return;
            }

            if (ActionEnabled == false)
            {
                return;
            }

            // Any accepted button starts the position timer when MoveTimer is on, but only the
            // left button begins a drag.
            timerCreateAndStart();

            if (e.Button == MouseButtons.Left)
            {
                leftMouseDown = true;
                locationMouseDown = new System.Drawing.Point(e.X, e.Y);
                deltaX = 0;
                deltaY = 0;
                OnMyEvent(new MyEventArgs(EventTypeSlider.MouseDown));
                setPicture(image3);
                // The real knob is hidden during the drag; Paint then draws its image at Position
                // plus the offset, because leftMouseDown is now true.
                pictureBox1.Visible = false;
                this.Invalidate();
            }
        }

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (ActionEnabled == false)
            {
                return;
            }

			// Drag updates need focused, which a first move inside the knob sets, so the move that
			// sets focus does not update the offset.
			if (focused == true)
			{
				if (leftMouseDown == true)
				{
					if (Type == TypeSlider.Horizontal)
					{
        					// The offset is measured in knob coordinates from the press point;
        					// Draw clamps it to the limits when painting.
        					deltaX = e.X - locationMouseDown.X;
                            OnMyEvent(new MyEventArgs(EventTypeSlider.MouseMoved, GetPropertyLong(PropertyGetSlider.SliderCurrentPositionX)));
                            this.Invalidate();
					}
					else
					{
                            deltaY = e.Y - locationMouseDown.Y;
                            OnMyEvent(new MyEventArgs(EventTypeSlider.MouseMoved, GetPropertyLong(PropertyGetSlider.SliderCurrentPositionY)));
                            this.Invalidate();
					}
				}
			}
			else
			{
				// A move inside the knob bounds sets focus and shows the pressed image when the
				// left button is down, otherwise the hover image.
				if (e.X >= 0 && e.Y >= 0 && e.X <= pictureBox1.Width && e.Y <= pictureBox1.Height)
				{
					focused = true;

					if (leftMouseDown == true)
					{
						setPicture(image3);					
					}
					else
					{
						setPicture(image2);					
					}
				}
			}
		}

		private void pictureBox1_MouseEnter(object sender, System.EventArgs e)
		{
            if (ActionEnabled == false)
            {
                return;
            }

            OnMyEvent(new MyEventArgs(EventTypeSlider.MouseEnter));
        }
				
		/// <summary>
		/// Focus is cleared even when actions are disabled, so a later move must re-enter before a
		/// drag can resume.
		/// </summary>
		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
			focused = false;
            if (ActionEnabled == false)
            {
                return;
            }

			setPicture(image1);	

			OnMyEvent(new MyEventArgs(EventTypeSlider.MouseLeave));
		}
                
        /// <summary>
        /// Paints only during a local left drag or in slave mode; otherwise the visible PictureBox
        /// shows the knob itself.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {            
            if (leftMouseDown == true || slave == true)
            {
                Draw( e.Graphics );
            }                
        }
        
        private void Draw(Graphics g)
		{
            // These local functions hide the class methods of the same names and return clamped
            // pixels, not the 0..100000 scale.
            long GetLimitedY( int tmpY )
            {
                if ( tmpY > limitYhigh )
                {
                    tmpY = limitYhigh;
                }
                if ( tmpY < limitYlow )
                {
                    tmpY = limitYlow;
                }
                return tmpY;
            }

            long GetLimitedX( int tmpX )
            {
                if ( tmpX > limitXhigh )
                {
                    tmpX = limitXhigh;
                }
                if ( tmpX < limitXlow )
                {
                    tmpX = limitXlow;
                }
                return tmpX;
            }

            // Draws the knob image at its clamped dragged location, using a source rectangle of
            // the knob's own size.
            Rectangle rectangle1 = new Rectangle(
                (int)GetLimitedX(Position.X + deltaX), 
                (int)GetLimitedY(Position.Y + deltaY), 
                pictureBox1.Width, 
                pictureBox1.Height);
            Rectangle rectangle2 = new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height);
            g.DrawImage(pictureBox1.Image, rectangle1, rectangle2, GraphicsUnit.Pixel);
		}

		private void setImages(System.Drawing.Image [] imageTable)
		{
			// A table of the wrong length or with no first image leaves the current images
			// untouched.
			if (imageTable.Length != 4)
            {
                return;
            }
            if (imageTable[0] == null)
            {
                return;
            }
            
            width = imageTable[0].Width;
            height = imageTable[0].Height;

            image1 = imageTable[0];
			image2 = imageTable[1];
			image3 = imageTable[2];

			setPicture(image1);
            // The knob is resized to the first image, so all knob images are expected to share its
            // size.
            pictureBox1.Size = new System.Drawing.Size(width, height);
		}
                                        
        private TypeSlider Type
        {
            get { return typeSlider; }
            set { typeSlider = value; }
        }

        /// <summary>
        /// Initialization is inferred from Type alone: any type other than None counts as
        /// initialized.
        /// </summary>
        private bool Initialized
        {
            get
            {
                if (Type == TypeSlider.None)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        private void setPicture( System.Drawing.Image ima )
        {
            // Exchange sets the flag and returns its old value; only the caller that found 0
            // changes the image and then clears the flag.
            if (Interlocked.Exchange(ref usingResource, 1) == 0)
            {
                pictureBox1.Image = ima;
                Interlocked.Exchange(ref usingResource, 0);
            }
        }

        private void setLocation( int x, int y )
        {
            if ( Interlocked.Exchange( ref usingResourceLocation, 1 ) == 0 )
            {
                pictureBox1.Location = new System.Drawing.Point( x, y );
                Interlocked.Exchange( ref usingResourceLocation, 0 );
            }
        }

        //--------------------------------------------------------------------------- 
        // Slider picture is re-drawn with new coordinates  
        //--------------------------------------------------------------------------- 
        private void redrawSlider()
        {
            // Adds the drag offset to the knob location and clamps it to the limits, for example
            // 190 plus 30 on limits 0..200 gives 200. The result goes to Position and the
            // PictureBox, and the knob is shown again with the hover image.
            int posX, posY;

            if (Type == TypeSlider.Horizontal)
            {       // horizontal moving slider
                posX = pictureBox1.Location.X + deltaX;

                if (posX < limitXlow)
                {
                    posX = limitXlow;
                }
                if (posX > limitXhigh)
                {
                    posX = limitXhigh;
                }
                Position.X = posX;
                // Only the horizontal branch writes previousXposition.
                previousXposition = posX;
                setLocation(posX, pictureBox1.Location.Y);
            }
            else
            {       // vertical moving slider
                posY = pictureBox1.Location.Y + deltaY;

                if (posY < limitYlow)
                {
                    posY = limitYlow;
                }
                if (posY > limitYhigh)
                {
                    posY = limitYhigh;
                }
                Position.Y = posY;
                setLocation(pictureBox1.Location.X, posY);
            }
            setPicture(image2);            
            pictureBox1.Visible = true;
        }
               
        //---------------------------------------------------------------------------
        // timer actions for animation and repeat msg while slider moving 
        //---------------------------------------------------------------------------        
        private void timerCreateAndStart()
        {
    	    // Timers must be created and started on the UI thread, so calls from other threads are
    	    // queued there with BeginInvoke and return at once.
    	    if (InvokeRequired)
            {
                BeginInvoke(new CreateTimerCallback(timerCreateAndStart));
                return;
            }
            if (MoveTimer == false)
            {
                return;
            }
            if (mouseMoveTimer == null)
            {
                mouseMoveTimer = new System.Windows.Forms.Timer();
                mouseMoveTimer.Interval = mouseMoveTimerInterval;
                mouseMoveTimer.Tick +=new EventHandler(mouseMoveTimer_Tick);                
            }

            // posTimerOld is reset only when the timer was stopped, so a second press during a
            // running timer keeps the last reported value.
            if (mouseMoveTimer.Enabled == false)
            {
                posTimerOld = 0;
                mouseMoveTimer.Start();
            }
        }

        private void timerStop()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DisposeTimerCallback(timerStop));
                return;
            }
            if (mouseMoveTimer != null)
            {
                mouseMoveTimer.Stop();
            }
        }

        private void timerAnimationCreateAndStart()
        {
            // The enabled flag is checked before marshaling, so a disabled animation is never
            // queued to the UI thread.
            if (animateTimerEnabled == false)
            {
                return;
            }
    	    if (InvokeRequired)
            {
                BeginInvoke(new CreateTimerCallback(timerAnimationCreateAndStart));
                return;
            }
            if (animateTimer == null)
            {
                animateTimer = new System.Windows.Forms.Timer();                
                animateTimer.Interval = animateTimerInterval;
                animateTimer.Tick += new EventHandler(animateTimer_Tick);
                // Each new timer starts by showing animationImage on its first tick.
                toggle = false;
            }
            animateTimer.Start();
        }

        private void timerAnimationStopAndDispose()
        {
    	    if (InvokeRequired)
            {
                BeginInvoke(new DisposeTimerCallback(timerAnimationStopAndDispose));
                return;
            }
            if (animateTimer != null)
            {
                animateTimer.Stop();
                animateTimer.Dispose();
                animateTimer = null;
            }
            // Restores the resting image so the knob does not stay on the animation frame.
            setPicture(image1);            
        }     
	}
}
