using ScreenTransfer;
using STM.Objects;

namespace STM.Events
{
	// The screen-view events hand over the view of the screen transfer (009 ScreenTransfer).

	public delegate void STMScreenTransferStart(IUser a_pFrom, ref ScreenView a_View);
	public delegate void STMRemoteControlStart(IUser a_pTo, ref ScreenView a_View);

	public partial interface IScreenEvents
	{
		event STMScreenTransferStart eventScreenTransferStart;
		event STMRemoteControlStart eventRemoteControlStart;
	}
}
