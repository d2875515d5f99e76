namespace STM
{
	/// <summary>
	/// Update rules for students: the default ones (own states and the states visible to all, shown
	/// to others, inheriting the classroom's and sessions' states).
	/// </summary>
	public class StudentUpdateInfo : DefaultUpdateInfo
	{
	}
}
