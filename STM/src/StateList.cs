/*
 * Keeps a tree of state nodes, each with a key, an optional value, flags and a lazily created
 * child list, and reads or writes nodes by separator-delimited paths split by
 * StateModify.CheckPath and ParsePath. Children are found by key because Equals and GetHashCode
 * look only at the key, so a probe node built from a key finds a stored child through IndexOf.
 * StateArrayList is the child collection: it admits only StateList items, hands the owning item
 * down to added children and splices in a root node's children. GetPropertyBag flattens the tree
 * into path/value pairs, and AddPropertyBag feeds such pairs back through StateModify.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using STM.Objects;
using STM.Enums;

namespace STM
{
	[Serializable]
	internal class StateList : STM.Objects.IStateList, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Key of this node; Init asserts it is non-null, and children are matched against it by
		/// Equals.
		/// </summary>
		private object m_pType;
		private object m_pValue;
		/// <summary>
		/// Set by Init when the key equals STM.Names._Root; a root node acts as a container whose
		/// children StateArrayList.Add splices in and whose first child GetStateList searches by.
		/// </summary>
		private bool m_bRoot;
		private bool m_bInherit;
		private bool m_bSessionsInherit;
		private bool m_bOnlyInherited;
		private bool m_bLockOperation;
		private bool m_bVisibleToAll;
		private bool m_bMachineLevel;
		private bool m_bWeakState;
		/// <summary>
		/// GetObjectData writes neither this flag, m_bOwned, m_bModified nor m_pOwner, so after
		/// deserialization they hold their default false or null.
		/// </summary>
		private bool m_bOverrideLockOperation;
		private bool m_bOwned;
		private bool m_bModified;
		private STM.Objects.IUser m_pCreator;		
		private STM.Objects.IItem m_pOwner;
		/// <summary>
		/// Child nodes; stays null until List first creates it, and Init resets it to null.
		/// </summary>
		private StateArrayList m_pStateList;
		/// <summary>
		/// Writes through the Operation setter are ignored while LockOperation is true; only nodes
		/// whose value is not NoOperation get an entry in GetPropertyBag.
		/// </summary>
		private STM.Enums.StateOperation m_Operation;
		

		/// <summary>
		/// Reads the fields back under the same numeric keys GetObjectData writes; key 5 is used by
		/// neither side.
		/// </summary>
		public StateList(SerializationInfo a_Info, StreamingContext a_Context) 
		{
			m_pType                  = a_Info.GetValue( "0", typeof(object) );
			m_pValue                 = a_Info.GetValue( "1", typeof(object) );
			m_bRoot                  = (bool)a_Info.GetValue( "2", typeof(bool)   );
			m_bInherit               = (bool)a_Info.GetValue( "3", typeof(bool)   );
			m_bSessionsInherit       = (bool)a_Info.GetValue( "4", typeof(bool)   );
			m_bOnlyInherited         = (bool)a_Info.GetValue( "6", typeof(bool)   );
			m_bLockOperation         = (bool)a_Info.GetValue( "7", typeof(bool)   );
			m_bVisibleToAll          = (bool)a_Info.GetValue( "8", typeof(bool)   );

			try
			{
				// The creator is stored in its Simple form and read back as STM.User; if it cannot
				// be read the SerializationException is swallowed and m_pCreator stays null.
				m_pCreator = a_Info.GetValue( "9", typeof(STM.User) ) as STM.User;
			}
			catch(SerializationException) {}

			m_pStateList             = a_Info.GetValue( "10", typeof(StateArrayList)  ) as StateArrayList;
			m_Operation              = (STM.Enums.StateOperation)a_Info.GetValue( "11", typeof(STM.Enums.StateOperation)  );
			m_bMachineLevel          = (bool)a_Info.GetValue( "12", typeof(bool)   );	
			m_bWeakState             = (bool)a_Info.GetValue( "13", typeof(bool)   );

			// GC.KeepAlive(this) only keeps this instance reachable up to the call; it changes no
			// state, and the same call recurs throughout the class.
			GC.KeepAlive(this);
		}



		/// <summary>
		/// Builds a chain rather than siblings: for types A, B, C this node gets key A, B becomes
		/// its child and C becomes B's child. A null or empty list throws.
		/// </summary>
		public StateList( ArrayList a_pTypeList )
		{
			int i, iCount;
			StateList pInsertState = null;

			pInsertState=null;

			iCount = a_pTypeList!=null ? a_pTypeList.Count : 0;
			if( a_pTypeList!=null && iCount>=1 )
			{
				// ok nu skall enbart det första vara Root.
				Init( a_pTypeList[0] );
				pInsertState = this;

				for( i=1; i<iCount; i++) 
				{
					// Add returns the new child's index, which GetStateList uses to move
					// pInsertState down so the next type nests under the child just added.
					int iNewIndex = pInsertState.List.Add(new STM.StateList( a_pTypeList[i] ));
					pInsertState.GetStateList( iNewIndex, ref pInsertState );
				}
				GC.KeepAlive(this);
			}
			else
			{
				throw new System.Exception("StateList needs atleast one type!");
			}
		}



		
		/// <summary>
		/// Copies key, value and flags but no children; GetFromInterface adds those. The operation
		/// is assigned to the field directly, so a locked source still passes its operation on.
		/// </summary>
		public StateList( STM.Objects.IStateList a_pCopyFrom )
		{
		    Init( a_pCopyFrom.Type );
			m_pValue = a_pCopyFrom.Value;
			m_bRoot = a_pCopyFrom.Root;
			m_bInherit = a_pCopyFrom.Inherit;
			m_bOnlyInherited = a_pCopyFrom.OnlyInherited;
			m_bSessionsInherit = a_pCopyFrom.SessionsInherit;
			m_bOwned = a_pCopyFrom.Owned;
			m_Operation = a_pCopyFrom.Operation;
			m_bLockOperation = a_pCopyFrom.LockOperation;
			m_bOverrideLockOperation = a_pCopyFrom.OverrideLockOperation;
			m_bVisibleToAll = a_pCopyFrom.VisibleToAll;
			m_pCreator = a_pCopyFrom.Creator;
			m_bModified = a_pCopyFrom.Modified;
			m_bMachineLevel = a_pCopyFrom.MachineLevel;
			m_bWeakState = a_pCopyFrom.WeakState;

			GC.KeepAlive(this);
		}

		

		
		public StateList( object a_pType, object a_pValue )
		{
		    Init( a_pType );
			m_pValue = a_pValue;		
		}

		
		
		
		public StateList( object a_pType )
		{
		    Init( a_pType );
		}
	
		
		

		public void GetType( ref object a_pType )
		{
			a_pType = m_pType;
		}

		
		
		public void SetValue( object a_pValue )
		{
		    m_pValue = a_pValue;		
		}

		
		
		public void GetValue( ref object a_pValue )
		{
		    a_pValue = m_pValue;
		}



		
		
		/// <summary>
		/// Each pair becomes a state through StateModify.BuildFromString, is marked as an insert,
		/// takes the bag's inheritance, visibility, machine-level and weak flags, and is merged
		/// into this tree by StateModify.Modify. A null bag does nothing, and the loop stops at the
		/// first index whose Get fails.
		/// </summary>
		public void AddPropertyBag( STM.Objects.IPropertyBag a_pProperties )
		{
			StateList pState;
			int i, iCount;

			string key = null;
			object value = null;

			if( a_pProperties==null )
				return;

			iCount = a_pProperties.Count;
			for( i=0; i<iCount; i++)
			{
				if( !a_pProperties.Get( i, ref key, ref value ) )
				{
					GC.KeepAlive(this);
					break;
				}

				pState = STM.StateModify.BuildFromString( key, value );

				// Set as insert operation.
				STM.StateModify.SetOperation( pState, STM.Enums.StateOperation.Insert, true );
				STM.StateModify.SetInherit( pState, a_pProperties.Inherit );
				STM.StateModify.SetSessionsInherit( pState, a_pProperties.SessionsInherit );
				STM.StateModify.SetVisibleToAll( pState, a_pProperties.VisibleToAll );
				STM.StateModify.SetMachineLevel( pState, a_pProperties.MachineLevel );
				STM.StateModify.SetWeakState( pState, a_pProperties.WeakState );

				// Modify state
				STM.StateModify.Modify( this, pState );
			}

		}

		
		
		/// <summary>
		/// Returns false without change when there are no children, so the result tells whether
		/// anything was removed.
		/// </summary>
		public bool Clear()
		{
			if( List.Count==0 )
				return false;

			List.Clear();

			GC.KeepAlive(this);
			return true;
		}


		
		
		
		
		/// <summary>
		/// An index at or past Count gives false and a null result; otherwise the child at that
		/// index is returned cast to StateList.
		/// </summary>
		public bool GetStateList( int a_iStateIndex, ref STM.StateList a_pStateList )
		{
			a_pStateList = null;

			if(a_iStateIndex>=Count)
				return false;

			a_pStateList = List[a_iStateIndex] as STM.StateList;

			GC.KeepAlive(this);

			return true;
		}


		
		
		
		/// <summary>
		/// The probe node carries only the key, which is enough because Equals compares keys;
		/// IndexOf returns the first child with an equal key, so later children with the same key
		/// are not found here.
		/// </summary>
		public bool GetStateList( object a_pType, ref STM.StateList a_pStateList )
		{
			STM.StateList pFindState = null;
			pFindState = new STM.StateList( a_pType );

			a_pStateList = null;
			int iFoundIndex = List.IndexOf( pFindState );
			if( iFoundIndex!=-1 )
			{
				GetStateList( iFoundIndex, ref pFindState );
				a_pStateList = pFindState;
				return true;
			}

			return false;
		}


		
		
		/// <summary>
		/// A root search state is resolved through its first child, so a root wrapping X finds this
		/// node's child keyed X; any other search state is matched by its own key.
		/// </summary>
		public bool GetStateList( STM.Objects.IStateList a_pFindState, ref STM.StateList a_pStateList )
		{
			bool bTrue = true;
			a_pStateList = null;
				
			if( a_pFindState == null )
				return false;

			if( a_pFindState.Root==bTrue )
			{
				bool bFound = GetStateList( a_pFindState.GetStateListInterface(0), ref a_pStateList );
				
				GC.KeepAlive(this);
				return bFound;
			}

			if( GetStateList( a_pFindState.Type, ref a_pStateList )==false )
			{	
				GC.KeepAlive(this);
				return false;
			}

			return true;
		}
		
		
		
		
		/// <summary>
		/// Scans direct children only, in order; children with a null value are skipped, so passing
		/// null never matches.
		/// </summary>
		public bool GetStateListByValue( object a_pValue, ref STM.StateList a_pStateList )
		{
			int i;
			STM.StateList pTempState = null;

			a_pStateList = null;
			int iCount = Count;
			for( i=0; i<iCount; i++)
			{
				GetStateList( i, ref pTempState );
				if( pTempState.Value!=null && pTempState.Value.Equals(a_pValue) )
				{
					a_pStateList = pTempState;
					return true;
				}
			}

			GC.KeepAlive(this);
			return false;
		}


		
		
		/// <summary>
		/// Flattens the subtree below this node into path/value pairs, leaving this node itself
		/// out. With an empty prefix, a child keyed A holding child B yields A and then, from the
		/// recursive call with prefix A plus _Separator, the entry A, separator, B. A node
		/// contributes an entry only if its Operation is not NoOperation, but its children are
		/// visited either way. When a_bValueAsState is true the node itself is stored instead of
		/// its value.
		/// </summary>
		public STM.Objects.IPropertyBag GetPropertyBag( string a_strPath, bool a_bValueAsState )
		{
			STM.Objects.IPropertyBag pProperty = new STM.Objects.PropertyBag();


			string strPath = null;
		
			STM.StateList pState = null;

			int i, j;

			STM.Objects.IPropertyBag pStateProperty;
			
			int iCount = Count;

			for( i=0; i<iCount; i++)
			{
				GetStateList( i, ref pState );

				strPath = a_strPath + pState.Type;

				if( pState.Operation!=STM.Enums.StateOperation.NoOperation )
				{
					if( a_bValueAsState )
					{
						pProperty.Add( strPath, pState );
					}
					else
					{
						pProperty.Add( strPath, pState.Value );
					}
				}


				// strPath is reused as the output of Get below, so each copied entry keeps the
				// full path the recursive call already built.
				pStateProperty = pState.GetPropertyBag( strPath + STM.Names._Separator, a_bValueAsState );
				int iPropCount = pStateProperty.Count;
				for( j=0; j<iPropCount; j++)
				{
					object pValue = null;
					pStateProperty.Get( j, ref strPath, ref pValue );
					pProperty.Add( strPath, pValue );
				}
			}

			// Only this node's Inherit flag is carried into the bag; no other flag is set on it
			// here.
			pProperty.Inherit = Inherit;

			GC.KeepAlive(this);
			return pProperty;
		}

		
		

		public virtual STM.Objects.IPropertyBag GetPropertyBag( string a_strPath )
		{
			return GetPropertyBag( a_strPath, false );
		}


		public virtual STM.Objects.IPropertyBag GetPropertyBag( bool a_bValueAsState )
		{
			return GetPropertyBag( "", a_bValueAsState );
		}

		public virtual STM.Objects.IPropertyBag GetPropertyBag()
		{
			return GetPropertyBag( "", false );
		}


		/// <summary>
		/// Equal only to an object whose runtime type is exactly StateList with an equal key;
		/// value, flags and children are ignored, which is what lets key probes find children.
		/// </summary>
		public override bool Equals( object m_pStateList )
		{
			if( m_pStateList == null )
				return false;

			if( m_pStateList.GetType()!=typeof(STM.StateList) )
			{
				GC.KeepAlive(this);
				return false;
			}

			object val = (m_pStateList as STM.StateList).m_pType;

			if( m_pType.Equals( val ) )
			{
				GC.KeepAlive(this);
				return true;
			}

			return false;
		}

		
		
		
		public override int GetHashCode()
		{
			object val = m_pType;

			// A null key hashes to 0; otherwise the key's own hash is used, matching Equals, which
			// compares only keys.
			if( val==null )
				return 0;

			int iHashCode = val.GetHashCode();

			GC.KeepAlive(this);
			return iHashCode;
		}


		
		
		
		
		/// <summary>
		/// The key is shown through StateModify.TypeToString, and the value is appended only when
		/// one is set.
		/// </summary>
		public override string ToString()
		{
			object val = m_pValue;

			if( val==null )
			{
				string strEmptyValueReturn = "State class: " + STM.StateModify.TypeToString( m_pType );
				GC.KeepAlive(this);
				return strEmptyValueReturn;
			}

			string strReturn = "State: " + STM.StateModify.TypeToString( m_pType ) + " = " + val.ToString();
			GC.KeepAlive(this);
			return strReturn;
		}


		/// <summary>
		/// Deep copy: the copy constructor takes the node's own fields, then each child is
		/// converted recursively and appended through List.Add.
		/// </summary>
		public static STM.StateList GetFromInterface( STM.Objects.IStateList a_pStateList )
		{
			STM.StateList pNewStateList = new STM.StateList( a_pStateList );
			
			for( int i=0, iCount = a_pStateList.Count; i<iCount; i++)
			{
				STM.Objects.IStateList pChildStateList = a_pStateList.GetStateListInterface(i);
				pNewStateList.List.Add( GetFromInterface(pChildStateList) );
			}

			return pNewStateList;
		}

		#region IStateList Members

		public virtual object Type
		{
			get
			{
				return m_pType;
			}
			set
			{
				m_pType = value;
			}
		}


		public virtual object Value
		{
			get
			{
				return m_pValue;
			}
			set
			{
				m_pValue = value;
			}
		}


		/// <summary>
		/// Turns the false result of GetStateList into a null return; the two lookups below follow
		/// the same pattern.
		/// </summary>
		public virtual STM.Objects.IStateList GetStateListInterface( int a_iStateListIndex )
		{
			STM.StateList pList = null;
			if( GetStateList( a_iStateListIndex, ref pList )==false )
				pList = null;

			return pList;
		}


		public virtual STM.Objects.IStateList GetStateListInterface( object a_pType )
		{
			STM.StateList pList = null;
			if( GetStateList( a_pType, ref pList )==false )
				pList = null;

			return pList;
		}


		public virtual STM.Objects.IStateList GetStateListInterfaceByValue( object a_pValue )
		{
			STM.StateList pList = null;
			if( GetStateListByValue( a_pValue, ref pList )==false )
				pList = null;

			return pList;		
		}


		public virtual int Count
		{
			get
			{
				int iRet = List.Count;

				// Teoretiskt sätt kan jag inte se varför detta anrop skulle behövas, men för säkerhets skull ..
				GC.KeepAlive(this);
				return iRet;
			}
		}


		public virtual IUser Creator
		{
			get
			{
				return m_pCreator;
			}
			set
			{
				m_pCreator = value;
			}
		}

		#endregion IStateList Members


		#region IOwnedState Members


		public STM.Objects.IItem Owner
		{
			get
			{
				return m_pOwner;
			}
			set
			{
				m_pOwner = value;
			}
		}
		
		
		public virtual bool Root
		{
			get
			{
				return m_bRoot;
			}
			set
			{
				m_bRoot = value;
			}
		}



		public virtual bool Inherit
		{
			get
			{
				return m_bInherit;
			}
			set
			{
				m_bInherit = value;
			}
		}


		public virtual bool OnlyInherited
		{
			get
			{
				return m_bOnlyInherited;
			}
			set
			{
				m_bOnlyInherited = value;
			}
		}


		public virtual bool SessionsInherit
		{
			get
			{
				return m_bSessionsInherit;
			}
			set
			{
				m_bSessionsInherit = value;
			}
		}

		public virtual bool MachineLevel
		{
			get
			{
				return m_bMachineLevel;
			}
			set
			{
				m_bMachineLevel = value;
			}
		}


		public virtual bool WeakState
		{
			get
			{
				return m_bWeakState;
			}
			set
			{
				m_bWeakState = value;
			}
		}

		public virtual bool Owned
		{
			get
			{
				return m_bOwned;
			}
			set
			{
				m_bOwned = value;
			}
		}


		public virtual bool LockOperation
		{
			get
			{
				return m_bLockOperation;
			}
			set
			{
				m_bLockOperation = value;
			}
		}
		

		public virtual bool Modified
		{
			get
			{
				return m_bModified;
			}
			set
			{
				m_bModified = value;
			}
		}


		public virtual bool VisibleToAll
		{
			get
			{
				return m_bVisibleToAll;
			}
			set
			{
				m_bVisibleToAll = value;
			}
		}


		public virtual bool OverrideLockOperation
		{
			get
			{
				return m_bOverrideLockOperation;
			}
			set
			{
				m_bOverrideLockOperation = value;
			}
		}


		#endregion IOwnedState members



		
		
		/// <summary>
		/// Walks down one child per path segment from this node and returns the last node's value,
		/// or false as soon as a segment has no child with that key. An empty path after CheckPath
		/// throws.
		/// </summary>
		public virtual bool GetProperty( string a_strPath, ref object a_pObject )
		{
			STM.StateList pState = this;

			int iPathPos;
			int iPathOffset;
	
			string strStateName;

			iPathPos = 0;
			iPathOffset = 0;
			STM.StateModify.CheckPath( ref a_strPath );
			int iPathLength = a_strPath.Length;

			if( iPathLength==0 )
			{
				throw new System.Exception("Path must contain valid data, currently it is empty");
			}

			while( true )
			{
				// ParsePath returns the next segment and sets iPathOffset to where the following
				// one starts; a null name with offset -1 means no segment is left.
				strStateName = STM.StateModify.ParsePath( a_strPath, iPathPos, ref iPathOffset );
				if( strStateName==null && iPathOffset==-1 )
					break;

				iPathPos = iPathOffset;

				if( pState.GetStateList( strStateName, ref pState )==false )
				{
					GC.KeepAlive(this);
					return false;
				}

				// Reaching the end of the path ends the walk without another ParsePath call.
				if( iPathPos>=iPathLength )
					break;
			}

			a_pObject = pState.Value;

			GC.KeepAlive(this);
			return true;
		}


		
		
		public virtual object GetProperty( string a_strPath )
		{
			object pObject = null;

			if( GetProperty( a_strPath, ref pObject ) )
			{
				return pObject;
			}

			return null;
		}


		
		
		/// <summary>
		/// Like GetProperty, but a missing segment is created as a new child and the walk continues
		/// into it; the value is then set on the last node. New nodes copy Inherit,
		/// SessionsInherit, OnlyInherited and Owned from the node SetProperty was called on, not
		/// from their parent.
		/// </summary>
		public void SetProperty( string a_strPath, object a_pObject )
		{
			STM.StateList pStateList = null;
			STM.StateList pState = this;

			string strStateName;
			int iPathPos = 0;
			int iPathLength;
			int iPathOffset = 0;
	

			a_strPath = STM.StateModify.CheckPath( ref a_strPath );

			iPathLength = a_strPath.Length;


			while( true )
			{
				strStateName = STM.StateModify.ParsePath( a_strPath, iPathPos, ref iPathOffset );
				if( strStateName==null && iPathOffset==-1 )
					break;

				iPathPos = iPathOffset;

				if( pState.GetStateList( strStateName, ref pStateList )==false )
				{
					pStateList = new STM.StateList( strStateName );
					pStateList.Inherit = Inherit;
					pStateList.SessionsInherit = SessionsInherit;
					pStateList.OnlyInherited = OnlyInherited;
					pStateList.Owned = Owned;
					
					// Adding through List also gives the new node the Owner of the node it is
					// added under.
					pState.List.Add( pStateList );
					pState = pStateList;			
				}
				else
				{
					pState = pStateList;
				}
				

				if( iPathPos>=iPathLength )
				{
					break;
				}
			}


			pState.Value = a_pObject;

			GC.KeepAlive(this);
		}
		
		
		
		public virtual STM.Objects.IStateList GetStateInterface( string a_strPath )
		{
			return GetState(a_strPath);
		}


		
		
		/// <summary>
		/// With a_FromRoot, the first segment must equal this node's key and is consumed without
		/// descending; a mismatch returns null. Otherwise each segment descends one level, and null
		/// is returned when a child is missing. For path R, separator, A on a node keyed R, the
		/// from-root call returns child A, while the plain call looks for a child keyed R.
		/// </summary>
		private STM.StateList GetState( string a_strPath, bool a_FromRoot )
		{
			STM.StateList pState = this;

			int iPathPos;
			int iPathOffset;
	
			string strStateName;


			iPathPos = 0;
			iPathOffset = 0;
			STM.StateModify.CheckPath( ref a_strPath );
			int iPathLength = a_strPath.Length;

			if( iPathLength==0 )
			{
				throw new System.Exception("Path must contain valid data, currently it is empty");
			}


			while( true )
			{
				strStateName = STM.StateModify.ParsePath( a_strPath, iPathPos, ref iPathOffset );
				if( strStateName==null && iPathOffset==-1 )
					break;

				iPathPos = iPathOffset;

				if( a_FromRoot==true )
				{
					a_FromRoot = false;
					if( Type.Equals(strStateName) )
						continue;

					GC.KeepAlive(this);
					return null;	// Första statet i pathen var inte detta state ... svårare än så är det inte :-)
				}
				else
				{
					if( pState.GetStateList( strStateName, ref pState )==false )
					{
						GC.KeepAlive(this);
						return null;
					}
				}

				if( iPathPos>=iPathLength )
					break;
			}

			return pState;
		}

		#region IUserState Members

		public StateList GetState( string a_strPath )
		{
			return GetState(a_strPath, false);
		}


		public StateList GetStateFromRoot( string a_strPath )
		{
			return GetState(a_strPath, true);
		}


		/// <summary>
		/// Creates missing path nodes as SetProperty does, and when a_pStateList is given stamps
		/// its Inherit and SessionsInherit on every node along the path, existing ones too. It then
		/// appends a_pStateList under the last node and returns it; otherwise it returns the last
		/// node. The appended state sits beside any child with the same key instead of replacing
		/// it, and a root state is spliced in as its children.
		/// </summary>
		public StateList SetState( string a_strPath, STM.StateList a_pStateList )
		{
			STM.StateList pStateList = null;
			STM.StateList pState = this;

			string strStateName;
			int iPathPos = 0;
			int iPathLength;
			int iPathOffset = 0;
	

			a_strPath = STM.StateModify.CheckPath( ref a_strPath );

			iPathLength = a_strPath.Length;

			if( iPathLength==0 )
			{
				throw new System.Exception("Path must contain valid data, currently it is empty");
			}

			while( true )
			{
				strStateName = STM.StateModify.ParsePath( a_strPath, iPathPos, ref iPathOffset );
				if( strStateName==null && iPathOffset==-1 )
					break;

				iPathPos = iPathOffset;

				if( pState.GetStateList( strStateName, ref pStateList )==false )
				{
					pStateList = new STM.StateList( strStateName );
					pStateList.Inherit = Inherit;
					pStateList.SessionsInherit = SessionsInherit;
					pStateList.OnlyInherited = OnlyInherited;
					pStateList.Owned = Owned;
					
					pState.List.Add( pStateList );
					pState = pStateList;			
				}
				else
				{
					pState = pStateList;
				}

				if( a_pStateList!=null )
				{
					pState.Inherit = a_pStateList.Inherit;
					pState.SessionsInherit = a_pStateList.SessionsInherit;
				}


				if( iPathPos>=iPathLength )
				{
					break;
				}
			}

			if( a_pStateList!=null )
			{
				pState.List.Add( a_pStateList );
				return a_pStateList;
			}

			GC.KeepAlive(this);

			return pState;
		}


		public virtual StateOperation Operation
		{
			get
			{
				return m_Operation;
			}
			set
			{
				// Assignments made while the lock is set are dropped silently.
				if( LockOperation==false )
					m_Operation = value;
			}
		}

		#endregion


		/// <summary>
		/// Removes only the first direct child keyed STM.Names._Events; the loop ends right after
		/// RemoveAt, so the shifted indexes are never read.
		/// </summary>
		public void RemoveEvents()
		{
			int i;
			int iCount = List.Count;
			for( i=0; i<iCount; i++)
			{
				if( (List[i] as StateList).Type.Equals(STM.Names._Events) )
				{					
					List.RemoveAt(i);
					GC.KeepAlive(this);
					break;
				}
			}
		}
		




		/// <summary>
		/// Creates the child list on first access, so callers can add children without a null
		/// check.
		/// </summary>
		public StateArrayList List
		{
			get
			{
				if( m_pStateList==null )
					m_pStateList = new StateArrayList( this );

				return m_pStateList;
			}
		}


		#region ISerializable Members

		/// <summary>
		/// The keys must stay in step with the deserialization constructor; the child list is
		/// written whole, so its StateList items serialize recursively through this same method.
		/// </summary>
		public virtual void GetObjectData( SerializationInfo a_Info, StreamingContext a_Context )
		{
			a_Info.AddValue( "0",  m_pType );
			a_Info.AddValue( "1",  m_pValue );
			a_Info.AddValue( "2",  m_bRoot);
			a_Info.AddValue( "3",  m_bInherit );
			a_Info.AddValue( "4",  m_bSessionsInherit );
			a_Info.AddValue( "6",  m_bOnlyInherited);
			a_Info.AddValue( "7",  m_bLockOperation );
			a_Info.AddValue( "8",  m_bVisibleToAll );

			// The creator is stored in its Simple form, or as null when unset.
			STM.Objects.IUser pCreator = m_pCreator;
			if( pCreator!=null )
				a_Info.AddValue( "9",  pCreator.Simple );
			else
				a_Info.AddValue( "9",  null );

			a_Info.AddValue( "10",  m_pStateList);
			a_Info.AddValue( "11",  m_Operation);
			a_Info.AddValue( "12",  m_bMachineLevel );
			a_Info.AddValue( "13",  m_bWeakState );

			GC.KeepAlive(this);
		}

		#endregion


		/// <summary>
		/// After this, the next List access creates a fresh empty child list.
		/// </summary>
		private void Clean() 
		{
			m_pStateList = null;
		}


		/// <summary>
		/// Resets every stored field except the owner: no value, no children, no creator, Inherit
		/// true, every other flag false and NoOperation. A key equal to STM.Names._Root marks the
		/// node as root.
		/// </summary>
		private void Init( object a_Type ) 
		{
			System.Diagnostics.Debug.Assert( a_Type!=null );

			m_pType = a_Type;
			m_pValue = null;
			m_pStateList = null;
			m_pCreator = null;
			m_bRoot = false;

			if( a_Type!=null && m_pType.Equals(STM.Names._Root) )
				m_bRoot = true;

			m_bInherit = true;
			m_bOnlyInherited = false;
			m_bSessionsInherit = false;
			m_bOwned = false;
			m_bLockOperation = false;
			m_bOverrideLockOperation = false;
			m_bModified = false;
			m_bVisibleToAll = false;
			m_bMachineLevel = false;
			m_bWeakState = false;

			m_Operation = StateOperation.NoOperation;
		}
	}






	/// <summary>
	/// Child collection of a StateList; it keeps the node it belongs to so that added children can
	/// take that node's Owner.
	/// </summary>
	[Serializable]
	[System.Reflection.DefaultMember("Item")]
	internal class StateArrayList : ArrayList
	{
		StateList m_Owner;

		public StateArrayList( StateList a_Owner )
		{
			m_Owner = a_Owner;
		}


		/// <summary>
		/// Anything that is not exactly a StateList, null included, is refused with -1. A root
		/// state is not stored itself: its children are appended directly, keeping their own Owner,
		/// and the result is the root's child count minus one, -1 when it has none. Any other state
		/// takes the owning node's Owner and gets its index from ArrayList.Add.
		/// </summary>
		public override int Add( object a_Object )
		{			
			int i;
			bool bTrue = true;

			if( a_Object!=null && a_Object.GetType().Equals(typeof(STM.StateList)) )
			{
				STM.StateList pState = a_Object as STM.StateList;
				
				if( pState.Root==bTrue )
				{
					for(i=0; i<pState.List.Count; i++)
					{
						base.Add( pState.List[i] );
					}
					
					GC.KeepAlive(this);
					return i-1;
				}
				else
				{
					pState.Owner = m_Owner.Owner;
					
					GC.KeepAlive(this);
					return base.Add( a_Object );
				}
			}

			GC.KeepAlive(this);
			return -1;
		}
	};	
}
