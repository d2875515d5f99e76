namespace STM
{
	using System;
	using System.Runtime.Serialization;

	using STM.Enums;
	using STM.Objects;


	/// <summary>
	/// Relay user.
	/// </summary>
	[Serializable]
	internal class Relay : User, ISerializable
	{
		/// <summary>
		/// The user list is not serialized; after deserialization it is null until it is set.
		/// </summary>
		[NonSerialized]
		private UserList	m_Users;				// Users under proxy user

		
		public Relay(SerializationInfo a_Info, StreamingContext a_Context) : base(a_Info, a_Context)
		{
		}

		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="a_strDomain"></param>
		/// <param name="a_lWsId"></param>
		public Relay(string a_strDomain, int a_lWsId)
		{
			// Init sets the relay type, and every relay built this way starts with an empty user
			// list.
			Init(a_strDomain, a_lWsId, UserType.Relay, new UserInfo());
			m_Users = new UserList();
		}


		/// <summary>
		/// Construction from serialized info.
		/// </summary>
		public Relay()
		{
			// To make sure private variables are not overwritten
			// because they are restored from memory. Normal init()
			// procedure is now not being called, which is good.
			FromDatabase = false;
		}

		
		/// <summary>
		/// Users under relay user.
		/// </summary>
		public UserList Users
		{
			get { return m_Users; }
			set { m_Users = value; }
		}


		/// <summary>
		/// Compare operator
		/// </summary>
		/// <param name="a_Compare"></param>
		/// <returns></returns>
		public override bool Equals(object a_Compare)
		{
			if (a_Compare is User && this != null)
			{
				// Equality is left to User.Equals on this relay, so relays and
				// users compare by the User rules.
				bool blTemp = base.Equals(a_Compare);
				GC.KeepAlive(this);
				return blTemp;
			}
			
			return false;
		}

		/// <summary>
		/// Override.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode() 
		{
			return base.GetHashCode ();
		}


		/// <summary>
		/// Serialize this object.
		/// </summary>
		/// <param name="a_Info"></param>
		/// <param name="a_context"></param>
		public override void GetObjectData(SerializationInfo a_Info, StreamingContext a_context)
		{
			base.GetObjectData(a_Info, a_context);
		}


		/// <summary>
		/// Get simple user.
		/// </summary>
		/// <returns></returns>
		private User ToSimple()
		{
			// Copy with only domain and id; states and the user list are removed.
			Relay Rel = new Relay(this.Domain, this.WsId);
			Rel.States = null;
			Rel.m_Users = null;
			GC.KeepAlive(this);

			return Rel;
		}
	}
}
