/*
 * Holds a conference's chat history and raises OnChatMessageReceived each time AddItem appends an
 * item, passing the item's participant and message.
 */
namespace RoundTableLogic
{
	public class ChatItemList : System.Collections.Generic.List<ChatItem>
	{
		public event RoundTableLogic.ChatMessageReceived OnChatMessageReceived;


		public ChatItemList()
		{
		}

		public void AddItem(ChatItem o)
		{
			base.Add(o);
			if (this.OnChatMessageReceived != null)
				this.OnChatMessageReceived(this, new ChatMessageEventArgs(o.Participant, o.Message));
		}
	}

}
