namespace SYNEVEL.RawPacketUtility
{
	// IFileUtil.cs names this namespace in a using. The packet the file utility builds and reads
	// is the bus's RawPacket (Roundabout, global namespace), so the namespace holds nothing here.
}
