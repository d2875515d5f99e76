using System.Drawing;
using System.Windows.Forms;

namespace SliderControl
{
    /// <summary>
    /// MouseUp, RightMouseUp, MouseMoved and TimerMove carry the knob position in Persentage; the
    /// others carry 0.
    /// </summary>
    public enum EventTypeSlider
    {
        None = 0,                            
        MouseDown = 1,                       
        MouseUp = 2,                    
        MouseMoved = 3,                
        MouseEnter = 4,                
        MouseLeave = 5,                   
        SliderMovingAreaMouseDown = 6,
        SliderMovingAreaMouseUp = 7,
        SliderMovingAreaDoubleClick = 8,
        RightMouseUp = 9,
        TimerMove = 10,
        /// <summary>
        /// Raised once, when Initialize has set the slider's geometry for the first time.
        /// </summary>
        InitialDraw = 11,
        /// <summary>
        /// Raised after LocationSizeLimits (Position) has moved and resized the slider.
        /// </summary>
        Redraw = 12,
        // The names the player display (005) uses for the events above.
        LeftMouseDown = MouseDown,
        PositionChanged = MouseUp,
        LeftRightMouseUp = RightMouseUp,
        ValueChanged = MouseMoved,
        /// <summary>
        /// A click on the track area outside the knob; CurrentValue is the value clicked.
        /// </summary>
        Click = SliderMovingAreaMouseUp,
    }

    public enum TypeSlider
    {
        /// <summary>
        /// The slider is not yet initialized; Initialize sets the geometry only while the type is
        /// None.
        /// </summary>
        None = 0,
        Horizontal = 1,
        Vertical = 2
    }

	public enum PropertySetSlider
	{
		Location = 0,
		Size = 1,
		XLimits = 2,
		YLimits = 3,                
        Visible = 4,
        Invisible = 5,
        Transparent = 6,
        NotTransparent = 7,
		/// <summary>
		/// Takes x as the new left edge, y as the new width and z as the new travel length; the
		/// knob keeps its place in the parent.
		/// </summary>
		LocationSizeLimits = 8,
		SliderLocation = 9,
        SlaveModeOn = 10,
        SlaveModeOff = 11,
        SliderPositionX = 12,   // sets position from 0...100000 (%) with 0.001 accuracy 
        SliderPositionY = 13,   // sets position from 0...100000 (%) with 0.001 accuracy (vertical slider)
        /// <summary>
        /// Must be set before AnimateTimer is enabled, or animation stays off.
        /// </summary>
        AnimationImageUE = 14,
        /// <summary>
        /// Hides the knob while a partner slider is dragged (the knob is then drawn at the drag
        /// offset in slave mode), and so also hides a marker for good.
        /// </summary>
        SetVisible = 15,
        /// <summary>
        /// Shows the knob again; the opposite of SetVisible.
        /// </summary>
        UnSetVisible = 16,
        /// <summary>
        /// Takes x as the knob position and y as the drag offset of a partner slider.
        /// </summary>
        SetPosition = 17,
        /// <summary>
        /// Ends the partner drag that LeftMouseDown began.
        /// </summary>
        MousePositionChanged = 18,
        /// <summary>
        /// Starts following a partner's drag: the knob is drawn at its DeltaValue offset.
        /// </summary>
        LeftMouseDown = SlaveModeOn,
        /// <summary>
        /// A marker that moves on its own, never following a partner.
        /// </summary>
        SetMarkerFree = SlaveModeOff,
        // The names the player display (005) uses for the properties above.
        SetValue = SliderPositionX,
        Position = LocationSizeLimits,
        /// <summary>
        /// The image that alternates with the knob image while AnimateTimer is on.
        /// </summary>
        Value = AnimationImageUE
    }

	public enum PropertyGetSlider
	{
		None = 0,
		LocationX = 1,
		LocationY = 2,
		Width = 3,
		Height = 4,
		LowLimit = 5,
		HighLimit = 6,
		EdgeRight = 7,
		EdgeLeft = 8,
		SliderLocationX = 9,
        SliderLocationY = 10,
        SliderPositionX = 11,   // returns position from 0...100000 (%) with 0.001 accuracy, 2.slider
        SliderPositionY = 12,   // returns position from 0...100000 (%) with 0.001 accuracy, 2.slider
        SliderCurrentPositionX = 13, // returns position from 0...100000 (%) with 0.001 accuracy, 1.slider while moving
        SliderCurrentPositionY = 14, // returns position from 0...100000 (%) with 0.001 accuracy, 1.slider while moving (vertical slider)
        /// <summary>
        /// Measured from the point pressed on the track area, centred by half the knob width.
        /// </summary>
        MouseDownPositionX = 15, // returns position from 0...100000 
        /// <summary>
        /// The current drag offset of the knob in pixels.
        /// </summary>
        DeltaX = 16,
        // The names the player display (005) uses for the properties above.
        Value = SliderPositionX,
        CurrentValue = MouseDownPositionX,
        PositionX = SliderLocationX,
        Position = SliderLocationX,
        Left = EdgeLeft,
        X = EdgeRight,
        Offset = LowLimit
	}
}
