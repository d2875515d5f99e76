/*
 * Holds the state of one CD drive as plain settable values: whether it is enabled, its track count
 * and a drive number. Nothing here checks or derives these values.
 */
namespace StudentApplication
{
  // ==========================================
  //  CLASS MediaDriveCD
  // ==========================================
  public class MediaDriveCD
  {
    private bool   enabled;
    private long   tracks;
    private long   drive;


    // ------------------------------------------
    //  MediaDriveCD
    // ------------------------------------------
    public MediaDriveCD()
    {
      // Starts disabled with zero tracks. The drive number is not set here, so it keeps the
      // default of zero.
      enabled = false;
      tracks  = 0;
    }


    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    public long Tracks
    {
      get { return tracks; }
      set { tracks = value; }
    }

    public long Drive
    {
      get { return drive; }
      set { drive = value; }
    }
  }
}
