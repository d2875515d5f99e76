/*
 * Pairs a TProperty with a TEventCall in one object; both are set by the constructor and each can
 * be read or replaced through its own property.
 */
using NCommon;
using MixerControl;

namespace StudentApplication
{
	/// <summary>
	/// Summary description for MediaEventCallData.
	/// </summary>
	public class MediaEventCallData
	{
		private TProperty     property;
		private TEventCall    eventCall;

		public MediaEventCallData(TProperty p, TEventCall e)
		{
			property = p;
			eventCall = e;
		}

		public TProperty Property
		{
			get
			{
				return property;
			}
			set
			{
				property = value;
			}
		}

		public TEventCall EventCall
		{
			get 
			{
				return eventCall;
			}
			set
			{
				eventCall = value;
			}
		}
	}
}
