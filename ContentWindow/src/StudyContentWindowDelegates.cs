namespace ContentWindow
{
    // The content windows' save and player delegates, with the signatures their callers use.

    /// <summary>
    /// Saving to the content file has started.
    /// </summary>
    public delegate void StudyContentWindowdelegateSavingStarted();

    /// <summary>
    /// Part of the save done, in percent (0 to 100).
    /// </summary>
    public delegate void StudyContentWindowdelegateSavingInProgress(int percentage);

    public delegate void StudyContentWindowdelegateSavingFinished();

    /// <summary>
    /// The content has been written to file, for the listener to store it.
    /// </summary>
    public delegate void StudyContentWindowdelegateSaveRequest(string file);

    /// <summary>
    /// Playback is limited to the bookmarks start..end (1-based bookmark ids).
    /// </summary>
    public delegate void StudyContentWindowdelegateSetBookmarkLimits(int start, int end);

    public delegate void StudyContentWindowdelegateResetLimits();

    public delegate void StudyContentWindowdelegateSetVoiceInsert(bool enabled);

    public delegate void StudyContentWindowdelegatePlayerStop();
}
