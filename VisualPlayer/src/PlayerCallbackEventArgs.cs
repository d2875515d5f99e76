using System;
using NCommon;
namespace VisualPlayer
{
	/// <summary>
	/// Represents a call back eventargs for playing related operations.
	/// </summary>
	public class PlayerCallbackEventArgs : EventArgs
	{
		#region private fields
		private TEventCallback type;
		#endregion
		public PlayerCallbackEventArgs(TEventCallback typeParameter)
		{
			this.type = typeParameter;
		}

		#region public properties
		/// <summary>
		/// The public setter lets any code holding this instance replace the callback type after
		/// construction.
		/// </summary>
		public TEventCallback Event
		{
			get { return type; }
			set { type = value; }
		}
		#endregion
	}
}
