namespace VisualPlayer
{
    #region

    using System.Drawing;

    #endregion

    /// <summary>
    /// Numbers are explicit and 2 to 4 are unassigned. New entries need their own values.
    /// </summary>
    public enum VisualPlayerProperty
    {
        None = 0,
        TitleText = 1,
        Subtitle = 5,
        SubtitleTitleText = 6,
        Image = 7,
        Text = 8,
        TeaserText = 9,
        Html = 10,
        HtmlHeight = 11,
        HtmlCloseText = 12,

        // The names the application sets the three window titles by: the video window, the
        // subtitle (screen caption) window and the image window.
        TitleVideo = TitleText,
        TitleSlideShow = SubtitleTitleText,
        TitleImage = Image
    }
}
