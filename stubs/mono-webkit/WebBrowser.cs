// Stands in for the page engine of Mono's WinForms WebBrowser. Mono.WebBrowser.Manager loads the assembly
// "mono-webkit" and creates Mono.WebKit.WebBrowser from it when MONO_BROWSER_ENGINE=webkit; without it
// Mono takes Gecko through libgluezilla, which Debian does not ship, and then a null engine that loads
// nothing. This engine reads a page from a local file into a document (HtmlAgilityPack) and reports the
// load to the control as an engine does, on the control's thread after the call returns. It draws
// nothing and runs no script. Members the content windows do not reach throw NotSupportedException.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser
    {
        private SynchronizationContext controlThread;
        private Document document;
        private readonly Navigation navigation;

        public WebBrowser()
        {
            navigation = new Navigation(this);
        }

        internal static System.Exception Unsupported(string member)
        {
            return new NotSupportedException(member + " is not part of the page engine stand-in.");
        }

        /// <summary>
        /// The control calls this on its own thread; loads are reported back on that thread.
        /// </summary>
        public bool Load(IntPtr handle, int width, int height)
        {
            controlThread = new WindowsFormsSynchronizationContext();
            Initialized = true;
            return true;
        }

        public void Shutdown()
        {
            document = null;
            Initialized = false;
        }

        // Nothing is drawn, so focus, activation and size change nothing.
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }

        public void Render(byte[] data) { throw Unsupported("Render"); }
        public void Render(string html) { throw Unsupported("Render"); }
        public void Render(string html, string uri, string contentType) { throw Unsupported("Render"); }
        public void ExecuteScript(string script) { throw Unsupported("ExecuteScript"); }

        public bool Initialized { get; private set; }
        public IWindow Window { get { throw Unsupported("Window"); } }
        public IDocument Document { get { return document; } }
        public bool Offline { get { throw Unsupported("Offline"); } set { throw Unsupported("Offline"); } }
        public INavigation Navigation { get { return navigation; } }

        /// <summary>
        /// Starts loading url; the control hears LoadStarted, LoadCommited and LoadFinished later, from
        /// its message loop.
        /// </summary>
        internal void Open(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
                url = uri.AbsoluteUri;
            controlThread.Post(delegate { LoadPage(url, uri); }, null);
        }

        /// <summary>
        /// Loads the page shown again; without one there is nothing to load.
        /// </summary>
        internal void Reload()
        {
            if (document != null)
                Open(document.Url);
        }

        private void LoadPage(string url, Uri uri)
        {
            LoadStartedEventArgs started = new LoadStartedEventArgs(url, "");
            if (LoadStarted != null)
                LoadStarted(this, started);
            if (started.Cancel)
                return;

            document = new Document(url, ReadPage(uri));
            if (LoadCommited != null)
                LoadCommited(this, new LoadCommitedEventArgs(url));
            if (LoadFinished != null)
                LoadFinished(this, new LoadFinishedEventArgs(url));
        }

        /// <summary>
        /// A local file's text. Other addresses are not fetched, and they and files that are not there
        /// give an empty page.
        /// </summary>
        private static string ReadPage(Uri uri)
        {
            if (uri != null && uri.IsFile && File.Exists(uri.LocalPath))
                return File.ReadAllText(uri.LocalPath);
            return "";
        }

        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
    }

    internal class Navigation : INavigation
    {
        private readonly WebBrowser browser;

        public Navigation(WebBrowser browser)
        {
            this.browser = browser;
        }

        public void Go(string url)
        {
            browser.Open(url);
        }

        public void Go(string url, LoadFlags flags)
        {
            browser.Open(url);
        }

        public bool CanGoBack { get { throw WebBrowser.Unsupported("CanGoBack"); } }
        public bool CanGoForward { get { throw WebBrowser.Unsupported("CanGoForward"); } }
        public int HistoryCount { get { throw WebBrowser.Unsupported("HistoryCount"); } }
        public bool Back() { throw WebBrowser.Unsupported("Back"); }
        public bool Forward() { throw WebBrowser.Unsupported("Forward"); }
        public void Home() { throw WebBrowser.Unsupported("Home"); }
        // The control reloads the page when its window is enabled or disabled (Mono's modal dialogs).
        public void Reload() { browser.Reload(); }
        public void Reload(ReloadOption option) { browser.Reload(); }
        public void Stop() { throw WebBrowser.Unsupported("Stop"); }
        public void Go(int index) { throw WebBrowser.Unsupported("Go"); }
        public void Go(int index, bool relative) { throw WebBrowser.Unsupported("Go"); }
    }
}
