using System;
using NCommon;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for PlayerTimelineInfoEventArgs.
	/// </summary>
	public class PlayerTimelineInfoEventArgs : EventArgs
	{
		private TimelineInfo info;

		public TimelineInfo Info
		{
			get
			{
				return info;
			}
			set
			{
				info = value;
			}
		}

		/// <summary>
		/// Carries the timeline info to handlers; a handler that replaces Info changes what later
		/// handlers of the same event see.
		/// </summary>
		public PlayerTimelineInfoEventArgs(TimelineInfo info)
		{
			this.info = info;
		}
	} //end class PlayerTimelineInfoEventArgs
}
