namespace StudentApplication.Forms
{
  using System.IO;

  /// <summary>
  /// Homework file to be returned.
  /// </summary>
  public class HomeworkFile
  {
    /// <summary>
    /// Indexed by (int)HRFileStatus and shared by all instances. With six slots, status values must
    /// stay below 6. A text never set through SetProperty is null.
    /// </summary>
    private static string[] fileStatusTexts = new string[6];
    private FileInfo fileInfo;
    private HRFileStatus status = HRFileStatus.Undelivered;
    private string m_sShareName = "";

    /// <summary>
    /// Name of homework file. (Only file name, no path)
    /// 
    /// e.g. "MyHomework.pdf"
    /// </summary>
    public string Name
    {
      get
      {
        if (this.fileInfo == null)
          return "";
        return this.fileInfo.Name;
      }
    }

    /// <summary>
    /// Full name of homework file. (Containing the full path)
    /// 
    /// e.g. "C:\MyDocuments\MyHomework.pdf"
    /// </summary>
    public string FullName
    {
      get
      {
        if (this.fileInfo == null)
          return "";
        return this.fileInfo.FullName;
      }
    }

    /// <summary>
    /// Size of homework file.  (Size value with text...)
    /// 
    /// e.g. "1024 kB"
    /// </summary>
    public string Size
    {
      get
      {
        if (this.fileInfo == null)
          return "";
        // Whole kilobytes, truncated: 1536 bytes shows "1 kB", 1023 shows "1023 bytes".
        // FileInfo.Length throws if the file no longer exists.
        if (this.fileInfo.Length >= 1024)
          return (this.fileInfo.Length/1024).ToString() + " kB";
        else
          return this.fileInfo.Length.ToString() + " bytes";
      }
    }

    /// <summary>
    /// LastModified date of homework file. (File timestamp)
    /// </summary>
    public string LastModified
    {
      get
      {
        if (this.fileInfo == null)
          return "";
        // Local time, formatted with the current culture.
        return this.fileInfo.LastWriteTime.ToString();
      }
    }

    /// <summary>
    /// Status of homework file in human readable text. (can be changed...)
    /// </summary>
    public string StatusString
    {
      get
      {
        return fileStatusTexts[(int)this.status];
      }
    }

    /// <summary>
    /// Status of homework file represented with enumerator.
    /// </summary>
    public HRFileStatus Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }

        /// <summary>
        /// Share name of homework file.
        /// </summary>
        public string ShareName
        {
            get
            {
                return m_sShareName;
            }
            set
            {
                m_sShareName = value;
            }
        }

    /// <summary>
    /// Initializes new homework file
    /// </summary>
    /// <param name="file">File with full path</param>
    public HomeworkFile(string file)
    {
      // The path is not checked here. Name and FullName work for missing files, but Size needs the
      // file to exist.
      this.fileInfo = new FileInfo(file);
    }

    /// <summary>
    /// Changes the status string of specified status.
    /// </summary>
    /// <param name="status">Status enumerator</param>
    /// <param name="text">New status text</param>
    public static void SetProperty(HRFileStatus status, string text)
    {
      fileStatusTexts[(int)status] = text;
    }
  }
}
