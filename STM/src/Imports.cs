using System.Runtime.InteropServices;

namespace STM
{
	/// <summary>
	/// The Windows functions the state manager calls (kernel32's high-resolution counter, for
	/// PerformanceTimer).
	/// </summary>
	internal class Imports
	{
		[DllImport("kernel32.dll")]
		public static extern bool QueryPerformanceCounter(ref long a_lpPerformanceCount);

		[DllImport("kernel32.dll")]
		public static extern bool QueryPerformanceFrequency(ref long a_lpFrequency);
	}
}
