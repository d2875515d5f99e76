using System;
using System.Resources;
using System.Windows.Forms;

namespace GraphDisplayControl
{
	/// <summary>
	/// hier kommen die properties und deren namen hin.
	/// </summary>
	public enum DGControlProperty
	{
		/// <summary>
		/// Property names for graph-display commands, passed inside MyEventArgs.
		/// </summary>
		None,
		BackgroundImage,
		CurrentTime,
		LocationX,
		CurrentPosition,
		CurrentPositionGraph,
		GraphDataProgram,
		GraphDataStudent,
		CursorUpper,
		CursorLower,
		StoppedEvent,
		SpeakTime,
		SpeakTimeVisible,
		SpeakTimeInvisible,
		Show,
		Hide,
		Text,
		Balance
	}

	/// <summary>
	/// Names which part of the graph display a command or event refers to.
	/// </summary>
	public enum DGControlType
	{
		None,
		CurrentPositionSlider,
		CurrentPositionSliderUpper,
		CurrentPositionSliderLower,
		CurrentPositionSliderMouseMovedBoth,
		CurrentPositionSliderMouseUpBoth,
		SpeakTimeLabel,
		PersonalActivityLabel,
	}
	
	/// <summary>
	/// Kinds of event the graph display raises through DisplayGraphEventHandler.
	/// </summary>
	public enum EventTypeDisplayGraph{
		None,
		Clicked,
		Moving,
		Changed,
		SeekStart,
		CurrentPositionMoving,
		NewPosition,
	}

	/// <summary>
	/// Delegate for events of the graph display
	/// </summary>
	public delegate void DisplayGraphEventHandler(object sender, MyEventArgs e);

} // namespace GraphDisplayControl
