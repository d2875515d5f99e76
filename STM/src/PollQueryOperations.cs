/*
 * Implements IPollQueryOperations with an empty class whose constructor does nothing.
 */
using STM.Objects;
using STM.Enums;
using Logger;
using STM.OperationInterfaces;

namespace STM
{
	internal class PollQueryOperations : IPollQueryOperations
    {
        public PollQueryOperations()
        {
        }
    }
}
