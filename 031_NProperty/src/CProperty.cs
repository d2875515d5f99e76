namespace NProperty
{
	/// <summary>
	/// Both properties share one lock on this instance, so a get or set of either waits for the
	/// other.
	/// </summary>
	public class CProperty
	{
		private int num = 0;

		private int num2 = 0;

		public int PropertyPlayerPosition
		{
			get
			{
				// The lock makes the read and write of each field happen one at a time across
				// threads.
				lock (this)
				{
					return num;
				}
			}
			set
			{
				lock (this)
				{
					num = value;
				}
			}
		}

		public int PropertyGraphMode
		{
			get
			{
				lock (this)
				{
					return num2;
				}
			}
			set
			{
				lock (this)
				{
					num2 = value;
				}
			}
		}
	}
}
