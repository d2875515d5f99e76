/*
 * Declares the delegate type for events reporting a participant being added or removed.
 */
namespace RoundTableLogic
{
    public delegate void ParticipantChanged(object sender, ParticipantChangedEventArgs e);
}
