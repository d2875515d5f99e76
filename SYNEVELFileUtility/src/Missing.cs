/*
 * Holds a position and a length as two public integer fields.
 */
namespace SYNEVEL.FileUtility
{
	public class Missing
	{
		public int Pos;
		public int Len;
	}
}
