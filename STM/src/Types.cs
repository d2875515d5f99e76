namespace STM
{
	using System;

	using SYNEVELCommon;

	using STM.Enums;
	using STM.Objects;


	/// <summary>
	/// Utility class for STM.
	/// </summary>
	public class Types
	{
		/// <summary>
		/// Check if an object is user.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsUser(object a_Obj)
		{
			// Exact type match, so a Relay (which derives from User) is not counted as a user
			// here; a null argument throws.
			return a_Obj.GetType().Equals(typeof(User));
		}

		/// <summary>
		/// Check if an object is user.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsRelayUser(object a_Obj)
		{
			if (!IsUser(a_Obj))
				return false;

			// A user with a parent sits under a relay, which is the one addressed on its behalf.
			return ((a_Obj as IUser).Parent != null);
		}

		/// <summary>
		/// Check if an object is relay.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsRelay(object a_Obj)
		{
			return a_Obj.GetType().Equals(typeof(Relay));
		}

		/// <summary>
		/// Check if an object is session.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsSession(object a_Obj)
		{
			return a_Obj.GetType().Equals(typeof(Session));
		}

		/// <summary>
		/// Check if an object is classroom.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsClassroom(object a_Obj)
		{
			return a_Obj.GetType().Equals(typeof(ClassRoom));
		}

		/// <summary>
		/// Check if an object is classroom or session.
		/// </summary>
		/// <param name="a_Obj"></param>
		/// <returns></returns>
		public static bool IsClassroomOrSession(object a_Obj)
		{
			return	(IsClassroom(a_Obj) || IsSession(a_Obj));
		}

		/// <summary>
		/// Get interface from a string.
		/// </summary>
		/// <param name="a_str"></param>
		/// <returns></returns>
		public static STM.Objects.IItem ItemFromString(string a_str)
		{
			string	strType ;
			string	strObj;
			string	strSessionType;
			string	strWsId;
			STM.Objects.IItem Item = null;

			// The key is a ';'-separated list whose first field selects the kind of item; a key of
			// "u;2;1;7" yields user type 2, session type 1 and id "7".
			strType = GetParam(a_str, 0);
			if (strType == null)
			{
				return null;
			}

			if (strType.Equals("c"))
			{
				Item = new ClassRoom(GetParam(a_str, 1));
			}
			else if (strType.Equals(Names._SessionStr))
			{
				Item = new Session(GetParam(a_str, 1), SessionType.Session);
			}
			else if (strType.Equals("u"))
			{
				strObj = GetParam(a_str, 1);
				strSessionType = GetParam(a_str, 2);
				strWsId = GetParam(a_str, 3);
				// Missing fields give null, which Convert.ToInt32 turns into 0; non-numeric text
				// throws FormatException.
				Item = new User(strWsId, Convert.ToInt32(strSessionType), (UserType) Convert.ToInt32(strObj), new UserInfo());
			}

			// Stays null for any unknown type field.
			return Item;
		}

		/// <summary>
		/// Get a parameter from string
		/// </summary>
		/// <param name="a_From"></param>
		/// <param name="a_Index"></param>
		/// <returns></returns>
		private static string GetParam(string a_From, int a_Index)
		{
			string String = null;
			bool EndOfString = false;
			int Start = 0;

			// Walks one field per pass; if the string runs out before a_Index, the result stays
			// null.
			for (int i = 0; i <= a_Index; i++)
			{
				int End = a_From.IndexOf(";", Start);
				
				if (End == -1)
				{
					End = a_From.Length;
					EndOfString = true;
				}

				// Empty fields are kept, so "c;;x" gives an empty string at index 1, not null.
				if (i == a_Index)
					String = a_From.Substring(Start, End - Start);

				Start = End+1;

				if (EndOfString)
					break;
			}

			return String;
		}
	}
}
