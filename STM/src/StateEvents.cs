using STM.Enums;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// The event states of a classroom or session: states kept under "Event/eventOnJoin" are given
	/// to each user who joins it, those under "Event/eventOnLeave" are set on it when a user leaves.
	/// "%USER%", "%SESSION%" and "%CLASSROOM%" in their names and values stand for the user, the
	/// session and the classroom. Only the state manager applies them; the users get the result.
	/// </summary>
	internal class StateEvents
	{
		public static void OnUserChanged(IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser, StateOperation a_Operation)
		{
			if (!Utils.Communication.IAmServer || a_pClassRoom == null || a_pUser == null)
			{
				return;
			}

			string strEvent;
			if (a_Operation == StateOperation.ADD)
			{
				strEvent = Names.Events._OnJoin;
			}
			else if (a_Operation == StateOperation.DELETE)
			{
				strEvent = Names.Events._OnLeave;
			}
			else
			{
				return;
			}

			IStateListOwner pOwner = a_pSession != null ? (IStateListOwner)a_pSession : a_pClassRoom;
			StateList pEvent = pOwner.StateListInterface.GetStateInterface(Names.Concat(Names.Events._Path, strEvent)) as StateList;
			if (pEvent == null || pEvent.Count == 0)
			{
				return;
			}

			StateList pStates = new StateList(Names._Root);
			for (int i = 0; i < pEvent.Count; i++)
			{
				pStates.List.Add(Resolve(pEvent.GetStateListInterface(i), a_pClassRoom, a_pSession, a_pUser));
			}
			StateModify.SetOwned(pStates, false);
			StateModify.SetOperation(pStates, StateOperation.ADD, true);

			if (a_Operation == StateOperation.ADD)
			{
				Utils.Database.ModifyUserState(a_pClassRoom, a_pUser, pStates, true);
			}
			else if (a_pSession != null)
			{
				Utils.Database.ModifySessionState(a_pClassRoom, a_pSession, pStates, true);
			}
			else
			{
				Utils.Database.ModifyClassRoomState(a_pClassRoom, pStates, true);
			}
		}

		private static StateList Resolve(IStateList a_pState, IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser)
		{
			StateList pState = new StateList(a_pState);
			pState.Type = Replace(pState.Type, a_pClassRoom, a_pSession, a_pUser);
			pState.Value = Replace(pState.Value, a_pClassRoom, a_pSession, a_pUser);
			for (int i = 0; i < a_pState.Count; i++)
			{
				pState.List.Add(Resolve(a_pState.GetStateListInterface(i), a_pClassRoom, a_pSession, a_pUser));
			}
			return pState;
		}

		private static object Replace(object a_pValue, IClassRoom a_pClassRoom, ISession a_pSession, IUser a_pUser)
		{
			string strValue = a_pValue as string;
			if (strValue == null)
			{
				return a_pValue;
			}
			strValue = strValue.Replace(Names.Events._User, a_pUser.ToString());
			strValue = strValue.Replace(Names.Events._Classroom, a_pClassRoom.Name);
			if (a_pSession != null)
			{
				strValue = strValue.Replace(Names.Events._Session, a_pSession.SessionId);
			}
			return strValue;
		}
	}
}
