/*
 * Declares the delegate type for events reporting a participant's role change.
 */
namespace RoundTableLogic
{
    public delegate void ParticipantRoleChanged(object sender, ParticipantRoleChangedEventArgs e);
}
