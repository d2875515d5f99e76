namespace ContentWindow
{
    /// <summary>
    /// Represents the method that will handle disabling subtitles
    /// </summary>
    public delegate void DalsavexContentWindowdelegateDisableSubtitles();

}
