/*
 * Declares the ConferenceChanged delegate and the IConferenceOwner contract, whose implementer is
 * called with a conference to send chat messages or the chat enabled state and to handle
 * participant, audio mode and role changes.
 */
using System.Runtime.Serialization.Formatters.Binary;
using STM;
using STM.Objects;

namespace RoundTableLogic
{
    public delegate void ConferenceChanged(object sender, ConferenceChangedEventArgs e);

    #region The Interface for Conference Owner
    public interface IConferenceOwner
    {
        void SendChatMessage(Conference c, string m);
        void SendChatEnabled(Conference c, bool b);
        void ParticipantChanged(Conference c, Participant p, bool b);
        void AudioModeChanged(Conference c, Participant p);
        void RoleChanged(Conference c, Participant p);
    }
    #endregion
}
