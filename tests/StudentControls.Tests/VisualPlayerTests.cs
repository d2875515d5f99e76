using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NCommon;
using VisualPlayer;
using VisualPlayer.Forms;
using Xunit;

public class VisualPlayerTests
{
    // The player hands over a video annotation with the window it plays in. Nothing here decodes
    // video, so its size stays unknown (0 x 0) and the window is shown empty at the default size.
    [Fact]
    public void AnnotationWindowsOpenAndDockBesideTheVideo()
    {
        string picture = Path.GetTempFileName();
        using (var bitmap = new Bitmap(120, 90))
            bitmap.Save(picture, ImageFormat.Png);
        var video = new CAnnotation { iId = 1, iType = TAnnotationType.EAnnotationTypeVideo, iAVQTrackType = TAVQTrackType.EAVQTVideoA, iForm = new Form(), iOwner = new PictureBox() };
        var image = new CAnnotation { iId = 2, iType = TAnnotationType.EAnnotationTypeImage, iFilename = picture };
        var text = new CAnnotation { iId = 3, iType = TAnnotationType.EAnnotationTypeText, iData = "Listen and repeat." };
        var subtitle = new CAnnotation { iId = 4, iType = TAnnotationType.EAnnotationTypeDetachableSignal, iData = @"{\rtf1 Good morning.}" };

        using (var main = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(20, 40, 448, 266) })
        using (var player = new CVisualPlayer())
        {
            main.Show();
            player.Open(main);
            player.DockWindows = true;
            player.SetProperty(VisualPlayerProperty.TitleVideo, "Video");
            player.SetProperty(VisualPlayerProperty.TitleImage, "Image");
            player.SetPropertyBool(VisualPlayerProperty.Text, true);
            foreach (var a in new[] { video, image })
                player.HandleAnnotations(new PlayerAnnotationEventArgs(TAnnotationCallType.AnnotationCreated, a));
            foreach (var a in new[] { video, image, text, subtitle })
                player.HandleAnnotations(new PlayerAnnotationEventArgs(TAnnotationCallType.AnnotationStart, a));
            Application.DoEvents();

            Form videoForm = video.iForm;
            Assert.True(videoForm.Visible);
            Assert.Equal("Video", videoForm.Text);
            Assert.Equal(new Size(768, 480), videoForm.ClientSize);
            Assert.Equal(new Point(main.Right, main.Top), videoForm.Location);

            var imageForm = Application.OpenForms.OfType<ImageControl>().Single();
            Assert.True(imageForm.Visible);
            Assert.Equal("Image", imageForm.Text);
            Assert.Equal(new Size(120, 90), imageForm.ClientSize);
            Assert.Equal(new Point(videoForm.Right, videoForm.Top), imageForm.Location);

            var textForm = Application.OpenForms.OfType<TextControl>().Single();
            Assert.True(textForm.Visible);
            Assert.Equal("Listen and repeat.", textForm.TextData);
            Assert.Equal(new Point(main.Right, main.Top), textForm.Location);

            // The subtitle lies over the bottom fifth of the video.
            var subtitleForm = Application.OpenForms.OfType<SubtitleWindow>().Single();
            Assert.True(subtitleForm.Visible);
            Assert.Equal((int)(videoForm.Width * 0.96), subtitleForm.Width);
            Assert.Equal(videoForm.Bottom - (int)(videoForm.Height * 0.2), subtitleForm.Top);
            Assert.Contains("Good morning.", subtitleForm.subtitleUI.Controls[0].Controls[0].Text);

            player.Reset();
            Assert.False(videoForm.Visible);
            Assert.False(imageForm.Visible);
            Assert.Empty(Application.OpenForms.OfType<SubtitleWindow>());
        }
        File.Delete(picture);
    }
}
