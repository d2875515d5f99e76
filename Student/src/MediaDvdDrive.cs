/*
 * Holds whether a DVD drive is enabled and its track count as plain settable values, like the CD
 * drive class but without a drive number, and with no validation.
 */
namespace StudentApplication
{
  // ==========================================
  //  CLASS MediaDvdDrive
  // ==========================================
  public class MediaDvdDrive
  {
    private bool   enabled;
    private long   tracks;

    // ------------------------------------------
    //  MediaDvdDrive
    // ------------------------------------------
    public MediaDvdDrive()
    {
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
  }
}
