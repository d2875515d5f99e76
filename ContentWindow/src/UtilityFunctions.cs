namespace ContentWindow
{
    /// <summary>
    /// Represents the method that will handle enabling subtitles
    /// </summary>
    public delegate void DalsavexContentWindowdelegateEnableSubtitles();

}
