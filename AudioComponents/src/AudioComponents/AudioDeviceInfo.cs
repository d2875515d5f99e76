/*
 * Sequentially laid-out device record and its play, record or full-duplex kind, shaped for native
 * interop.
 */
using System.Runtime.InteropServices;

namespace AudioComponents
{
	internal enum DEVICE
	{
		PLAY = 0,
		RECORD,
		FULLDUPLEX
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct AudioDeviceInfo
	{
		public uint guid;
		public DEVICE device;
		public uint flags;
	}
}
