using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using InterpretingControl;
using NCommon;
using NSubtitles;
using Subtitle;
using Xunit;

// The player as the main window is one to the subtitle client: it holds the file's annotations.
class Player : PlayerInterface
{
    public event AnnotationListCompleteHandler OnAnnotationListComplete;
    public event AnnotationsUpdatedHandler OnAnnotationsUpdated;
    public event PlayerPositionChangedHandler OnPlayerPositionChanged;
    public List<IPlayerAnnotation> Annotations = new List<IPlayerAnnotation>();
    public long Played = -1;
    public void QuerySubtitleAnnotations() => OnAnnotationListComplete(Annotations.ToList());
    public void SetSubtitleAnnotations(List<IPlayerAnnotation> annotations) { Annotations = annotations; OnAnnotationsUpdated(); }
    public void PlayerPlay(long start) => Played = start;
    public void PlayerStop() { }
    public void MoveTo(long position) => OnPlayerPositionChanged(position);
}

public class InterpretingAndSubtitleTests
{
    // Student opens the view on the start of the STS activity, its interactive part puts the
    // student on air, and its end takes the student off again.
    [Fact]
    public void InterpretingViewTakesTheActivityCommands()
    {
        string folder = Path.Combine(Path.GetTempPath(), "sts" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        using (var writer = new ResourceWriter(Path.Combine(folder, "Texts.resources")))
            writer.AddResource("ACT_TYPE_INTERPRETING_STS", "Konferenzdolmetschen");
        var states = new List<MainState>();
        using (var main = new Form())
        {
            var view = new STSView { Visible = false };
            view.OnActivityStateChanged += states.Add;
            view.SetResourceManager(ResourceManager.CreateFileBasedResourceManager("Texts", folder, null));
            main.Controls.Add(view);
            main.Show();

            view.Show(new Point(190, 276));
            view.SetCommand(CommandType.StartExercise);
            Assert.True(view.Visible);
            Assert.Equal(new Point(190, 276), view.Location);
            Assert.Equal("Konferenzdolmetschen", view.Controls.OfType<Label>().Last().Text);
            Assert.Empty(states);

            view.SetCommand(CommandType.StartExercise2);
            view.SetCommand(CommandType.StopExercise);
            Assert.Equal(new[] { MainState.On, MainState.Off }, states.ToArray());
            view.Dispose();
        }
        Directory.Delete(folder, true);
    }

    // Student opens the client on "Add Subtitles...", and takes the edited subtitles into the
    // open file when the client reports edits.
    [Fact]
    public void SubtitleClientEditsTheSubtitlesOfTheOpenFile()
    {
        var note = new CAnnotation { iId = 1, iType = TAnnotationType.TextAnnotation, iData = "Unit 1" };
        var scene = new CAnnotation { iId = 2, iType = TAnnotationType.SceneAnnotation, iSubtitles = new CSubtitles() };
        scene.iSubtitles.Add(1000, 2500, @"{\rtf1 Good morning.}");
        var player = new Player { Annotations = { note, scene } };

        var client = new Client(player, new Point(30, 40), "en");
        bool disposed = false;
        client.m_eSubtitlesReady += annotations => { if (client.HasChanged) player.SetSubtitleAnnotations(annotations); };
        client.m_eDisposed += () => disposed = true;
        client.View.Location = new Point(500, 40);
        Application.DoEvents();

        var grid = client.View.Controls.OfType<DataGridView>().Single();
        var row = grid.Rows[0];
        Assert.Equal(new object[] { "0:00:01.000", "0:00:02.500", "Good morning." }, row.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        Assert.False(client.HasChanged);

        player.MoveTo(1200);
        Assert.NotEqual(Color.Empty, row.DefaultCellStyle.BackColor);
        grid.CurrentCell = row.Cells[2];
        client.View.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Play").PerformClick();
        Assert.Equal(1000, player.Played);

        row.Cells[2].Value = "Good evening.";
        Assert.True(client.HasChanged);
        client.View.Save();
        Assert.False(client.HasChanged);
        Assert.Same(note, player.Annotations[0]);
        CSubtitle saved = ((CAnnotation)player.Annotations[1]).iSubtitles.Single();
        Assert.Equal(1000, saved.iStart);
        Assert.Equal(2500, saved.iEnd);
        Assert.Contains("Good evening.", saved.iText);

        client.Close(false);
        Assert.True(disposed);
        Assert.True(client.View.IsDisposed);
    }
}
