/*
 * Tells subscribers which bookmark name window action happened. The window raises it with
 * ApplyButtonClicked just before closing, and subscribers read the name from the window itself.
 */
using System;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for BookmarkNameWindowEventArgs.
	/// </summary>
	public class BookmarkNameWindowEventArgs : EventArgs
	{
		private BookmarkNameWindowEventType type;

		public BookmarkNameWindowEventArgs( BookmarkNameWindowEventType typeParameter  )
		{
			this.type = typeParameter;
		} 

		public BookmarkNameWindowEventType Event
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

	} // class BookmarkNameWindowEventArgs

} // namespace StudentApplication
