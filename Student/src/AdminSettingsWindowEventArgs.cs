/*
 * Carries the kind of admin settings window event and an optional string parameter to subscribers.
 * The one-argument constructor leaves the parameter null, and both values stay writable after
 * construction.
 */
using System;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for AdminSettingsWindowEventArgs.
	/// </summary>
	public class AdminSettingsWindowEventArgs : EventArgs
	{
		private AdminSettingsWindowEventType type;
		/// <summary>
		/// Holds the path-and-file argument of the two-argument constructor, exposed as Parameter;
		/// it is null when the one-argument constructor was used.
		/// </summary>
		private string sParametereter;

		public AdminSettingsWindowEventArgs(AdminSettingsWindowEventType typeParameter)
		{
			this.type = typeParameter;
		} 

		public AdminSettingsWindowEventArgs(AdminSettingsWindowEventType typeParameter, string pathAndFile)
		{
			this.type = typeParameter;
			this.sParametereter = pathAndFile;
		} 


		public AdminSettingsWindowEventType Event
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

		public string Parameter
		{
			get
			{
				return this.sParametereter;
			}
			set
			{
				this.sParametereter = value;
			}
		}
	} // class AdminSettingsWindowEventArgs

} // namespace StudentApplication
