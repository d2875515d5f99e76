/*
 * Stores a player position and a graph mode as integers, each read and written under a lock on the
 * instance.
 */
namespace NProperty
{
	public class CProperty
	{
		private int playerPosition = 0;

		private int graphMode = 0;

		public int PropertyPlayerPosition
		{
			get
			{
				lock (this)
				{
					return playerPosition;
				}
			}
			set
			{
				lock (this)
				{
					playerPosition = value;
				}
			}
		}

		public int PropertyGraphMode
		{
			get
			{
				// Shares one instance lock with the position property, so access to either one
				// waits on the other.
				lock (this)
				{
					return graphMode;
				}
			}
			set
			{
				lock (this)
				{
					graphMode = value;
				}
			}
		}
	}
}
