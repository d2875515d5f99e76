using System;

namespace ButtonControl
{
    /// <summary>
    /// Kinds of EventButton. Clicked, LeftClick and CLICK_UP are one value: a left click that was
    /// released on the button.
    /// </summary>
    public enum EventTypeButton
    {
        None = 0,
        Clicked = 1,
        LeftClick = Clicked,
        CLICK_UP = Clicked,
        MouseDown = 2
    }

    /// <summary>
    /// Properties set through Button.SetProperty, each with a bool.
    /// </summary>
    public enum ButtonProperty
    {
        /// <summary>
        /// The parent shows through the button wherever its image is transparent.
        /// </summary>
        TransparentBKG = 0,
        cbpTransparentImage = TransparentBKG,
        Visible = 1,
        /// <summary>
        /// The image is stretched over the whole button.
        /// </summary>
        ImageMode = 2,
        /// <summary>
        /// The image is drawn at its own size (the opposite of ImageMode).
        /// </summary>
        SPATIALMODELESS = 3
    }

    public delegate void MyEventHandler(object sender, MyEventArgs e);

    public class MyEventArgs : EventArgs
    {
        private EventTypeButton buttonEvent;

        public MyEventArgs(EventTypeButton type)
        {
            buttonEvent = type;
        }

        public EventTypeButton Event
        {
            get { return buttonEvent; }
            set { buttonEvent = value; }
        }
    }
}
