/*
 * Declares three enums for the basic display: DBControlType picks an element such as a tabulator,
 * cursor, label or waveform part, DBControlProperty what to apply to it, and EventTypeDisplayBasic
 * what the display signals.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace PlayerControl.BasicDisplayControl
{
	/// <summary>
	/// Values are implicit from None = 0, so inserting a member renumbers every later one.
	/// </summary>
	public enum DBControlProperty
	{
		None,
		TabulatorLeftTooltip,
		TabulatorRightTooltip,
		Position,
		CurrentTime,
		ResetLeftTabulator,
		ResetRightTabulator,
		Tooltip,
		Width,
		Text,
		Show,
		Hide,
		ResetBothCurPos,
		SpeakTime,
		SpeakTimeVisible,
		SpeakTimeInVisible,
		Enable,
		Disabled,
	}

	public enum DBControlType
	{
		None,
		TabulatorLeft,
		TabulatorRight,
		CurPosUpper,
		CurPosLower,
		BothCurPos,
		CurrentTimeLabel,
		Display,
		BackgroundImage,
		PersonalActivityLabel,
		PersonalActivityStateLabel,
		SpeakTimeLabel,
		WaveFormMode,
		WaveFormViewer,
	}

	public enum EventTypeDisplayBasic
	{
		None,
		NewPosition,
		SeekStart,
		CurrentPositionMoving,
		LeftTabMoved,
		RightTabMoved,
		CurrentPositionLowerRightMouseUp,
		CurrentPositionUpperRightMouseUp,
	}

} // namespace PlayerControl.BasicDisplayControl
