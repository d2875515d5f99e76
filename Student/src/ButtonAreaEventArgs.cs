/*
 * Event argument that carries which button-area event happened, as a ButtonareaEventType set at
 * construction and replaceable through Event.
 */
using System;

namespace StudentApplication
{
	public class ButtonAreaEventArgs : System.EventArgs
	{
		private ButtonareaEventType		type;

		public ButtonAreaEventArgs(ButtonareaEventType typeParameter)
		{
			type = typeParameter;
		}

		public ButtonareaEventType Event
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
