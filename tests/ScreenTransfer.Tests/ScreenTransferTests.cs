using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScreenTransfer;
using Xunit;

public class ScreenTransferTests
{
    static bool WaitFor(Func<bool> done)
    {
        for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < 30000; Application.DoEvents())
            if (done())
                return true;
        return false;
    }

    static bool Near(Color a, Color b) =>
        Math.Abs(a.R - b.R) < 24 && Math.Abs(a.G - b.G) < 24 && Math.Abs(a.B - b.B) < 24;

    // A server sends this X display to a client on loopback (unicast); the client's view shows a
    // window drawn on it, and the pointer moved over the view's middle is moved by the server to
    // the middle of the screen.
    [Fact]
    public void TheViewShowsTheServersScreenAndTheServerTakesItsInput()
    {
        var known = Color.FromArgb(200, 40, 160);
        using (var window = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = known, StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(320, 240) })
        using (var viewer = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Location = new Point(700, 500), Size = new Size(400, 300) })
        {
            var view = new ScreenView { Dock = DockStyle.Fill };
            viewer.Controls.Add(view);
            window.Show();
            viewer.Show();
            var properties = new Dictionary<short, string> { { (short)Common.Properties.KiloBitsPerSecond, "50000" } };
            var server = new Server(1d);
            var client = new Client(1d);
            server.Start("127.0.0.1", false, properties);
            client.Start("127.0.0.1", "127.0.0.1", false, properties, view);
            try
            {
                // Direct3D is not available here, so the view shows the picture in its PictureBox.
                var picture = view.Controls.OfType<PictureBox>().Single();
                Assert.True(WaitFor(() => picture.Image is Bitmap shown && Near(shown.GetPixel(260, 220), known)));

                client.RemoteControl = true;
                var screen = Screen.PrimaryScreen.Bounds;
                var middle = new Point(screen.Width / 2, screen.Height / 2);
                Cursor.Position = viewer.PointToScreen(new Point(200, 150));
                Assert.True(WaitFor(() => Math.Abs(Cursor.Position.X - middle.X) <= 2 && Math.Abs(Cursor.Position.Y - middle.Y) <= 2));
            }
            finally
            {
                client.Stop();
                server.Stop("127.0.0.1");
            }
        }
    }

    [Fact]
    public void LostDataPacketsAreRebuiltFromParity()
    {
        var rs = new RSEncoding(Common.MaxPacketsPerEncoding);
        var data = new byte[10000];
        new Random(1).NextBytes(data);
        var block = rs.UnsafeEncode(7, data, data.Length, 1450, Common.MaxPacketsPerEncoding, 0.5).Blocks.Single();
        // Three of the seven data packets are lost; three parity packets arrive instead.
        var received = block.Data.Skip(3).Concat(block.Parity.Take(3)).Select(p =>
        {
            var packet = new RSEncoding.Packet();
            rs.ReadPacket(p.Data, 0, p.Data.Length, ref packet);
            return packet;
        }).ToList();
        Assert.Equal(data, rs.UnsafeDecode(received));
    }
}
