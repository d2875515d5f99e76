using System;
using System.Collections;
using System.Text;
using STM.Enums;
using STM.Objects;

namespace STM
{
	/// <summary>
	/// Operations on trees of states. A change travels as a tree whose nodes carry an operation:
	/// Modify merges it into an item's tree and marks the nodes it changed, GetModified takes the
	/// changed part out again (to be sent to the users or raised), and ProcessOperations raises the
	/// property hooks of the changed nodes, then drops the deleted nodes and clears the marks.
	/// A node without an operation (NONE) only leads the way to its children.
	/// </summary>
	internal class StateModify
	{
		/// <summary>
		/// A path without separators at its ends ("Screen/Transfer/Port"); null becomes "". The path
		/// is changed in place and also returned.
		/// </summary>
		public static string CheckPath(ref string a_strPath)
		{
			if (a_strPath == null)
			{
				a_strPath = "";
			}
			a_strPath = a_strPath.Trim(Names._Separator.ToCharArray());
			return a_strPath;
		}

		/// <summary>
		/// The name that starts at a_iPos, up to the next separator; a_iOffset is set to where the
		/// next name starts. Past the end the result is null and a_iOffset is -1.
		/// </summary>
		public static string ParsePath(string a_strPath, int a_iPos, ref int a_iOffset)
		{
			if (a_strPath == null || a_iPos < 0 || a_iPos >= a_strPath.Length)
			{
				a_iOffset = -1;
				return null;
			}

			int iEnd = a_strPath.IndexOf(Names._Separator, a_iPos, StringComparison.Ordinal);
			if (iEnd == -1)
			{
				a_iOffset = a_strPath.Length;
				return a_strPath.Substring(a_iPos);
			}

			a_iOffset = iEnd + 1;
			return a_strPath.Substring(a_iPos, iEnd - a_iPos);
		}

		public static string TypeToString(object a_pType)
		{
			if (a_pType == null)
			{
				return "null";
			}
			return a_pType.ToString();
		}

		/// <summary>
		/// A root holding the chain of the path's names, the value on the last one.
		/// </summary>
		public static StateList BuildFromString(string a_strPath, object a_pValue)
		{
			StateList pRoot = new StateList(Names._Root);
			StateList pState = pRoot;
			int iPos = 0;
			int iOffset = 0;

			CheckPath(ref a_strPath);
			while (true)
			{
				string strName = ParsePath(a_strPath, iPos, ref iOffset);
				if (strName == null && iOffset == -1)
				{
					break;
				}
				iPos = iOffset;

				StateList pChild = new StateList(strName);
				pState.List.Add(pChild);
				pState = pChild;

				if (iPos >= a_strPath.Length)
				{
					break;
				}
			}

			pState.Value = a_pValue;
			return pRoot;
		}

		public static StateList BuildFromString(string a_strPath)
		{
			return BuildFromString(a_strPath, null);
		}

		#region Flags

		public static void SetInherit(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.Inherit = a_bValue; });
		}

		public static void SetSessionsInherit(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.SessionsInherit = a_bValue; });
		}

		public static void SetVisibleToAll(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.VisibleToAll = a_bValue; });
		}

		public static void SetMachineLevel(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.MachineLevel = a_bValue; });
		}

		public static void SetWeakState(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.WeakState = a_bValue; });
		}

		public static void SetOwned(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.Owned = a_bValue; });
		}

		public static void SetLockOperation(StateList a_pStateList, bool a_bValue)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.LockOperation = a_bValue; });
		}

		public static void SetCreator(StateList a_pStateList, IUser a_pCreator)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.Creator = a_pCreator; });
		}

		public static void SetOwner(StateList a_pStateList, IItem a_pOwner)
		{
			ForAll(a_pStateList, delegate (StateList s) { s.Owner = a_pOwner; });
		}

		/// <summary>
		/// Gives the nodes the operation. With a_bLeavesOnly only the nodes without children get it
		/// and the others keep theirs, so that a path's parents are not set or removed themselves
		/// (a property bag's CreateParent turns this off).
		/// </summary>
		public static void SetOperation(StateList a_pStateList, StateOperation a_Operation, bool a_bLeavesOnly)
		{
			ForAll(a_pStateList, delegate (StateList s)
			{
				if (!a_bLeavesOnly || s.Count == 0)
				{
					s.Operation = a_Operation;
				}
			});
		}

		/// <summary>
		/// As SetOperation, and the nodes count as changed, so that ProcessOperations raises and
		/// applies them.
		/// </summary>
		public static void ModifyAll(StateList a_pStateList, StateOperation a_Operation, bool a_bLeavesOnly)
		{
			ForAll(a_pStateList, delegate (StateList s)
			{
				if (!a_bLeavesOnly || s.Count == 0)
				{
					s.Operation = a_Operation;
					s.Modified = true;
				}
			});
		}

		#endregion

		#region Merging

		/// <summary>
		/// Merges the changes into the tree: a node with an operation is set (new node or other
		/// value) or, with DELETE, marked for removal with its subtree; a node without one is only
		/// followed. A tree that takes only inherited states (a user's) leaves out what a classroom
		/// or session passes on (owned nodes) without Inherit. Returns true when anything changed.
		/// </summary>
		public static bool Modify(StateList a_pTarget, StateList a_pChanges)
		{
			if (a_pTarget == null || a_pChanges == null)
			{
				return false;
			}

			bool bOnlyInherited = a_pTarget.OnlyInherited;
			if (!a_pChanges.Root)
			{
				return ModifyNode(a_pTarget, a_pChanges, bOnlyInherited);
			}

			bool bChanged = false;
			foreach (StateList pChange in new ArrayList(a_pChanges.List))
			{
				if (ModifyNode(a_pTarget, pChange, bOnlyInherited))
				{
					bChanged = true;
				}
			}
			return bChanged;
		}

		private static bool ModifyNode(StateList a_pParent, StateList a_pChange, bool a_bOnlyInherited)
		{
			if (a_bOnlyInherited && a_pChange.Owned && !a_pChange.Inherit)
			{
				return false;
			}

			StateList pTarget = null;
			a_pParent.GetStateList(a_pChange.Type, ref pTarget);

			bool bChanged = false;
			switch (a_pChange.Operation)
			{
				case StateOperation.NONE:
					if (pTarget == null)
					{
						pTarget = AddNode(a_pParent, a_pChange);
					}
					break;

				case StateOperation.DELETE:
					if (pTarget != null)
					{
						ModifyAll(pTarget, StateOperation.DELETE, false);
						bChanged = true;
					}
					// What lies below a removed node goes with it.
					return bChanged;

				default:
					// A merge sets the node like an add.
					StateOperation operation = a_pChange.Operation == StateOperation.INSERT ? StateOperation.ADD : a_pChange.Operation;
					if (pTarget == null)
					{
						pTarget = AddNode(a_pParent, a_pChange);
						bChanged = true;
					}
					else if (pTarget.Operation == StateOperation.DELETE || !object.Equals(pTarget.Value, a_pChange.Value))
					{
						pTarget.Value = a_pChange.Value;
						CopyFlags(pTarget, a_pChange);
						bChanged = true;
					}
					if (bChanged)
					{
						pTarget.Operation = operation;
						pTarget.Modified = true;
					}
					break;
			}

			foreach (StateList pChild in new ArrayList(a_pChange.List))
			{
				if (ModifyNode(pTarget, pChild, a_bOnlyInherited))
				{
					bChanged = true;
				}
			}
			return bChanged;
		}

		/// <summary>
		/// A copy of the change's node, without children, under the parent; it belongs to the tree
		/// as the parent does.
		/// </summary>
		private static StateList AddNode(StateList a_pParent, StateList a_pChange)
		{
			StateList pNode = new StateList((IStateList)a_pChange);
			pNode.Operation = StateOperation.NONE;
			pNode.Modified = false;
			pNode.Owned = a_pParent.Owned;
			pNode.OnlyInherited = a_pParent.OnlyInherited;
			a_pParent.List.Add(pNode);
			return pNode;
		}

		private static void CopyFlags(StateList a_pTarget, StateList a_pFrom)
		{
			a_pTarget.Inherit = a_pFrom.Inherit;
			a_pTarget.SessionsInherit = a_pFrom.SessionsInherit;
			a_pTarget.VisibleToAll = a_pFrom.VisibleToAll;
			a_pTarget.MachineLevel = a_pFrom.MachineLevel;
			a_pTarget.WeakState = a_pFrom.WeakState;
			if (a_pFrom.Creator != null)
			{
				a_pTarget.Creator = a_pFrom.Creator;
			}
		}

		#endregion

		#region Copies

		/// <summary>
		/// The node alone: type, value and flags, no children.
		/// </summary>
		public static StateList GetCopy(IStateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			return new StateList(a_pStateList);
		}

		/// <summary>
		/// The whole tree, operations and marks included.
		/// </summary>
		public static StateList GetCopyAll(IStateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			return StateList.GetFromInterface(a_pStateList);
		}

		/// <summary>
		/// The whole tree; without a_bWithOperations the copy holds the states only, with no
		/// operations or marks.
		/// </summary>
		public static StateList GetCopyAll(IStateList a_pStateList, bool a_bWithOperations)
		{
			StateList pCopy = GetCopyAll(a_pStateList);
			if (!a_bWithOperations)
			{
				ForAll(pCopy, delegate (StateList s)
				{
					s.Operation = StateOperation.NONE;
					s.Modified = false;
				});
			}
			return pCopy;
		}

		/// <summary>
		/// The changed part of the tree (what Modify marked), with the nodes that lead to it; null
		/// when nothing changed.
		/// </summary>
		public static StateList GetModified(StateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			StateList pModified = CopyWhere(a_pStateList, delegate (StateList s) { return s.Modified; });
			if (pModified.Count == 0)
			{
				return null;
			}
			return pModified;
		}

		/// <summary>
		/// What users without the right to see other users' states may see: the nodes visible to
		/// all, with the nodes that lead to them.
		/// </summary>
		public static StateList GetOnlyVisible(IStateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			StateList pStateList = a_pStateList as StateList;
			if (pStateList == null)
			{
				pStateList = GetCopyAll(a_pStateList);
			}
			return CopyWhere(pStateList, delegate (StateList s) { return s.VisibleToAll; });
		}

		/// <summary>
		/// The part of a classroom's states that its (service) sessions inherit.
		/// </summary>
		public static StateList GetSessionInherited(StateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			return CopyWhere(a_pStateList, delegate (StateList s) { return s.SessionsInherit; });
		}

		/// <summary>
		/// A copy without the event states, which stay on the state manager.
		/// </summary>
		public static StateList GetWithEventsRemoved(StateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return null;
			}
			StateList pCopy = GetCopyAll(a_pStateList);
			pCopy.RemoveEvents();
			return pCopy;
		}

		/// <summary>
		/// The root and the nodes a_Take accepts, with their accepted descendants; a node that is
		/// not accepted is kept only on the way to one that is, with no operation and no value.
		/// </summary>
		private static StateList CopyWhere(StateList a_pStateList, Predicate<StateList> a_Take)
		{
			StateList pCopy = new StateList((IStateList)a_pStateList);
			foreach (StateList pChild in a_pStateList.List)
			{
				StateList pChildCopy = CopyBranchWhere(pChild, a_Take);
				if (pChildCopy != null)
				{
					pCopy.List.Add(pChildCopy);
				}
			}
			return pCopy;
		}

		private static StateList CopyBranchWhere(StateList a_pState, Predicate<StateList> a_Take)
		{
			StateList pCopy = new StateList((IStateList)a_pState);
			foreach (StateList pChild in a_pState.List)
			{
				StateList pChildCopy = CopyBranchWhere(pChild, a_Take);
				if (pChildCopy != null)
				{
					pCopy.List.Add(pChildCopy);
				}
			}

			if (!a_Take(a_pState))
			{
				if (pCopy.Count == 0)
				{
					return null;
				}
				pCopy.Operation = StateOperation.NONE;
				pCopy.Modified = false;
				pCopy.Value = null;
			}
			return pCopy;
		}

		#endregion

		/// <summary>
		/// True when every node of a_pFindState (below its root) is in the tree, with the same value
		/// where it has one.
		/// </summary>
		public static bool HasState(IStateList a_pStateList, IStateList a_pFindState)
		{
			if (a_pStateList == null || a_pFindState == null)
			{
				return false;
			}
			if (!a_pFindState.Root)
			{
				return HasNode(a_pStateList, a_pFindState);
			}
			for (int i = 0; i < a_pFindState.Count; i++)
			{
				if (!HasNode(a_pStateList, a_pFindState.GetStateListInterface(i)))
				{
					return false;
				}
			}
			return true;
		}

		private static bool HasNode(IStateList a_pParent, IStateList a_pFind)
		{
			IStateList pNode = a_pParent.GetStateListInterface(a_pFind.Type);
			if (pNode == null)
			{
				return false;
			}
			if (a_pFind.Value != null && !a_pFind.Value.Equals(pNode.Value))
			{
				return false;
			}
			for (int i = 0; i < a_pFind.Count; i++)
			{
				if (!HasNode(pNode, a_pFind.GetStateListInterface(i)))
				{
					return false;
				}
			}
			return true;
		}

		#region Processing

		/// <summary>
		/// Ends a change of the item's states: the hooks on the paths of the nodes with an operation
		/// are queued for the custom event thread (with a copy of the node), deleted nodes are
		/// removed, and the other nodes lose their operation and mark.
		/// </summary>
		public static void ProcessOperations(IClassRoom a_pClassRoom, IItem a_pItem, StateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return;
			}

			Type itemType = ItemType(a_pItem);
			bool bQueued = ProcessNodes(a_pClassRoom, a_pItem, itemType, a_pStateList, "");
			a_pStateList.Operation = StateOperation.NONE;
			a_pStateList.Modified = false;

			if (bQueued)
			{
				Utils.Events.RaiseCustomEvents();
			}
		}

		private static bool ProcessNodes(IClassRoom a_pClassRoom, IItem a_pItem, Type a_ItemType, StateList a_pParent, string a_strPath)
		{
			bool bQueued = false;
			int i = 0;
			while (i < a_pParent.List.Count)
			{
				StateList pState = a_pParent.List[i] as StateList;
				string strPath = a_strPath.Length == 0 ? TypeToString(pState.Type) : a_strPath + Names._Separator + TypeToString(pState.Type);

				if (pState.Operation != StateOperation.NONE && QueueHooks(a_pClassRoom, a_pItem, a_ItemType, strPath, pState))
				{
					bQueued = true;
				}
				if (ProcessNodes(a_pClassRoom, a_pItem, a_ItemType, pState, strPath))
				{
					bQueued = true;
				}

				if (pState.Operation == StateOperation.DELETE)
				{
					a_pParent.List.RemoveAt(i);
					continue;
				}
				pState.Operation = StateOperation.NONE;
				pState.Modified = false;
				i++;
			}
			return bQueued;
		}

		private static bool QueueHooks(IClassRoom a_pClassRoom, IItem a_pItem, Type a_ItemType, string a_strPath, StateList a_pState)
		{
			CustomEvent[] hooks = Utils.Events.GetPropertyEvents(a_strPath, a_ItemType);
			foreach (CustomEvent hook in hooks)
			{
				Utils.Events.CustomEventQueue.Add(new CustomDelegate(hook.Event as Delegate,
					new object[] { a_pClassRoom, a_pItem, a_strPath, GetCopyAll(a_pState), a_pState.Operation }));
			}
			return hooks.Length > 0;
		}

		/// <summary>
		/// The hooks a relay set on behalf of its users: for each node with an operation (or, with
		/// a_Operation, every node, as when a user joins or leaves), the hook of each relay user the
		/// item concerns (a_pUser only, when given).
		/// </summary>
		public static void ProcessRelayOperations(IClassRoom a_pClassRoom, IItem a_pItem, IUser a_pUser, StateList a_pStateList, StateOperation a_Operation)
		{
			if (a_pStateList == null)
			{
				return;
			}
			if (ProcessRelayNodes(a_pClassRoom, a_pItem, a_pUser, a_pStateList, "", a_Operation))
			{
				Utils.Events.RaiseCustomEvents();
			}
		}

		private static bool ProcessRelayNodes(IClassRoom a_pClassRoom, IItem a_pItem, IUser a_pUser, StateList a_pParent, string a_strPath, StateOperation a_Operation)
		{
			bool bQueued = false;
			foreach (StateList pState in a_pParent.List)
			{
				string strPath = a_strPath.Length == 0 ? TypeToString(pState.Type) : a_strPath + Names._Separator + TypeToString(pState.Type);
				StateOperation operation = a_Operation != StateOperation.NONE ? a_Operation : pState.Operation;

				RelayCustomEvent[] hooks = operation != StateOperation.NONE ? Utils.Events.GetRelayPropertyEvents(strPath) : null;
				if (hooks != null)
				{
					foreach (RelayCustomEvent hook in hooks)
					{
						for (int j = 0; j < hook.Events.Count; j++)
						{
							IUser pRelayUser = hook.Users[j] as IUser;
							if (!RelayUserConcerned(a_pItem, a_pUser, pRelayUser))
							{
								continue;
							}
							Utils.Events.CustomEventQueue.Add(new CustomDelegate(hook.Events[j] as Delegate,
								new object[] { pRelayUser, a_pClassRoom, a_pItem, strPath, GetCopyAll(pState), operation }));
							bQueued = true;
						}
					}
				}

				if (ProcessRelayNodes(a_pClassRoom, a_pItem, a_pUser, pState, strPath, a_Operation))
				{
					bQueued = true;
				}
			}
			return bQueued;
		}

		private static bool RelayUserConcerned(IItem a_pItem, IUser a_pUser, IUser a_pRelayUser)
		{
			if (a_pRelayUser == null)
			{
				return false;
			}
			if (a_pUser != null)
			{
				return a_pUser.Equals(a_pRelayUser);
			}
			if (a_pItem is IUser)
			{
				return a_pItem.Equals(a_pRelayUser);
			}
			IUserListOwner pOwner = a_pItem as IUserListOwner;
			return pOwner != null && pOwner.UserListInterface.Contains(a_pRelayUser);
		}

		/// <summary>
		/// The type the hooks are set for: users (relays too), sessions or classrooms.
		/// </summary>
		private static Type ItemType(IItem a_pItem)
		{
			if (a_pItem is User)
			{
				return typeof(User);
			}
			if (a_pItem is Session)
			{
				return typeof(Session);
			}
			return typeof(ClassRoom);
		}

		#endregion

		/// <summary>
		/// One line per node: its path, value and operation, for the log.
		/// </summary>
		public static string GetStringRepresentation(StateList a_pStateList)
		{
			if (a_pStateList == null)
			{
				return "(no states)";
			}
			StringBuilder text = new StringBuilder();
			AppendNodes(text, a_pStateList, "", Environment.NewLine);
			return text.ToString();
		}

		internal static void AppendNodes(StringBuilder a_Text, IStateList a_pParent, string a_strPath, string a_strSeparator)
		{
			for (int i = 0; i < a_pParent.Count; i++)
			{
				IStateList pState = a_pParent.GetStateListInterface(i);
				string strPath = a_strPath.Length == 0 ? TypeToString(pState.Type) : a_strPath + Names._Separator + TypeToString(pState.Type);
				a_Text.Append(strPath);
				if (pState.Value != null)
				{
					a_Text.Append(" = ").Append(pState.Value);
				}
				if (pState.Operation != StateOperation.NONE)
				{
					a_Text.Append(" (").Append(pState.Operation).Append(")");
				}
				a_Text.Append(a_strSeparator);
				AppendNodes(a_Text, pState, strPath, a_strSeparator);
			}
		}

		private static void ForAll(StateList a_pStateList, Action<StateList> a_Action)
		{
			if (a_pStateList == null)
			{
				return;
			}
			a_Action(a_pStateList);
			foreach (StateList pChild in a_pStateList.List)
			{
				ForAll(pChild, a_Action);
			}
		}
	}
}
