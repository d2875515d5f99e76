/*
 * Wraps a ConferenceOwner built from the state manager and forwards conference list access and
 * floor requests to it. The two-argument constructor also passes the creator flag, while the
 * one-argument constructor leaves that to ConferenceOwner's own overload.
 */
using STM;

namespace RoundTableLogic
{
    public class RoundTable
    {
        ConferenceOwner m_Conferences;

        public RoundTable(IStateManager a_STM)
        {
            m_Conferences = new ConferenceOwner(a_STM);
        }

        public RoundTable(IStateManager a_STM, bool a_Creator)
        {
            m_Conferences = new ConferenceOwner(a_STM, a_Creator);
        }

        public ConferenceList Conferences { get { return m_Conferences.Conferences; } }

        public void AskForFloor()
        {
            m_Conferences.AskForFloor();
        }

        public void CancelAskForFloor()
        {
            m_Conferences.CancelAskForFloor();
        }
    }
}
