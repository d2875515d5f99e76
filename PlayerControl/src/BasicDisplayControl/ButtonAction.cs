/*
 * Defines the delegate and argument type for the event that CtrlDisplayBasic raises: each argument
 * names the control that caused it, the kind of event and one long value.
 */
using System;

namespace PlayerControl.BasicDisplayControl
{


	public delegate void DisplayBasicEventHandler(object sender, MyEventArgs e);

	/// <summary>
	/// Struktur für die MyEventArgs
	/// </summary>
	public class MyEventArgs :  EventArgs
	{
		EventTypeDisplayBasic _myEventType;
		DBControlType _lControl;
		/// <summary>
		/// CtrlDisplayBasic passes -1 here for events that carry no value.
		/// </summary>
		long _lParameter;

		public MyEventArgs(DBControlType localControl, EventTypeDisplayBasic type, long parameter) 
		{
			_myEventType = type;
			_lControl = localControl;
			_lParameter = parameter;
		}
		public EventTypeDisplayBasic Event
		{
			get { return _myEventType;}
			set { _myEventType = value;}
		}
		
		public DBControlType Control
		{
			get { return _lControl;}
			set { _lControl = value;}
		}
		
		public long Parameter
		{
			get { return _lParameter;}
			set { _lParameter = value;}
		}


	}
}
