using System.Runtime.InteropServices;

namespace STM
{
	/// <summary>
	/// The base update policy: refresh classrooms, sessions, user list and own states, be visible
	/// and inherit, but skip surrounding user states. Subclasses override only what differs.
	/// </summary>
	public class DefaultUpdateInfo : STM.Objects.IUserUpdates
	{
		#region IUserUpdates Members

		/// <summary>
		/// Whether to update the current classrooms or not
		/// </summary>
		public virtual bool Classrooms
		{
			// U1 marshals the bool as one byte for unmanaged callers of the interface, instead of
			// the default four-byte Win32 BOOL. Every getter here keeps this.
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current sessions or not
		/// </summary>
		public virtual bool Sessions
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current user list or not
		/// </summary>
		public virtual bool UserList
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update surrounding user states, when updating self
		/// </summary>
		public virtual bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether to update own states or not
		/// </summary>
		public virtual bool OwnStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public virtual bool IsVisible
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public virtual bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		#endregion
	}


	/// <summary>
	/// Like the default, but refreshes surrounding user states and does not inherit.
	/// </summary>
	public class TutorUpdateInfo : STM.DefaultUpdateInfo
	{
		public override bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}

		public override bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}

	}

	/// <summary>
	/// Like the default, but does not inherit.
	/// </summary>
	public class ServiceUpdateInfo : STM.DefaultUpdateInfo
	{
		public override bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}

	}

	/// <summary>
	/// Like the default, but also refreshes surrounding user states.
	/// </summary>
	public class RelayUpdateInfo : STM.DefaultUpdateInfo
	{
		public override bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// Repeats every default value explicitly, so it behaves as DefaultUpdateInfo unless the base
	/// changes.
	/// </summary>
	public class NoUserStates : STM.DefaultUpdateInfo
	{
		#region IUserUpdates Members

		/// <summary>
		/// Whether to update the current classrooms or not
		/// </summary>
		public override bool Classrooms
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current sessions or not
		/// </summary>
		public override bool Sessions
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current user list or not
		/// </summary>
		public override bool UserList
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update surrounding user states, when updating self
		/// </summary>
		public override bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether to update own states or not
		/// </summary>
		public override bool OwnStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public override bool IsVisible
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public override bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		#endregion
	}


	/// <summary>
	/// Refreshes nothing but stays visible. It is the only policy here that turns off classrooms,
	/// sessions, the user list and own states.
	/// </summary>
	public class NoInvisible : STM.DefaultUpdateInfo
	{
		#region IUserUpdates Members

		/// <summary>
		/// Whether to update the current classrooms or not
		/// </summary>
		public override bool Classrooms
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether to update the current sessions or not
		/// </summary>
		public override bool Sessions
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether to update the current user list or not
		/// </summary>
		public override bool UserList
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		/// <summary>
		/// Whether to update surrounding user states, when updating self
		/// </summary>
		public override bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}




		/// <summary>
		/// Whether to update own states or not
		/// </summary>
		public override bool OwnStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		public override bool IsVisible
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public override bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return false;
			}
		}


		#endregion
	}



	/// <summary>
	/// Turns on every option, including surrounding user states.
	/// </summary>
	public class AllUpdateInfo : STM.DefaultUpdateInfo
	{
		#region IUserUpdates Members

		/// <summary>
		/// Whether to update the current classrooms or not
		/// </summary>
		public override bool Classrooms
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current sessions or not
		/// </summary>
		public override bool Sessions
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update the current user list or not
		/// </summary>
		public override bool UserList
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update surrounding user states, when updating self
		/// </summary>
		public override bool UserStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		/// <summary>
		/// Whether to update own states or not
		/// </summary>
		public override bool OwnStates
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public override bool IsVisible
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		public override bool Inherits
		{
			[return: MarshalAs(UnmanagedType.U1)] get
			{
				return true;
			}
		}


		#endregion
	}

}
