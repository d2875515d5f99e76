/*
 * Turns a chat text into a MemoryStream and reads such streams back into message categories. A
 * message is written as two consecutive objects: its Type, then the ChatMessage itself. Readers
 * must call GetMainType first, which consumes the Type, and then GetMsgType on the same stream,
 * which consumes the object and caches it for GetChatMessageString. Every read goes through a
 * binder that only resolves types from the message assembly plus the core holder used for
 * serialized Type references.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Logger;
using GUIMessages;

namespace StudentApplication
{
    /// <summary>
    /// Summary description for MessageParser.
    /// MessageParser manages the deserialization of "MainMsg" structures
    /// </summary>
    public class MessageParser : IDisposable
    {
        #region Data Members

        /// <summary>
        /// Matched against Type.Name, the simple name without namespace, so only the class name has
        /// to agree.
        /// </summary>
        private const string CHAT_MESSAGE_ID = "ChatMessage";
        private const string TUTOR_MESSAGE_ID = "UserMessage";
        private const string ISALIVE_MESSAGE_ID = "IS_ALIVE";

        private MemoryStream msg;
        private BinaryFormatter formatter;

        private Type objectType; // to retreive the object from the serialized info

        /// <summary>
        /// Set by Message or GetMsgType; GetChatMessageString reads whichever of these ran last.
        /// </summary>
        private ChatMessage chatMessage; // to access in another method without deserializing twice

        #endregion

        #region Constructor and Destructor

        public MessageParser()
        {
            objectType = null;

            chatMessage = null;
        }

        ~MessageParser()
        {

        }

        /// <summary>
        /// Closes only the stream most recently created by Message; streams passed in by callers
        /// stay open.
        /// </summary>
        public void Dispose()
        {
            if (msg != null)
            {
                msg.Close();
            }
        }

        #endregion  // Constructor and Destructor

        #region Deserialization Methods

        /// <summary>
        /// A null parameter gives null and no stream is created. For a ChatMessage type with
        /// parameter "hi", the stream holds the ChatMessage Type followed by a ChatMessage of type
        /// ChatMessageReceived with text "hi".
        /// </summary>
        public MemoryStream Message(MainMsgType type, object objParameter, int uniqueId)
        {

            if (objParameter == null)
            {
                return null;
            }

            // A new stream each call replaces the previous one in msg.
            msg = new MemoryStream();
            formatter = new BinaryFormatter();

            switch (type)
            {
                case MainMsgType.TutorMessage:
                    break;

                case MainMsgType.ChatMessage:

                    chatMessage = new ChatMessage();
                    chatMessage.Type = ChatMessage.ChatMessageType.ChatMessageReceived;
                    chatMessage.Message = objParameter.ToString();

                    //serialize the object type then the object

                    formatter.Serialize(msg, chatMessage.GetType());
                    formatter.Serialize(msg, chatMessage);
                    // Rewinding lets a reader start at the Type header without seeking first.
                    msg.Position = 0;

                    break;
            }

            return msg;
        }


        /// <summary>
        /// Gets the main type.
        /// </summary>
        /// <param name="mms">The MMS.</param>
        public MainMsgType GetMainType(ref MemoryStream mms)
        {
            // Get the message type by deserializing the object type

            objectType = (Type)Deserialize(ref mms);

            // Example: a header for the ChatMessage class has Name "ChatMessage" and maps to
            // MainMsgType.ChatMessage; any other name maps to Unknown.
            if (objectType.Name.Equals(CHAT_MESSAGE_ID))
            {
                return MainMsgType.ChatMessage;
            }
            else if (objectType.Name.Equals(TUTOR_MESSAGE_ID))
            {
                return MainMsgType.TutorMessage;
            }

            return MainMsgType.Unknown;

        }

        /// <summary>
        /// Expects the stream positioned just after the Type header that GetMainType already read.
        /// </summary>
        public MsgType GetMsgType(MainMsgType mainType, ref MemoryStream mms)
        {
            if (mainType == MainMsgType.ChatMessage)
            {
                chatMessage = new ChatMessage();
                chatMessage = (ChatMessage)Deserialize(ref mms);

                // A chat type not listed here falls through to MsgType.Unknown.
                switch (chatMessage.Type)
                {
                    case ChatMessage.ChatMessageType.ChatEnable:
                        return MsgType.ChatEnable;

                    case ChatMessage.ChatMessageType.ChatDisable:
                        return MsgType.ChatDisable;

                    case ChatMessage.ChatMessageType.ChatMessageReceived:
                        return MsgType.ChatMessage;

                }
            }
            else if (mainType == MainMsgType.TutorMessage)
            {
                return MsgType.UserMessage;
            }

            return MsgType.Unknown;
        }

        /// <summary>
        /// Returns the text cached by the last GetMsgType or Message call.
        /// </summary>
        public string GetChatMessageString()
        {
            return chatMessage.Message;
        }

        /// <summary>
        /// Deserialize a MemoryStream
        /// </summary>
        /// <param name="mms">The mms.</param>
        public object Deserialize(ref MemoryStream mms)
        {
            BinaryFormatter deserializer;

            deserializer = new BinaryFormatter();
            // Each call gets a fresh formatter with the binder, so every object read is limited to
            // the binder's types.
            deserializer.Binder = new MessageBinder();

            return deserializer.Deserialize(mms);
        }

        /// <summary>
        /// Limits deserialization to the message types and serialized type references
        /// </summary>
        private sealed class MessageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly core = typeof(object).Assembly;
                Assembly messages = typeof(ChatMessage).Assembly;
                // Only the simple assembly name is compared, so version, culture and key token in
                // assemblyName do not affect the match.
                string name = new AssemblyName(assemblyName).Name;
                Type found = null;

                // A serialized Type object arrives as System.UnitySerializationHolder from the
                // core library, so this entry is what lets GetMainType read the header.
                if (typeName == "System.UnitySerializationHolder" && name == core.GetName().Name)
                {
                    found = core.GetType(typeName);
                }
                else if (name == messages.GetName().Name)
                {
                    found = messages.GetType(typeName);
                }

                // Unknown assemblies or unresolvable names throw instead of returning null, ending
                // the Deserialize call.
                if (found == null)
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }

                return found;
            }
        }

        #endregion  //Deserialization Methods

    }   //END MessageParser Class
}
