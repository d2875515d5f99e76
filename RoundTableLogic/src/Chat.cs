/*
 * Declares delegate types for chat message sending, receipt, enable changes and clearing, a
 * ChatItem that pairs a participant with a message, and a serializable ChatPacket whose
 * ChatPacketType tag travels with a message string and an enable flag.
 */
using System;
using STM.Objects;

namespace RoundTableLogic
{
    public delegate void ChatMessageSend(object sender, ChatMessageEventArgs e);
    public delegate void ChatMessageReceived(object sender, ChatMessageEventArgs e);
    public delegate void ChatEnabledChanged(object sender, ChatEnabledChangedEventArgs e);
    public delegate void ChatCleared(object sender, ChatClearedEventArgs e);

    public struct ChatItem
    {
        public Participant Participant;
        public string Message;
    }

    #region The Chat Packet
    [Serializable()]
    public enum ChatPacketType { Message, Enable, Clear };

    [Serializable()]
    public struct ChatPacket
    {
        public ChatPacketType Type;
        public string Message;
        public bool Enable;
    }
    #endregion
}
