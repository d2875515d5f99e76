/*
 * Type codes that tag the fields of update request and reply packets.
 */
namespace Update
{
	enum Command
	{
		QueryUpdate = 0,
		UpdatePath = 1,
		UpdateFile
	}
}
