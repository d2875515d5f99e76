/*
 * Declares the delegate type for events reporting a participant's audio mode change.
 */
namespace RoundTableLogic
{
    public delegate void ParticipantAudioModeChanged(object sender, ParticipantAudioModeChangedEventArgs e);
}
