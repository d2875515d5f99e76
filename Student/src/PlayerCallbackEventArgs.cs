/*
 * Event argument that carries one TEventCallback value, set at construction and replaceable
 * through the Event property.
 */
using System;
using NCommon;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for PlayerCallbackEventArgs.
	/// </summary>
	public class PlayerCallbackEventArgs : EventArgs  
	{
		private TEventCallback type;

		public PlayerCallbackEventArgs(TEventCallback typeParameter) 
		{
			type = typeParameter;
		}

		public TEventCallback Event  
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
	}
}
