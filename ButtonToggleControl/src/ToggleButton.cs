/*
 * Implements a two-state toggle on top of an inner ButtonControl.Button: each Clicked event from
 * the inner button flips State between Up and Down, swaps the button's four-image set and tooltip,
 * and raises EventButton with UpClicked or DownClicked. Callers supply eight images, four per
 * state, through SetButtonImage and the tooltips through SetTooltipText. Once an animation image
 * is set through SetProperty, entering Down starts a lazily created Windows Forms timer that
 * alternates that image with the fifth image every second until the button goes back Up. The
 * Enabled and Visible properties hide the base ones so that the inner button and its tooltip
 * follow them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ButtonToggleControl
{
    public class ToggleButton : System.Windows.Forms.UserControl
    {
        #region Events
        /// <summary>
        /// Custom event delegating button status changed 
        /// </summary>
        public event MyEventHandler EventButton;

        public delegate void CreateTimerCallback();
        public delegate void DisposeTimerCallback();
        #endregion

        #region member variables
        /// <summary>
        /// Created on the first Up-to-Down click, and only when animation is enabled; null until
        /// then and again after Dispose.
        /// </summary>
        private System.Windows.Forms.Timer        animateTimer; 
        private const    int              animateTimerInterval = 1000;
        /// <summary>
        /// Set only by SetProperty with AnimationImageDE; while false, timerCreate returns at once
        /// and no timer exists.
        /// </summary>
        private bool                      animateTimerEnabled;
        /// <summary>
        /// Animation phase: false means the next tick shows animationImage, true means it shows
        /// image5.
        /// </summary>
        private bool                      toggle;                  
        
        private string                    tooltipTextNormal;
        private string                    tooltipTextDown;
        private string                    tooltipTextDisabled;
        /// <summary>
        /// image1 to image4 are the Up set and image5 to image8 the Down set, passed to the inner
        /// button in that order by changePictures.
        /// </summary>
        private Image                     image1;
        private Image                     image2;
        private Image                     image3;
        private Image                     image4;
        private Image                     image5;
        private Image                     image6;
        private Image                     image7;
        private Image                     image8;
        private Image                     animationImage;
        private ToggleState               state;

        private ButtonControl.Button button;
        private System.ComponentModel.Container components;

        /// <summary>
        /// UpEnable has value 0, the only index the single-image SetButtonImage overload acts on.
        /// </summary>
        public enum ImageStatusType   { UpEnable, }
        /// <summary>
        /// TOGGLE_UP and TOGGLE_DOWN share the values of Up and Down, so they match the same switch
        /// cases; None matches no case in button_EventButton or changePictures.
        /// </summary>
        public enum ToggleState       { None, Up, Down, TOGGLE_UP = Up, TOGGLE_DOWN = Down }

        #endregion

        /// <summary>
        /// Simulate a click on the inner button
        /// </summary>
        public void PerformClick(bool forced = true)
        {
            button.PerformClick(forced);
        }

        #region Constructor and destructor
        public ToggleButton()
        {
            // Must run first, because it creates the inner button that the following lines use.
            InitializeComponent();

            // A new control is already enabled, so this hits the unchanged-value guard in the
            // Enabled setter and does nothing.
            Enabled = true;
            this.EnabledChanged += new EventHandler(Button_EnabledChanged);
            this.VisibleChanged += new EventHandler(ToggleButton_VisibleChanged);
            tooltipTextNormal = "";
            tooltipTextDown = "";
            tooltipTextDisabled = "";
            button.Tooltip = tooltipTextNormal;
            animateTimerEnabled = false;
            // Pushes image1 to image4, still null here, into the inner button and sets the normal
            // tooltip; timerStop finds no timer and returns.
            State = ToggleState.Up; 
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
                // The timer is not added to components, so it is stopped, detached from its Tick
                // handler, disposed and cleared here.
                if( animateTimer != null )
                {
                    animateTimer.Stop();
                    animateTimer.Tick -= new EventHandler(animateTimer_Tick);
                    animateTimer.Dispose();
                    animateTimer = null;
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Event handlers
        protected virtual void OnMyEvent(  MyEventArgs e)
        {
            // Raises EventButton only when at least one handler is attached.
            if (EventButton != null)
                EventButton(this,e);

            return;
        }
        #endregion

        #region Methods
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            button = new ButtonControl.Button();
            this.SuspendLayout();

            // 
            // button
            // 
            button.Location = new System.Drawing.Point(0, 0);
            button.Name = "button";
            button.Size = new System.Drawing.Size(10, 10);
            button.TabIndex = 0;
            this.button.EventButton += new ButtonControl.MyEventHandler(this.button_EventButton);
            button.Visible = true;
            this.Controls.Add(button);

            this.Name = "ToggleButton";
            this.Size = new System.Drawing.Size(10, 10);
            this.ResumeLayout(false);
        }

        private void button_EventButton( object obj , ButtonControl.MyEventArgs e )
        {
            // Only Clicked events from the inner button are handled; every other event type is
            // ignored.
            if (e.Event == ButtonControl.EventTypeButton.Clicked)
            {
                switch (State)
                {
                    // State is set before timerCreate because the State setter calls timerStop
                    // while enabled. Example: with an animation image set, the click loads image5
                    // to image8, raises UpClicked and starts the one-second blink.
                    case ToggleState.Up:   State = ToggleState.Down;
                                           OnMyEvent(new MyEventArgs(EventTypeButton.UpClicked));
                                           timerCreate(true);
                                           break;
                    // The timer is stopped first; the setter then reloads image1 to image4 over
                    // whatever frame the animation left on the button.
                    case ToggleState.Down: timerStop();
                                           State = ToggleState.Up;
                                           OnMyEvent(new MyEventArgs(EventTypeButton.DownClicked));
                                           break;
                }
            }
        }

        /// <summary>
        /// Read/write toggle state of the button.
        /// Possibilities 'None', 'Up' and 'Down'
        /// </summary>
        public ToggleState State
        {
            get
            {
                return state;
            }
            set
            {

                // Assigning any state, even the current one, reloads images and tooltip; None
                // leaves both unchanged.
                state = value;
                changePictures(value);

                // While the control is disabled, changing State leaves a running timer going.
                if (Enabled) 
                {
                    timerStop();
                }
            }
        }

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Acts only on a real change, so assigning the current value again does nothing.
                if (base.Enabled != value)
                {
                    button.Enabled = value;
                    base.Enabled = value;

                    // Images are reapplied for the current State, and the tooltip switches between
                    // the disabled text and the text for that state.
                    changePictures(State);
                    changeTexts(value);
                }
            }
        }

        private void Button_EnabledChanged(object sender, EventArgs e)
        {
            this.Enabled = base.Enabled;
        }

        /// <summary>
        /// Custom visible property redefinition
        /// </summary>
        public new bool Visible
        {
            get
            {
                // Reads the inner button's visibility, which the setter keeps equal to the base
                // value.
                return button.Visible;
            }
            set
            {
                base.Visible = value;
                button.Visible = value;
                // Hiding shows the disabled tooltip; showing picks the normal or down tooltip from
                // State.
                changeTexts(value);
            }
        }
        private void ToggleButton_VisibleChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Set the eight button images, four for up and four for down state
        /// </summary>
        public void SetButtonImage(Image[] imageTable)
        {
            // An array not holding exactly eight images, or with a null first image, is ignored
            // without error.
            if (imageTable.Length != 8)
                return;

            if (imageTable[0] == null)
                return;

            image1 = imageTable[0];
            image2 = imageTable[1];
            image3 = imageTable[2];
            image4 = imageTable[3];
            image5 = imageTable[4];
            image6 = imageTable[5];
            image7 = imageTable[6];
            image8 = imageTable[7];
            // The control takes the first image's size, for example 48 by 32 pixels for a 48 by 32
            // image.
            this.Size = new Size(image1.Width,image1.Height);
            // Only the Up set is loaded here; the Down set reaches the inner button through
            // changePictures when State becomes Down.
            Image[] images = { image1, image2, image3, image4};
            button.SetImages(images);
        }

        /// <summary>
        /// Set a single button image
        /// </summary>
        public void SetButtonImage(ImageStatusType status, Image i1)
        {
            // Only UpEnable (0) is handled, and the new image is shown at once only while State is
            // Up.
            int index =  (int)status;

            if (index == 0)            
            {
                image1 = i1;
                if (State == ToggleState.Up)
                    button.ButtonImage = image1;
            }                
        }

        /// <summary>
        /// Set tooltip texts
        /// </summary>
        public void SetTooltipText(string textNormal, string textDown, string textDisabled)
        {
            tooltipTextNormal = textNormal;
            tooltipTextDown = textDown;
            tooltipTextDisabled = textDisabled;
            // The normal text is shown immediately whatever State or Enabled is; the other two
            // wait for the next state or enable change.
            button.Tooltip = textNormal;
        }

        /// <summary>
        /// Set text
        /// </summary>
        public string ButtonText
        {
            get
            {
                return button.ButtonText;
            }
            set
            {
               button.ButtonText = value;
            }
        }

        public void SetTransparent()
        {
            // Turns on user painting with transparent back colour and double buffering here, then
            // asks the inner button for a transparent background too.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.BackColor = Color.Transparent;

            button.SetProperty(ButtonControl.ButtonProperty.TransparentBKG, true);
        }

        /// <summary>
        /// Overloading generic method used to set property. Parameters 2 receive data in various type.
        /// </summary>
        public void SetProperty(ToggleButtonPropertyType property, object objParameter)
        {
            switch (property)
            {
                case ToggleButtonPropertyType.AnimationImageDE : 
                                        // A null parameter is stored as null and still turns
                                        // animation on; a non-Image value throws on the cast.
                                        animationImage = (Image)objParameter;
                                        animateTimerEnabled = true;
                                        break;
             };

        }
        private void changePictures(ToggleState st)
        {
            switch (st)
            {
                // Each call builds a fresh array from the current image fields, so images set
                // later are picked up.
                case ToggleState.Up:        Image[] images1 = { image1, image2, image3, image4};
                                            button.ChangeImages(images1);
                                            button.Tooltip=tooltipTextNormal;
                                            break;
                case ToggleState.Down:      Image[] images2 = { image5, image6, image7, image8};
                                            button.ChangeImages(images2);
                                            button.Tooltip=tooltipTextDown;
                                            break;
            }
        }
        private void changeTexts(bool enabled)
        {
            if (!enabled)
            {
                button.Tooltip = tooltipTextDisabled;
                return;
            }

            // Any state other than Up, including None, gets the down tooltip.
            button.Tooltip = State == ToggleState.Up ? tooltipTextNormal : tooltipTextDown;
        }
        private void timerCreate(bool start = true)
        {
            if (!animateTimerEnabled)
                return;

            // Calls from another thread are queued with BeginInvoke so the timer is created and
            // started on the thread that owns the control.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(timerCreate), new object[] { start });
                return;
            }

            if (animateTimer == null)
            {
                animateTimer = new System.Windows.Forms.Timer();
                animateTimer.Tick += new EventHandler(animateTimer_Tick);
                // A newly created timer starts its blink with the animation image; later restarts
                // keep the last phase.
                toggle = false;
            }
            if (start)
            {
                // Interval is in milliseconds, so 1000 changes the frame once a second and
                // completes a two-frame cycle every two seconds.
                animateTimer.Interval = animateTimerInterval;
                animateTimer.Start();
            }
        }

        private void timerStop()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(timerStop));
                return;
            }
            // Does nothing before the first timer exists or once it is stopped; the timer object
            // is kept for reuse by timerCreate.
            if (animateTimer != null && animateTimer.Enabled)
            {
                animateTimer.Stop();
            }
        }

        private void animateTimer_Tick(Object obj, EventArgs args)
        {
            // Tick one shows animationImage, tick two image5 (the first Down image), tick three
            // animationImage again, and so on.
            if (!toggle)
            {
                button.ButtonImage = animationImage;
                toggle = true;
            }
            else
            {
                button.ButtonImage = image5;
                toggle = false;
            }
        }    
        #endregion
    }
    public class MyEventArgs: EventArgs
    {                    
        /// <summary>
        /// Which toggle transition the event reports; set by the constructor and writable
        /// afterwards.
        /// </summary>
        private EventTypeButton   buttonEvent;
       

        // Constructor
        public MyEventArgs(  EventTypeButton type)
        {
            buttonEvent   = type;            
        }

        //Properties
        public EventTypeButton Event
        {            
            get
            {
                return buttonEvent;
            }
            set
            {
                buttonEvent = value ;
            }
        }
    
    }
    /// <summary>
    /// CLICK_UP and ToggleOn name UpClicked (the toggle has just gone down, i.e. on), CLICK_DOWN
    /// names DownClicked.
    /// </summary>
    public enum EventTypeButton { None, UpClicked, DownClicked, CLICK_UP = UpClicked, CLICK_DOWN = DownClicked, ToggleOn = UpClicked }
    //Delegate Declaration
    public delegate  void MyEventHandler(object sender, MyEventArgs e);

    /// <summary>
    /// AnimationImageDE is the only property SetProperty acts on.
    /// </summary>
    public enum ToggleButtonPropertyType { AnimationImageDE };

    public enum ToggleButtonStatusType { None, Disabled, Enabled, Locked }
}
