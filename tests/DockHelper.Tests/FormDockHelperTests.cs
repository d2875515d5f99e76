using System.Drawing;
using System.Windows.Forms;
using DockHelper;
using Xunit;

public class FormDockHelperTests
{
    static Form NewForm(int x, int y, int width, int height)
    {
        return new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(x, y, width, height) };
    }

    [Fact]
    public void AFormDockedRightFollowsItsParentWhenItMovesAndResizes()
    {
        using (var parent = NewForm(100, 100, 300, 200))
        using (var child = NewForm(0, 0, 200, 150))
        {
            parent.Show();
            new FormDockHelper(child, parent, FormDockHelper.DockLocation.RIGHT, false);
            child.Show();
            Assert.Equal(new Point(400, 100), child.Location);

            parent.Location = new Point(150, 120);
            Assert.Equal(new Point(450, 120), child.Location);
            parent.Width = 350;
            Assert.Equal(new Point(500, 120), child.Location);
        }
    }

    [Fact]
    public void KeepingTheAspectRatioShrinksToTheCapAndTakesTheHeightAlongWithTheWidth()
    {
        using (var parent = NewForm(0, 0, 300, 200))
        using (var child = NewForm(0, 0, 100, 100))
        {
            child.FormBorderStyle = FormBorderStyle.None;
            child.ClientSize = new Size(400, 200);
            parent.Show();
            var docker = new FormDockHelper(child, parent, FormDockHelper.DockLocation.CENTER, true);
            child.Show();

            docker.UpdateMaxSize(new Size(300, 300));
            Assert.Equal(new Size(300, 150), child.ClientSize);

            child.Width = 200;
            Assert.Equal(new Size(200, 100), child.ClientSize);
            // CENTER docks centred under the parent.
            Assert.Equal(new Point(50, 200), child.Location);
        }
    }
}
