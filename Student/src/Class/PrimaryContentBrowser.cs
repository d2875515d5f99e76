/*
 * Wraps a WinForms WebBrowser that shows primary content and fetches media files instead of
 * displaying them. Setting SetRootLocation navigates straight to a URL. For a UNC or drive path,
 * it builds an HTML listing of index.html pages, loads about:blank and writes the listing into it
 * once loaded. Every navigation is checked by file suffix against SupportedFile.dat and a registry
 * list. Matches are cancelled and downloaded on a background thread, which raises the started,
 * progress and complete events and reports a temp file path, or null on failure. Dispose waits
 * briefly for that thread before disposing the browser.
 */
using System;
using System.IO;
using System.Net;
using Logger;
using System.Xml;
using System.Drawing;
using mshtml;
using Microsoft.Win32;
using System.Threading;
using System.Windows.Forms;
using SYNEVELCommon;

namespace StudentApplication.Class
{
    class PrimaryContentBrowser : IDisposable
    {
        public delegate void delegateFileDownloadComplete(string aFile);
        public delegate void delegateFileDownloadProgress(int aCurrent);
        public delegate void delegateFileDownloadStarted(string aFile, int aSize);
        public event delegateFileDownloadComplete eFileDownloadComplete;
        public event delegateFileDownloadStarted eFileDownloadStarted;
        public event delegateFileDownloadProgress eFileDownloadProgress;

        /// <summary>
        /// Lowercased suffixes from the registry value StudySupportedExtensions, split on ';' with
        /// empty entries dropped. Stays null if the key or value cannot be read.
        /// </summary>
        private string[] mPlayerFiles;

        private WebBrowser mBrowser;
        private string mContentLocation;
        private string mRootContentLocation;
        private String mTemplatePage;
        private String mCssTemplate;
        private string mLocalPage;
        /// <summary>
        /// Placeholders in the template page, replaced by the generated listing and by the CSS
        /// string.
        /// </summary>
        private const string mcContentTag = "#SANAKOCONTENT#";
        private const string mcCssTag     = "#SANAKOSTYLE#";

        /// <summary>
        /// Holds only the most recent download thread, and Dispose joins just that one.
        /// </summary>
        private Thread mDownloadThread = null;

        private enum LocationType
        {
            None = 0,
            URL  = 1,
            UNC  = 2,
            LOCAL= 3   
        } 

        public WebBrowser Browser
        {
            get { return mBrowser; }
        }
        /// <summary>
        /// Write-only. A value starting with two backslashes or containing ':\' is rendered
        /// locally, and anything else goes to Navigate unchanged. For local paths the handler is
        /// removed before it is added, so repeated sets never attach it twice. The listing is
        /// written only after about:blank has finished loading and a Document exists.
        /// </summary>
        public string SetRootLocation
        {
            set
            {                             
                mRootContentLocation = value;
                mContentLocation = value;
                if(mRootContentLocation.StartsWith("\\\\"))
                {
                    mLocalPage = GenerateWebpage(mRootContentLocation, 1);
                    mBrowser.DocumentCompleted -= mBrowser_LocalDocumentCompleted;
                    mBrowser.DocumentCompleted += mBrowser_LocalDocumentCompleted;
                    mBrowser.Navigate("about:blank");
                    return;
                }
                else if(mRootContentLocation.Contains(":\\"))
                {
                    mLocalPage = GenerateWebpage(mRootContentLocation, 1);
                    mBrowser.DocumentCompleted -= mBrowser_LocalDocumentCompleted;
                    mBrowser.DocumentCompleted += mBrowser_LocalDocumentCompleted;
                    mBrowser.Navigate("about:blank");
                    return;
                }
                mBrowser.Navigate(mRootContentLocation);
            }
        }

        /// <summary>
        /// The URL and name travel as one string array because a parameterized thread start takes a
        /// single object.
        /// </summary>
        private void StartDownloadFile(string aFile, string aFilename)
        {
            mDownloadThread = new Thread(DownloadFile);
            string[] lParams = new string[2] { aFile, aFilename };
            mDownloadThread.Start(lParams);
        }
        private void DownloadFile(object mParams)
        {
            string[] lParams = (string[])mParams;
            string mFile = lParams[0];
            string aFilename = lParams[1];

            // The URL is decoded before use, so "a%20b.wav" becomes "a b.wav".
            mFile = System.Web.HttpUtility.UrlDecode(mFile);

            try
            {
                // A file: URL is resolved to its local path and reported directly, without
                // copying. Any exception in this block, such as a malformed URI, falls through to
                // the web request below.
                if (mFile.ToLowerInvariant().StartsWith("file:"))
                {
                    var uri = new Uri(mFile);
                    string file = uri.LocalPath;
                    if (File.Exists(file))
                    {
                        eFileDownloadComplete(file);
                        return;
                    }
                    else
                    {
                        eFileDownloadComplete(null);
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
            // This runs on the worker thread, so the started, progress and complete events are
            // raised off the UI thread. The response length is cast to int before it is passed on.
            WebResponse mWebResponse = WebRequest.Create(mFile).GetResponse();
            if (eFileDownloadStarted != null)
            {
                eFileDownloadStarted.Invoke(aFilename, (int)mWebResponse.ContentLength);
            }
            Stream lStream = mWebResponse.GetResponseStream();
            MemoryStream ms = new MemoryStream();
            byte[] lBuffer = new byte[1024];

            int lSizeRead = 0;
            int lSizeTot = 0;
            // Progress reports the running total after each read of up to 1024 bytes. A 2500-byte
            // file could report 1024, 2048 and then 2500.
            while ((lSizeRead = lStream.Read(lBuffer, 0, lBuffer.Length)) > 0)
            {
                lSizeTot += lSizeRead;
                if (eFileDownloadProgress != null)
                {
                    eFileDownloadProgress.Invoke(lSizeTot);
                }
                ms.Write(lBuffer, 0, lSizeRead);
            }
            lStream.Flush();
            lStream.Close();
            lStream.Dispose();
            lStream = null;

            // GetBuffer returns the backing array, which can be longer than the data, so the write
            // below stops at ms.Length.
            byte[] data = ms.GetBuffer();
            // The temp name is the unescaped last part of aFilename. If that name is taken, a
            // counter is prefixed: report.wav becomes 1report.wav, then 2report.wav, until a free
            // name is found.
            string lLocalName = Path.GetFileName(Uri.UnescapeDataString(aFilename));
            string lFilename = Path.GetTempPath() + lLocalName;
            int mCount = 0;
            while (File.Exists(lFilename))
            {
                lFilename = Path.GetTempPath() + (++mCount).ToString() + lLocalName;
            }
            FileStream fs = new FileStream(lFilename, FileMode.Create);
            fs.Write(data, 0, (int)ms.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();

            mWebResponse.Close();
            mWebResponse = null;

            if (eFileDownloadComplete != null)
            {
                eFileDownloadComplete.Invoke(lFilename);
            }
            }
            catch (WebException eWE)
            {
                // Web and IO failures are logged and reported as null, so the listener can tell
                // that no file was produced.
                LoggerClient.Log.LogError("Student_main", "DownloadFile failure: " + eWE.ToString());
                if (eFileDownloadComplete != null)
                {
                    eFileDownloadComplete.Invoke(null);
                }
            }
            catch (IOException eIO)
            {
                LoggerClient.Log.LogError("Student_main", "DownloadFile failure: " + eIO.ToString());
                if (eFileDownloadComplete != null)
                {
                    eFileDownloadComplete.Invoke(null);
                }
            }
        }
        /// <summary>
        /// Handles clicks in the locally written listing, and calls from another thread are
        /// re-invoked on the UI thread. The active element must be an anchor; otherwise the cast
        /// throws, which is logged and the click is ignored. Anchors to supported files are not
        /// navigated here. Other hrefs are navigated to only if they parse as a Uri.
        /// </summary>
        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            if (mBrowser.InvokeRequired)
            {
                mBrowser.Invoke(new HtmlElementEventHandler(Document_Click), new object[] { sender, e });
                return;
            }
            HtmlDocument lDoc = (HtmlDocument)sender;
            HTMLAnchorElement lAnchor;
            try
            {
                lAnchor = (HTMLAnchorElement)lDoc.ActiveElement.DomElement;
            }
            catch (InvalidCastException )
            {
                LoggerClient.Log.LogError("Student_main", "Document_Click Invalid Cast exception");
                return;
            }
            if (!IsSupportedFile(lAnchor.href))
            {
                LoggerClient.Log.LogInformation("Student_main", "Document_Click Navigate to " + lAnchor.href);
                try
                {
                    Uri lTmpUri = new Uri(lAnchor.href);
                }
                catch (Exception )
                {
                    return;
                }
                mBrowser.Navigate(lAnchor.href);
            }
        }
        /// <summary>
        /// Detaches itself first, so later pages loaded in the browser are not overwritten with the
        /// listing. It then writes the generated HTML and attaches the click handler to that
        /// document.
        /// </summary>
        private void mBrowser_LocalDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            mBrowser.DocumentCompleted -= mBrowser_LocalDocumentCompleted;
            mBrowser.Document.Write(mLocalPage);
            mBrowser.Document.Click += new HtmlElementEventHandler(Document_Click);
        }
        /// <summary>
        /// Recursive. Each call adds a link for the folder's index.html, titled from its meta data,
        /// then descends into child folders with one level less. With 1 from the setter, the root
        /// and its direct subfolders are scanned but not deeper folders. Only the call for the root
        /// wraps the fragments in the template and inserts the CSS, so nested calls return bare
        /// fragments. A missing folder gives an empty string.
        /// </summary>
        private string GenerateWebpage(string aFolder, int aLevelsToIterate)
        {
            if (!Directory.Exists(aFolder))
            {
                LoggerClient.Log.LogError("Student_main", "Error displaying local content Primary Content Folder doesn't exist. (" + aFolder + ")");
                return "";
            }
            string lHtml = "";
            DirectoryInfo lCurrentDir = new DirectoryInfo(aFolder);
            
            string lFilename = lCurrentDir.FullName + "\\index.html";
            if (File.Exists(lFilename))
            {
                string mTitle = ReadMetaData(lFilename);
                lHtml += "<div class=\"sanakoprefix\">Start Speaking <a href=\"file://" + lFilename + "\" class=\"sanakolink\">"+mTitle+"</a></div>";
            }
            if (aLevelsToIterate != 0)
            {
                try
                {
                    // If the folder cannot be listed, the error is logged and the fragments
                    // gathered so far are kept.
                    DirectoryInfo[] lChildDirs = lCurrentDir.GetDirectories();
                    foreach (DirectoryInfo mChild in lChildDirs)
                    {
                        lHtml += GenerateWebpage(mChild.FullName, aLevelsToIterate - 1);
                    }
                }
                catch (UnauthorizedAccessException eUA)
                {
                    LoggerClient.Log.LogError("Student_main", "GenerateWebpage UnauthorizedAccessException " + eUA.ToString());
                }
            }
            if (aFolder == mRootContentLocation)
            {
                lHtml = mTemplatePage.Replace(mcContentTag, lHtml);
                lHtml = lHtml.Replace(mcCssTag, mCssTemplate);
            }
            return lHtml;
        }
        /// <summary>
        /// Parses the page as XML with external resolution turned off and returns a content
        /// attribute value found on a meta element. It returns null when none is found or parsing
        /// throws, for example on HTML that is not well-formed XML. The finally block closes the
        /// reader on every path.
        /// </summary>
        private string ReadMetaData(string aFilename)
        {
            XmlTextReader lReader = new XmlTextReader(aFilename);
            lReader.XmlResolver = null;
            try
            {

                while (lReader.Read())
                {
                    LoggerClient.Log.LogInformation("Student_main", "NodeType " + lReader.NodeType.ToString());
                    LoggerClient.Log.LogInformation("Student_main", "Node " + lReader.Name);
                    if (lReader.NodeType == XmlNodeType.Element && lReader.Name.ToLowerInvariant().Equals("meta"))
                    {
                        lReader.MoveToFirstAttribute();
                        while (lReader.MoveToNextAttribute())
                        {
                            if (lReader.Name.ToLowerInvariant().Equals("content"))
                            {
                                return lReader.Value;
                            }
                        }
                    }
                }
                lReader.Close();
                lReader = null;
                return null;
            }
            catch (Exception eE)
            {
                LoggerClient.Log.LogError("Student_main", "Primary Content Metadata read failure: " + eE.ToString());
                return null;
            }
            finally
            {
                if (lReader != null)
                {
                    lReader.Close();
                }
                lReader = null;
            }        
        }

        /// <summary>
        /// Registry settings are read before the browser is created. The Navigating handler
        /// attached here puts every navigation, including those from SetRootLocation, through the
        /// suffix check.
        /// </summary>
        public PrimaryContentBrowser(string aTemplatePage, string aCssString, Point aLocation, Size aSize, string postfix)
        {
            ReadRegistrySettings(postfix);
            mTemplatePage = aTemplatePage;
            mCssTemplate = aCssString;
            this.mBrowser = new WebBrowser();
            this.mBrowser.Location = aLocation;
            this.mBrowser.Size = aSize;
            this.mBrowser.IsWebBrowserContextMenuEnabled = false;
            this.mBrowser.Navigating += new WebBrowserNavigatingEventHandler(mBrowser_Navigating);           
        }

        /// <summary>
        /// Opens the Settings key, read-only, under the student registry root plus postfix. A
        /// missing key or value throws inside the try and is swallowed, leaving mPlayerFiles null.
        /// </summary>
        private void ReadRegistrySettings(string postfix)
        {
            RegistryKey lRegSettings = Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + postfix + "\\Settings", false);
            try
            {
                string mSupp = (string)lRegSettings.GetValue("StudySupportedExtensions");
                mPlayerFiles = mSupp.ToLowerInvariant().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
            }
            finally
            {
                if (lRegSettings != null)
                {
                    lRegSettings.Close();
                }
                lRegSettings = null;       
            }
        }

        /// <summary>
        /// Matches by suffix. The URL, as given, is compared with each lowercased line of
        /// SupportedFile.dat in the application folder, then with the registry suffixes. So ".wav"
        /// matches "lesson.wav" but not "lesson.WAV", because only the lists are lowercased. The
        /// file is read again on every call.
        /// </summary>
        private bool IsSupportedFile(string url)
        {
            StreamReader lStreamReader = new StreamReader(Application.StartupPath + "\\SupportedFile.dat");
            string strText = lStreamReader.ReadToEnd();
            lStreamReader.Close();
            lStreamReader.Dispose();
            if (strText != null && strText != "")
            {
                string[] strFileNames = strText.ToLowerInvariant().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (strFileNames != null)
                {
                    foreach (string filename in strFileNames)
                    {
                        if (url.EndsWith(filename))
                        {
                            return true;
                        }
                    }
                }
            }
            if (mPlayerFiles != null)
            {
                foreach (string filename in mPlayerFiles)
                {
                    if (url.EndsWith(filename))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only the last path segment is checked, so a query string plays no part. A match cancels
        /// the navigation and starts the download with the full URL and that segment as the file
        /// name.
        /// </summary>
        private void mBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if(e.Url.Segments.Length < 1)
            {
                return;
            }
            string oURL = e.Url.ToString();
            string filename = e.Url.Segments[e.Url.Segments.Length - 1];
            if (IsSupportedFile(filename))
            {
                StartDownloadFile(oURL, filename);
                
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Waits up to 300 ms for the download thread and aborts it if it has not finished. The
        /// browser is disposed afterwards, and Browser returns null from then on.
        /// </summary>
        public void Dispose()
        {
            if (mDownloadThread != null)
            {
                if (!mDownloadThread.Join(300))
                {
                    mDownloadThread.Abort();
                }
                mDownloadThread = null;
            }
            mBrowser.Dispose();
            mBrowser = null;
        }
    }
}
