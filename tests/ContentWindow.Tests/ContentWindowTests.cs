using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using ContentWindow;
using ContentWindow2;
using DockHelper;
using Xunit;

public class ContentWindowTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "ContentWindowTests_" + Guid.NewGuid().ToString("N"));
    readonly Form parent = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(700, 100, 300, 200) };

    static ContentWindowTests()
    {
        // Mono's WebBrowser takes its page engine from this setting (stubs/mono-webkit).
        Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
    }

    public ContentWindowTests()
    {
        Directory.CreateDirectory(folder);
        parent.Show();
    }

    public void Dispose()
    {
        parent.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>Shows the form docked left of the parent, opens content and waits until the page is in.</summary>
    void Open(Form form, Action<IStudyContentWindow> open)
    {
        bool loaded = false;
        ((IStudyContentWindow)form).DocumentCompleted += delegate { loaded = true; };
        form.Show();
        open((IStudyContentWindow)form);
        for (int i = 0; i < 200 && !loaded; i++)
        {
            Application.DoEvents();
            Thread.Sleep(25);
        }
        Assert.True(loaded);
        Assert.Equal(new Point(parent.Left, parent.Top), new Point(form.Right, form.Top));
    }

    [Fact]
    public void AnExerciseFormLoadsAContentFileAndSavesItBack()
    {
        string page = "<html><head><title>Unit 1</title></head><body><p>Which word is a verb?</p></body></html>";
        string file = Path.Combine(folder, "exercise.xml");
        File.WriteAllText(file, "<PridelioContent><Html>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(page)) + "</Html><Images /></PridelioContent>");

        using (var form = new ExerciseForm(false, parent, FormDockHelper.DockLocation.Left))
        {
            string saved = null;
            form.m_SaveRequest += f => saved = f;
            Open(form, window => window.OpenContent(file));

            form.Save();
            Assert.Equal(file, saved);
            Assert.Equal(page, Encoding.UTF8.GetString(Convert.FromBase64String(XDocument.Load(file).Root.Element("Html").Value)));
        }

        // A page whose head closes in capitals gets the stylesheets of the program's folder: the
        // page itself is in the temp folder, so a link must hold the whole path.
        File.WriteAllText(file, "<PridelioContent><Html>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(page.Replace("</head>", "</HEAD>"))) + "</Html><Images /></PridelioContent>");
        using (var form = new ExerciseForm(false, parent, FormDockHelper.DockLocation.Left))
        {
            Open(form, window => window.OpenContent(file));
            form.Save();
            string[] links = Regex.Matches(Encoding.UTF8.GetString(Convert.FromBase64String(XDocument.Load(file).Root.Element("Html").Value)), "href=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(6, links.Length);
            Assert.All(links, link => Assert.StartsWith(Path.GetDirectoryName(Application.ExecutablePath) + "\\", link));
        }
    }

    [Fact]
    public void AnExerciseSkipsABackgroundItCannotStoreAndKeepsOneAfterOtherStyles()
    {
        byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        string page = "<html><head></head><body><p style=\"background-image: url(pattern.svg)\">Read.</p>"
            + "<div style=\"color: red; background-image: url(paper.png)\">Answer.</div></body></html>";
        string file = Path.Combine(folder, "exercise.xml");
        File.WriteAllText(file, "<PridelioContent><Html>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(page)) + "</Html><Images>"
            + "<Background-Image Index=\"2\" Mime=\".png\">" + Convert.ToBase64String(png) + "</Background-Image></Images></PridelioContent>");

        using (var form = new ExerciseForm(false, parent, FormDockHelper.DockLocation.Left))
        {
            Open(form, window => window.OpenContent(file));

            form.Save();
            XElement stored = XDocument.Load(file).Root.Element("Images").Elements("Background-Image").Single();
            Assert.Equal("2", stored.Attribute("Index").Value);
            Assert.Equal(png, Convert.FromBase64String(stored.Value));
        }
    }

    [Fact]
    public void AnExerciseFormWithNoContentSavesNothing()
    {
        // Nothing, and a file that holds no exercise.
        string other = Path.Combine(folder, "other.xml");
        File.WriteAllText(other, "<Answers />");
        foreach (string content in new[] { null, other })
        {
            using (var form = new ExerciseForm(false, parent, FormDockHelper.DockLocation.Left))
            {
                string saved = null;
                form.m_SaveRequest += f => saved = f;
                Open(form, window => window.OpenContent(content));

                form.Save();
                Assert.Null(saved);
            }
        }
    }

    [Fact]
    public void ADynamicContentFormOpensAnExerciseFolderAndSavesTheAnswersInIt()
    {
        File.WriteAllText(Path.Combine(folder, "Exercises.json"), "{\"exercises\":[]}");
        using (var form = new DynamicContentForm(folder + "\\Exercises.json", "Student", "8.0", null, false, parent, FormDockHelper.DockLocation.Left))
        {
            Open(form, window => window.OpenContent(folder));
            WebBrowser browser = form.Controls.OfType<WebBrowser>().Single();
            Assert.EndsWith("?path=" + new Uri(folder + "/").AbsoluteUri, browser.Url.AbsoluteUri);

            // The exercise page saves through window.external; names leading out of the folder are refused.
            var page = (JavaScriptObject)browser.ObjectForScripting;
            page.SaveAnswerFile("answers.xml", "<Answers><Answer id=\"1\">run</Answer></Answers>");
            page.SaveAnswerFile("..\\" + Path.GetFileName(folder) + ".xml", "<Answers />");
            Assert.Equal("<Answers><Answer id=\"1\">run</Answer></Answers>", File.ReadAllText(Path.Combine(folder, "answers.xml")));
            Assert.False(File.Exists(folder + ".xml"));
        }
    }
}
