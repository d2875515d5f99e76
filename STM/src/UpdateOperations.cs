/*
 * Exposes update events by returning the shared Utils.Events object as IUpdateEvents; besides the
 * constructor, this is the class's only member.
 */
using System;

using STM;
using STM.Enums;
using STM.Objects;
using STM.OperationInterfaces;
using STM.Events;

namespace STM
{
	internal class UpdateOperations : IUpdateOperations
	{
		public UpdateOperations()
		{
		}

		#region IUpdateOperations Members

		public virtual IUpdateEvents Events
		{
			get
			{
				AllEvents ret = Utils.Events;
				GC.KeepAlive(this);
				return ret;
			}
		}
		#endregion
	}
}
