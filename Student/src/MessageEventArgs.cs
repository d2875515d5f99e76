/*
 * Carries the event data for the text message window: an event type and an optional reply text.
 * The one-argument constructor leaves ReplyToMessage null, so handlers must treat null as "no
 * reply"; both values stay writable after construction.
 */
using System;

namespace StudentApplication
{
	/// <summary>
	/// Arguments for the TextMessage Window events
	/// </summary>
	public class MessageEventArgs: System.EventArgs
	{
		private MessageWindowEventType type;
        private string replytomsg;

		public MessageEventArgs(MessageWindowEventType typeParameter)
		{
			this.type = typeParameter;
            this.replytomsg = null;
		}
        public MessageEventArgs(MessageWindowEventType typeParameter, string replyToMessage)
        {
            this.type = typeParameter;
            this.replytomsg = replyToMessage;
        }
        //////////// fields
		public MessageWindowEventType Event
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
        public string ReplyToMessage
        {
            get
            {
                return this.replytomsg;
            }
            set
            {
                this.replytomsg = value;
            }
        }
	}

	
}
