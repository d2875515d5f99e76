namespace STM
{
	using System;

	using STM.Objects;
	using STM.Enums;

	/// <summary>
	/// Core service logic command model which is executed by SYNEVEL.
	/// </summary>
	internal class ServiceLogic : IDisposable
	{
		private object m_oLogger;


		public ServiceLogic(object a_oLogger)
		{
			m_oLogger = a_oLogger;
		}

		
		/// <summary>
		/// Process message from SYNEVEL.
		/// </summary>
		/// <param name="a_pClassRoom"></param>
		/// <param name="a_pUser"></param>
		/// <param name="a_pStateList"></param>
		/// <returns></returns>
		public bool ProcessCommand(IClassRoom a_pClassRoom, IUser a_pUser, IStateList a_pStateList)
		{
			if (a_pClassRoom != null && a_pStateList != null)
			{
				IStateList pState;
				int iCount = a_pStateList.Count;
				for (int i=0; i<iCount; i++)
				{
					pState = a_pStateList.GetStateListInterface(i);
					// Type is an object, so it must equal the reserved name and not
					// merely look alike.
					if ((pState.Type.Equals(Names.Reserved._ServiceActive)) && 
						pState.Operation == StateOperation.SetCreate
						)
					{
						// A ServiceActive SetCreate entry adds the sending user to the classroom's
						// users.
						Utils.Database.ModifyClassRoomUser(a_pClassRoom, a_pUser, StateOperation.SetCreate);
					}
				}

				GC.KeepAlive(this);
				return false;
			}
			
			return false;
		}


	
		/// <summary>
		/// Clean up.
		/// </summary>
		private void Cleanup()
		{
		}


		/// <summary>
		/// Implements IDisposable.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Cleanup();
			}
		}
		
	
		/// <summary>
		/// Implements IDisposable.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
