/*
 * Hosts an HTML exercise in a docked WebBrowser, lets the user edit it in MSHTML design mode, and
 * saves it as an XML package holding the Base64 HTML plus each embedded image it can read.
 * OpenContent decodes a package into a temporary HTML file with the application's stylesheets
 * added and navigates to it. DocumentCompleted then turns on design mode, points each img src and
 * background-image url at a temp file extracted from the package by position, and starts a 500 ms
 * timer that raises WebBrowserContentChanged when DocumentText changes. Save writes the package
 * back to the same path, reporting progress through the saving events, and closing the form saves
 * first. The file field is shared: OpenContent sets it, Save falls back to a temp path, and the
 * image extraction reads from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DockHelper;
using System.Xml;
using System.Net;
using System.Reflection;

using SHDocVw;
using mshtml;
using System.Diagnostics;

using static Logger.LoggerClient;

namespace ContentWindow
{
    public partial class ExerciseForm : Form, IStudyContentWindow
    {
        /// <summary>
        /// Path of the exercise XML package. OpenContent sets it, and Save gives it a random temp
        /// .xml name when it is null. SaveToLocalImageUri and SaveToLocalBackgroundImageUri read
        /// images back from this field rather than from a parameter, so it must be set before a
        /// loaded document completes.
        /// </summary>
        private string file;

        /// <summary>
        /// Created in the constructor with the form to dock against and the dock location, and
        /// exposed through Docker.
        /// </summary>
        private FormDockHelper docker;

        /// <summary>
        /// Forwards to the Form's Enabled, so a caller holding only IStudyContentWindow can disable
        /// the whole window, browser included.
        /// </summary>
        public bool FormEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public FormDockHelper Docker
        {
            get { return docker; }
        }

        #region Exercise Insturction Html blank template
        /// <summary>
        /// Placeholder inside blank. UpdateBlankHtmlStyles replaces it in the constructor, so any
        /// later Replace of it finds nothing.
        /// </summary>
        private const string style_tag = "##STYLESHEET##";
        /// <summary>
        /// Format string for one stylesheet link; {0} receives an absolute path under the
        /// executable's folder.
        /// </summary>
        private const string stylesheet_link = "<link rel=\"stylesheet\" href=\"{0}\">";

        /// <summary>
        /// Compared case-insensitively in ContainsNonEmptyDocument: a page whose text contains an
        /// empty body counts as having no content.
        /// </summary>
        private const string emptyBody = "<body></body>";

        /// <summary>
        /// Page loaded for a new exercise and written over existing content in EnableDesignMode.
        /// ContainsNonEmptyDocument looks for this exact text, stylesheet links included, to
        /// recognise an untouched page.
        /// </summary>
        private string blank = "<!doctype html><!--[if lt IE 7]> <html class=\"ie6 oldie\"> <![endif]-->" +
                              "<!--[if IE 7]>    <html class=\"ie7 oldie\"> <![endif]--><!--[if IE 8]>    " +
                              "<html class=\"ie8 oldie\"> <![endif]--><!--[if gt IE 8]><!--> <html> " +
                              "<!--<![endif]--><head><meta charset=\"utf-8\"><meta http-equiv=\"X-UA-Compatible\" " +
                              "content=\"IE=edge,chrome=1\"><title></title>" + style_tag + "</head><body></body></html>";
        #endregion
        /* Because of DHTML Contenteditable=true does not work to edit the page to enter the exercise content.
         * We have to enable 'Design Mode' through Managed Code (C#). When in DesigneMode, text can be editted
         * in the page and having access to the whole HTML documents' text through the HTMLEditor.DocumentText.
         * It is possible but to load a page that has existing content and place existing content into design mode
         * requires more hacks than if it was initially start as a blank page. Therefore, the idea is to load a blank
         * design mode page (which also allows pasting into it) and manupulate the blank page's text content by pasting 
         * the Document Text of the exercise content we loaded later on. Furthermore, It is decided to implement a
         * simple file format to store the document text and images embedded in the document if any. 
         */

        //Designmode enabled
        private IHTMLDocument2 document;
        /// <summary>
        /// Set by the constructor; each DocumentCompleted switches to design mode only when it is
        /// true.
        /// </summary>
        private bool bDesignMode;


        //flag for the controller form's inner closing
        private bool innerbClosing;

        //flag denoting html document contents are changed
        private string oldDocument;

        //Downloads Images in image tags to contruct the xml format.
        WebClient webClient;

        //Content of the content window
        private Rectangle ContentRectangle;

        //Flag approach to distinguish between browser and anchor mode (User, Dock,Undock) for location changes
        bool parentAnchor = true;
        /// <summary>
        /// Set true whenever the code itself moves the window, so ExerciseForm_LocationChanged
        /// swallows that one move instead of treating it as the user's.
        /// </summary>
        bool startUp = true;

        //Supported images formats
        private readonly Dictionary<string, string> SupportedImageFileTypes = new Dictionary<string, string>()
        {
            {".gif", "image/gif" },
            {".jpg", "image/jpg" },
            {".jpeg", "image/jpg" },
            {".bmp", "image/bmp" },
            {".png", "image/png" },
        };

        /// <summary>
        /// Builds the designer controls, docks this window against dockForm at dockLoc, and
        /// completes the blank template's stylesheets before any content is opened, so
        /// ContainsNonEmptyDocument and EnableDesignMode always work with the finished template
        /// text.
        /// </summary>
        public ExerciseForm(bool bDesignMode, Form dockForm, FormDockHelper.DockLocation dockLoc)
        {
            InitializeComponent();
            docker = new FormDockHelper(this, dockForm, dockLoc, false);
            docker.FillToRight(true);
            // Keeps script errors in loaded exercise pages from raising dialogs.
            this.htmlEditor.ScriptErrorsSuppressed = true;
            this.bDesignMode = bDesignMode;

            UpdateBlankHtmlStyles();

            BackColor = Color.FromArgb(229, 240, 250);
        }

        #region Helper methods

        /// <summary>
        /// Part of IStudyContentWindow; the exercise window takes no action here.
        /// </summary>
        public void ApplyStudentName()
        {

        }

        /// <summary>
        /// Runs once from the constructor. Builds six link tags pointing into the executable's
        /// folder, two CSS files beside it and four under HTML\css, and swaps them into the
        /// style_tag placeholder of blank.
        /// </summary>
        private void UpdateBlankHtmlStyles()
        {
            FileInfo executable = new FileInfo(Application.ExecutablePath);

            string normalize = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "Exercise_normalize.css");
            string pridelio = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "Exercise_pridelio.css");
            string bsccs = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\bootstrap.css");
            string bscminccs = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\bootstrap.min.css");
            string respccs = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\responsive.min.css");
            string respminccs = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\responsive.min.css");

            blank = blank.Replace(style_tag, normalize + pridelio + bsccs + bscminccs + respccs + respminccs);
        }

        /// <summary>
        /// Adds the same stylesheet links to HTML decoded from a package; null or empty input is
        /// left as it is. The links go in only when the whole link block is absent, so a page saved
        /// with them is not given a second copy, and only before an uppercase &lt;/HEAD&gt;, since
        /// Replace is case-sensitive.
        /// </summary>
        private void UpdateLoadedHtmlStyles(ref string html)
        {
            if (html == null || html == "")
                return;

            FileInfo executable = new FileInfo(Application.ExecutablePath);

            string stylesheets;
            stylesheets = string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "Exercise_normalize.css");
            stylesheets += string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "Exercise_pridelio.css");
            stylesheets += string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\bootstrap.css");
            stylesheets += string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\bootstrap.min.css");
            stylesheets += string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\responsive.min.css");
            stylesheets += string.Format(stylesheet_link, executable.Directory.FullName + "\\" + "HTML\\css\\responsive.min.css");

            if (!html.Contains(stylesheets))
                html = html.Replace("</HEAD>", stylesheets + "</HEAD>");

            // blank lost its style_tag in the constructor, so this Replace leaves it unchanged.
            blank = blank.Replace(style_tag, stylesheets);
        }

        /// <summary>
        /// Writes htmlContent as UTF-8 without a byte order mark to a new randomly named .html file
        /// in the temp folder and returns its path for the browser to navigate to. The file is not
        /// removed here.
        /// </summary>
        private string SavetoHtmlFile(string htmlContent)
        {
            String filePath = Path.GetTempPath() + "StudyExercise_" + Path.GetRandomFileName() + ".html";

            Log.LogInformation("Exerciseform", "SavetoHtmlFile() Saving to " + filePath);

            FileStream iconOut = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            byte[] decodedString = System.Text.Encoding.UTF8.GetBytes(htmlContent);
            iconOut.Write(decodedString, 0, decodedString.Length);
            iconOut.Flush();
            iconOut.Close();
            iconOut.Dispose();

            Log.LogInformation("Exerciseform", "SavetoHtmlFile() Saved.");

            return filePath;
        }

        /// <summary>
        /// Downloads an http or https image. A single WebClient is created on first use and reused
        /// for later downloads; it uses the system proxy and the current user's default
        /// credentials, and ExerciseForm_FormClosing disposes it. Network errors propagate; the img
        /// loop in WriteImagesToXml catches and logs them.
        /// </summary>
        private byte[] GetWebImageElementDataAsByteArray(string url)
        {
            // To download content image elements. 
            if (webClient == null)
            {
                webClient = new WebClient();
                webClient.Proxy = WebRequest.GetSystemWebProxy();
                webClient.UseDefaultCredentials = true; ;
                webClient.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                webClient.Headers.Add(HttpRequestHeader.UserAgent, "PRIDELIO Content Downloader");
            }

            return webClient.DownloadData(url);
        }

        private byte[] GetLocalImageElementDataAsByteArray(string url)
        {
            FileInfo imageFile = new FileInfo(new Uri(url).LocalPath);
            FileStream imageFileFs = new FileStream(imageFile.FullName, FileMode.Open, FileAccess.Read);

            byte[] imageData = new byte[imageFile.Length];

            imageFileFs.Read(imageData, 0, (int)imageFile.Length);
            imageFileFs.Flush();
            imageFileFs.Close();
            imageFileFs.Dispose();

            return imageData;
        }

        private bool IsImageMimeSupported(string imgName)
        {
            // Data formating
            foreach (var entry in SupportedImageFileTypes)
            {
                if (imgName.ToLowerInvariant().EndsWith(entry.Key.ToLowerInvariant()))
                    return true;
            }
            return false;
        }

        private string GetImgExtensionFromImageElement(string imgName)
        {
            // Data formating
            string[] fileNamePart = imgName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            if (fileNamePart.Length < 1)
                return null;

            string fileExt = "." + fileNamePart[fileNamePart.Length - 1];

            if (SupportedImageFileTypes.ContainsKey(fileExt.ToLowerInvariant()))
                return fileExt;

            return null;
        }

        // url denotes a uri of image element
        private void GetImageElementDataAsByteArray(string url, out byte[] base64Images, out string imageMime)
        {
            // imgElement is of some image type
            if (!IsImageMimeSupported(url))
            {
                // nothing to do further
                base64Images = null;
                imageMime = null;
                return;
            }

            if (url.ToLowerInvariant().StartsWith("file://"))
                base64Images = GetLocalImageElementDataAsByteArray(url);
            else if (url.ToLowerInvariant().StartsWith("http://")
                || url.ToLowerInvariant().StartsWith("https://"))
                base64Images = GetWebImageElementDataAsByteArray(url);
            else            // unsupported types
            {
                base64Images = null;
                imageMime = null;
                return;
            }

            // The output named for the mime actually receives the extension, such as ".png", and
            // that is what the package stores in each Mime attribute.
            imageMime = GetImgExtensionFromImageElement(url);
        }

        // Mime attribute of a stored image, accepted only as one of the supported image extensions
        private string GetStoredImageExtension(string fileMime)
        {
            // The result becomes the temp file's suffix, so an attribute that is missing or not a
            // supported extension gives a file with no extension.
            if (fileMime != null && SupportedImageFileTypes.ContainsKey(fileMime.ToLowerInvariant()))
                return fileMime;

            return "";
        }

        // file must be a valid xml file - PridelioContent, as SaveXmlToFile writes it, or sanakocontent
        private bool IsValidPridelioContent(string file)
        {
            Log.LogInformation("Exerciseform", "IsValidPridelioContent() Starting to read from file: " + file);

            XmlTextReader xmlReader = new XmlTextReader(file);
            // With XmlResolver null the reader does not fetch external DTDs or entities named in
            // the file.
            xmlReader.XmlResolver = null;

            // Scans to the first element named PridelioContent or sanakocontent, in any case.
            // Reaching the end returns false. Malformed XML throws from Read.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && (xmlReader.Name.ToLowerInvariant().Equals("prideliocontent")
                        || xmlReader.Name.ToLowerInvariant().Equals("sanakocontent")))
                {
                    xmlReader.Close();
                    Log.LogInformation("Exerciseform", "IsValidPridelioContent() File read completed file: " + file);
                    return true;
                }
            }
            xmlReader.Close();
            Log.LogInformation("Exerciseform", "IsValidPridelioContent() File read completed file: " + file);
            return false;
        }

        // file must be a valid xml file - sanakocontent
        private string GetHtmlContent(string file)
        {
            // Finds the first element named html in any case, which in a package from
            // SaveXmlToFile is the Html element, and decodes its Base64 text as UTF-8. Returns
            // null when there is none; invalid Base64 throws FormatException.
            Log.LogInformation("Exerciseform", "GetHtmlContent() Starting to read from file: " + file);

            XmlTextReader xmlReader = new XmlTextReader(file);
            xmlReader.XmlResolver = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name.ToLowerInvariant().Equals("html"))
                {
                    byte[] byteArray = Convert.FromBase64String(xmlReader.ReadElementContentAsString());

                    xmlReader.Close();
                    Log.LogInformation("Exerciseform", "GetHtmlContent() Starting to read from file: " + file);
                    return Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
                }
            }
            xmlReader.Close();
            return null;
        }

        private string SaveToLocalImageUri(int index)
        {
            XmlTextReader xmlReader = new XmlTextReader(file);
            xmlReader.XmlResolver = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name.ToLowerInvariant().Equals("image") 
                    && Int32.Parse(xmlReader.GetAttribute("Index")) == index)
                {

                    string fileMime = GetStoredImageExtension(xmlReader.GetAttribute("Mime"));
                    byte[] byteArray = Convert.FromBase64String(xmlReader.ReadElementContentAsString());

                    String filePath = Path.GetTempPath() + "StudyExercise_" + Path.GetRandomFileName() + fileMime;

                    FileStream iconOut = new FileStream(filePath, FileMode.Create, FileAccess.Write);

                    iconOut.Write(byteArray, 0, byteArray.Length);
                    iconOut.Flush();
                    iconOut.Close();
                    iconOut.Dispose();

                    xmlReader.Close();
                    return (new Uri(filePath)).AbsoluteUri;
                }
            }
            xmlReader.Close();
            return null;
        }

        /// <summary>
        /// Same steps as SaveToLocalImageUri for Background-Image elements, whose Index numbers run
        /// separately from the img numbering.
        /// </summary>
        private string SaveToLocalBackgroundImageUri(int index)
        {
            XmlTextReader xmlReader = new XmlTextReader(file);
            xmlReader.XmlResolver = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name.ToLowerInvariant().Equals("background-image")
                    && Int32.Parse(xmlReader.GetAttribute("Index")) == index)
                {

                    string fileMime = GetStoredImageExtension(xmlReader.GetAttribute("Mime"));
                    byte[] byteArray = Convert.FromBase64String(xmlReader.ReadElementContentAsString());

                    String filePath = Path.GetTempPath() + "StudyExercise_" + Path.GetRandomFileName() + fileMime;

                    FileStream iconOut = new FileStream(filePath, FileMode.Create, FileAccess.Write);

                    iconOut.Write(byteArray, 0, byteArray.Length);
                    iconOut.Flush();
                    iconOut.Close();
                    iconOut.Dispose();

                    xmlReader.Close();
                    return (new Uri(filePath)).AbsoluteUri;
                }
            }
            xmlReader.Close();
            return null;
        }

        /// <summary>
        /// A file without a PridelioContent or sanakocontent element gives null; a valid file is
        /// read twice, once to check and once to extract.
        /// </summary>
        private string LoadHtmlFromXml(string file)
        {
            if (!IsValidPridelioContent(file))
                return null;

            return GetHtmlContent(file);
        }

        // write this way to save memory while writing big files which includes big images
        private void SaveXmlToFile()
        {
            // Raises SavingStarted and then progress 0 before anything is written;
            // WriteImagesToXml reports further progress and SavingFinished ends the sequence.
            if (m_SavingStarted != null)
                m_SavingStarted();
            if (m_SavingInProgress != null)
                m_SavingInProgress(0);

            Log.LogInformation("Exerciseform", "SaveXmlToFile() Starting to write to file: " + file);

            // Overwrites file as UTF-16. Layout: PridelioContent holds Html, the Base64 of the
            // page's UTF-8 text, then Images, which holds Image and Background-Image elements,
            // each with Index and Mime attributes and Base64 bytes.
            XmlTextWriter xmlWriter = new XmlTextWriter(file, Encoding.Unicode);

            if(xmlWriter == null)
            {
                if (m_SavingFinished != null)
                    m_SavingFinished();
                return;
            }

            xmlWriter.WriteStartElement("PridelioContent");

            WriteHtmlToXml(xmlWriter);
            WriteImagesToXml(xmlWriter);
            
            xmlWriter.WriteEndElement();

            xmlWriter.Flush();
            xmlWriter.Close();

            Log.LogInformation("Exerciseform", "SaveXmlToFile() File write completed: " + file);

            if (m_SavingFinished != null)
                m_SavingFinished();
        }

        private void WriteImagesToXml(XmlTextWriter xmlWriter)
        {
            // To indicate beginning of the collection
            xmlWriter.WriteStartElement("Images");

            // Index is the img's position in Document.Images plus one, not a count of written
            // elements, so skipped images leave gaps and SwitchBase64EmbeddedImagesToLocalImages
            // can pair elements by position on reload.
            for(int i=0; i<htmlEditor.Document.Images.Count; i++)
            {
                try
                {
                    // Percentage by integer division: with 3 images it reports 33, 66 and 100.
                    // With no images the loop never runs, so no division by zero occurs.
                    if (m_SavingInProgress != null)
                        m_SavingInProgress((i + 1) * 100 / htmlEditor.Document.Images.Count);

                    byte[] imageData = null;
                    string imageFileMime = "";

                    // An exception while reading one image is logged below and the loop moves on
                    // to the next image.
                    GetImageElementDataAsByteArray(((IHTMLImgElement)(htmlEditor.Document.Images[i].DomElement)).src,
                                                    out imageData, out imageFileMime);

                    if (imageData == null || imageFileMime == null)
                        continue;

                    // Item on the featured collection.
                    xmlWriter.WriteStartElement("Image");

                    // Set the index, mime of the item
                    xmlWriter.WriteAttributeString("Index", (i + 1).ToString());
                    xmlWriter.WriteAttributeString("Mime", imageFileMime);

                    xmlWriter.WriteBase64(imageData, 0, imageData.Length);

                    // End featured item element.
                    xmlWriter.WriteEndElement();
                }
                catch (Exception ex)
                {
                    Log.LogError("Exerciseform", "SaveHtmlToFile() exception " + ex.ToString());
                }
            }
            // Counts every element whose style has a background-image url, written or not, in
            // Document.All order; the reload loop counts the same way. With element A using an
            // unsupported .svg and B a .png, they get 1 and 2, and only B's Background-Image,
            // Index 2, is written.
            int background = 0;

            foreach (HtmlElement element in htmlEditor.Document.All)
            {
                if (element.Style != null)
                {
                    string backgroundImage = GetBackgroundImage(element.Style);
                    if (backgroundImage != null)
                    {

                        byte[] imageData = null;
                        string imageFileMime = "";

                        GetImageElementDataAsByteArray(backgroundImage, out imageData, out imageFileMime);
                        // An unsupported url is skipped as in WriteImagesToXml, and still uses up
                        // its number.
                        if (imageData != null && imageFileMime != null)
                        {
                            xmlWriter.WriteStartElement("Background-Image");
                            xmlWriter.WriteAttributeString("Index", (background + 1).ToString());
                            xmlWriter.WriteAttributeString("Mime", imageFileMime);
                            xmlWriter.WriteBase64(imageData, 0, imageData.Length);
                            xmlWriter.WriteEndElement();
                        }
                        background++;
                    }
                }
            }

            // To indicate end of the collection
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Returns the url inside url(...) of the style's background-image declaration. Returns
        /// null for an empty style, a style without background-image, or a background-image value
        /// without url(.
        /// </summary>
        private string GetBackgroundImage(string styles)
        {
            if(styles.Length > 0)
            {
                string[] style = styles.Split(new char[] { ';' });
                foreach(string s in style)
                {
                    string[] nameValue = s.Split(new char[] { ':' });
                    if(nameValue[0].Trim().ToLowerInvariant() == "background-image")
                    {
                        string value = "";
                        for (int i=1; i<nameValue.Length; i++)
                            value += nameValue[i] + ":";

                        value = value.Replace(" ", "");

                        if(value.Contains("url("))
                        {
                            int start = value.IndexOf("url(") + 4;
                            int end = value.IndexOf(")", start) - start;

                            value = value.Substring(start, end);  
                            return value;
                        }
                        else
                            return null;
                    }

                 }
            }

            return null;
        }

        /// <summary>
        /// Stores the browser's current DocumentText as Base64 of its UTF-8 bytes, so the markup
        /// needs no XML escaping. An exception is logged and leaves an empty Html element.
        /// </summary>
        private void WriteHtmlToXml(XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Html");

            try
            {
                byte[] decodedString = System.Text.Encoding.UTF8.GetBytes(htmlEditor.DocumentText.ToCharArray());
                xmlWriter.WriteBase64(decodedString, 0, decodedString.Length);
            }
            catch (Exception ex)
            {
                Log.LogError("Exerciseform", "SaveXmlToFile() exception " + ex.ToString());
            }

            xmlWriter.WriteEndElement();
        }
        #endregion Helper methods

        #region Event Handlers
        /// <summary>
        /// Runs after each load: design mode first, then the body scroll rectangle for ContentSize,
        /// then image sources swapped to temp files, and only then the public DocumentCompleted, so
        /// subscribers see the page in its final state.
        /// </summary>
        private void htmlEditor_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (bDesignMode)
                EnableDesignMode();

            if(htmlEditor.Document != null && htmlEditor.Document.Body != null)
                ContentRectangle = htmlEditor.Document.Body.ScrollRectangle;

            SwitchBase64EmbeddedImagesToLocalImages();

            OnDocumentCompleted(e);
        }

        /// <summary>
        /// The i-th img gets the package's Image with Index i+1, and the n-th element with a
        /// background-image url gets Background-Image n, matching the numbering in
        /// WriteImagesToXml. Failures for img elements are logged one by one.
        /// </summary>
        private void SwitchBase64EmbeddedImagesToLocalImages()
        {
            for (int i = 0; i < htmlEditor.Document.Images.Count; i++)
            {
                try
                {
                    ((IHTMLImgElement)(htmlEditor.Document.Images[i].DomElement)).src = SaveToLocalImageUri(i + 1);
                }
                catch (Exception ex)
                {
                    Log.LogError("Exerciseform", "SwitchBase64EmbeddedImagesToLocalImages() exception " + ex.ToString());
                }
            }
            
            int n = 1;
            foreach (HtmlElement element in htmlEditor.Document.All)
            {
                if (element.Style != null && GetBackgroundImage(element.Style) != null)
                {
                    string uri = SaveToLocalBackgroundImageUri(n);
                    UpdateElementBackgroundImageStyle(element, uri);
                    n++;
                 }
            }
        }

        /// <summary>
        /// Rebuilds the style one declaration at a time, keeping each except background-image,
        /// whose value becomes url(url). For "color: red; background-image: url(a.png)" the
        /// appended pieces are ";color : red" and "; background-image: url(" + url + ")".
        /// </summary>
        private void UpdateElementBackgroundImageStyle(HtmlElement element, string url)
        {
            if(element.Style.Length > 0)
            {
                string[] style = element.Style.Split(new char[] { ';' });
                element.Style = "";
                foreach(string s in style)
                {
                    string[] nameValue = s.Split(new char[] { ':' });
                    string name = nameValue[0];
                    string value = "";
                    for (int i=1; i<nameValue.Length; i++)
                        value += ":" + nameValue[i];
                    if(name.Trim().ToLowerInvariant() != "background-image")
                        element.Style += ";" + nameValue[0] + " " + value;
                    else
                        element.Style += ";" + nameValue[0] + ": url(" + url + ")";
                }
            }
        }

        /// <summary>
        /// On a blank page this only switches design mode on. Otherwise it moves the content into a
        /// fresh design-mode page through the system clipboard: select all, copy, write blank over
        /// the document, turn design mode on, select all, paste. This overwrites whatever the user
        /// had on the clipboard. DoEvents lets the browser process the write and focus before the
        /// next command. The change timer starts on both paths, and Save calls this again before
        /// writing.
        /// </summary>
        private void EnableDesignMode()
        {
            if (!ContainsNonEmptyDocument())
            {
                document = (IHTMLDocument2)htmlEditor.Document.DomDocument;
                document.designMode = "On";
                contentCheckTimer.Start();
                return;
            }

            try
            {
                htmlEditor.Select();

                // Initially focus in the DOM
                if (htmlEditor.Document.Body != null)
                    htmlEditor.Document.Body.Focus();

                // Copy available document's contents
                htmlEditor.Document.ExecCommand("SelectAll", false, null);
                htmlEditor.Document.ExecCommand("Copy", false, null);
                // Load the blank page
                htmlEditor.Document.Write(this.blank);


                // Switch the document to designmode
                document = (IHTMLDocument2)htmlEditor.Document.DomDocument;
                document.designMode = "On";

                Application.DoEvents();



                // Select designmode contents of it. to replace with copied content if necessary. ref.http://msdn.microsoft.com/en-us/library/hh801237.aspx
                htmlEditor.Document.ExecCommand("SelectAll", false, null);

                // shift focus into designmode of the document
                if (htmlEditor.Document.Body != null)
                    htmlEditor.Document.Body.Focus();

                Application.DoEvents();

                // Up to six paste attempts, as the counter goes from 5 down to 0, each failure
                // sleeping 100 ms; after the last failure the method continues without the pasted
                // content.
                int pasteTries = 5;
                while (pasteTries >= 0)
                {
                    try
                    {
                        // Paste the copied content over DesignMode content
                        object missing = Missing.Value;
                        ((IWebBrowser2)htmlEditor.ActiveXInstance).ExecWB(OLECMDID.OLECMDID_PASTE,
                            OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref missing, ref missing);

                        break;     // jest escape if possible
                    }
                    catch (Exception ex)        // paste has achived a COM exception when the document is not ready for it.
                    {
                        System.Threading.Thread.Sleep(100);
                        Log.LogError("Exerciseform", "EnableDesignMode() PASTE Exception occured: " + ex.ToString());
                        pasteTries--;
                    }
                }

            }
            catch (Exception e)
            {
                Log.LogError("Exerciseform", "EnableDesignMode() Exception occured: " + e.ToString());
            }
            contentCheckTimer.Start();
        }
        #endregion Event Handlers

        #region Events

        /// <summary>
        /// Two-pass close. The first pass cancels the close, sets the flag, saves and calls Close
        /// again, which re-enters this handler with the flag set; that pass disposes the WebClient
        /// and lets the form close. A controller that sets bClosing beforehand skips the save.
        /// </summary>
        private void ExerciseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            contentCheckTimer.Stop();

            try
            {
                if (!innerbClosing)             //second attempt to close will not stop!
                {
                    innerbClosing = true;
                    e.Cancel = true;
                    // the saving request is given to associated control. it should close all procedures and eventually close this dialog.

                    Save();

                    this.Close();
                    return;
                }
                else if (webClient != null)
                {
                    webClient.Dispose();
                    webClient = null;
                }
            }
            catch (ObjectDisposedException ex)
            {
                Log.LogError("Exerciseform", "ExerciseForm_FormClosing Exception occured: " + ex.ToString());
            }
        }

        /// <summary>
        /// Compares the current DocumentText with the previous tick's copy and raises
        /// WebBrowserContentChanged on a difference. While oldDocument is null, as on the first
        /// tick, it only takes the copy.
        /// </summary>
        private void contentCheckTimer_Tick(object sender, EventArgs e)
        {
            if (oldDocument != null && !oldDocument.Equals(htmlEditor.DocumentText))
                OnWebBrowserContentChanged(e);

            oldDocument = htmlEditor.DocumentText.Clone() as string;
        }
        #endregion Events

        #region Event_Delegates
        /*Syncro*/
        public event StudyContentWindowdelegateSaveRequest m_SaveRequest;
        public event StudyContentWindowdelegateSavingStarted m_SavingStarted;
        public event StudyContentWindowdelegateSavingInProgress m_SavingInProgress;
        public event StudyContentWindowdelegateSavingFinished m_SavingFinished;
        public event StudyContentWindowdelegateGotoBookmark eGotoBookmark;
        public event StudyContentWindowdelegateSetBookmarkLimits eSetBookmarkLimits;
        public event StudyContentWindowdelegateResetLimits eResetLimits;
        public event StudyContentWindowdelegateSetVoiceInsert eSetVoiceInsert;

        public event StudyContentWindowdelegatePlayerPlay ePlayerPlay;
        public event StudyContentWindowdelegatePlayerStop ePlayerStop;
        public event StudyContentWindowdelegatePlayerSpeak ePlayerSpeak;
        public event StudyContentWindowdelegatePlayerPause ePlayerPause;
        public event StudyContentWindowdelegateLessonProgressInfo eLessonProgressInfo;
        public event StudyContentWindowdelegateEnableSubtitles eEnableSubtitles;
        public event StudyContentWindowdelegateDisableSubtitles eDisableSubtitles;
        public event StudyContentWindowdelegateExerciseChanged eExerciseChanged;

        /// <summary>
        /// Raised by contentCheckTimer_Tick at most once per tick, when the page text differs from
        /// the previous tick's.
        /// </summary>
        public event EventHandler WebBrowserContentChanged;

        private void OnWebBrowserContentChanged(EventArgs e)
        {
            EventHandler handler = this.WebBrowserContentChanged;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raised at the end of each browser DocumentCompleted, after design mode and image
        /// rewriting.
        /// </summary>
        public event EventHandler DocumentCompleted;

        private void OnDocumentCompleted(EventArgs e)
        {
            EventHandler handler = this.DocumentCompleted;

            if (handler != null)
                handler(this, e);
        }
        #endregion Event_Delegates

        #region IstudyContentForm_Methods
        public void UnLock()
        {

        }

        // File must be a full path exercise solution xml
        public void OpenContent( String fileXml)
        {
            // Null, empty or about:blank opens the blank template from a temp HTML file and leaves
            // file as it was, so if file is still null a later Save writes to a new temp .xml.
            if (fileXml == null || fileXml == "" || fileXml == "about:blank")
            {
                htmlEditor.Navigate(SavetoHtmlFile(blank));
                return;
            }

            file = fileXml;
            // Holds decoded HTML, not Base64. It stays empty for a path not ending in .xml, and
            // for a file with neither a PridelioContent nor a sanakocontent element.
            string exerciseContentInBase64 = "";

            // Only paths ending in .xml, in any case, are read as packages; any other path opens
            // an empty HTML file.
            if (fileXml.ToLowerInvariant().EndsWith(".xml"))
                exerciseContentInBase64 = LoadHtmlFromXml(fileXml) ?? "";

            UpdateLoadedHtmlStyles(ref exerciseContentInBase64);
            htmlEditor.Navigate(new Uri(SavetoHtmlFile(exerciseContentInBase64)));
        }

        /// <summary>
        /// False for empty text, for text containing the blank template, or for text containing an
        /// empty body, all compared in uppercase. An exception while reading DocumentText is logged
        /// and also gives false.
        /// </summary>
        public  bool ContainsNonEmptyDocument()
        {
            try
            {
                if (htmlEditor.DocumentText == "")
                    return false;

                if (htmlEditor.DocumentText.ToUpperInvariant().Contains(blank.ToUpperInvariant()))
                    return false;

                if (htmlEditor.DocumentText.ToUpperInvariant().Contains(emptyBody.ToUpperInvariant()))
                    return false;
            }
            catch (Exception ex)
            {
                Log.LogError("Exerciseform", "ContainsNonEmptyDocument() exception " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// When the page counts as empty, nothing is written and no save request is raised, though
        /// file still gets a temp path if it had none. Otherwise m_SaveRequest fires with the
        /// package path only after SaveXmlToFile has returned.
        /// </summary>
        public void Save()
        {
            if (file == null)
            {
                String filePath = Path.GetTempPath() + "StudyExercise_" + Path.GetRandomFileName() + ".xml";
                file = filePath;
            }

            if (ContainsNonEmptyDocument())     // If there's any change to save
            {
                EnableDesignMode();     // This allow users to edit any option edited through designer enterface
                // of the excercise as a part of the Exercise edit via controller form.
                SaveXmlToFile();        // Save htmlEditor.DocumentText
                if (m_SaveRequest != null)// Notify the associated control to start saving excercise solution to the database
                    m_SaveRequest(file);
            }
        }

        /// <summary>
        /// Body scroll rectangle recorded at the last DocumentCompleted; empty until a document
        /// with a body has loaded.
        /// </summary>
        public Rectangle ContentSize{ get{return ContentRectangle;} }
        /// <summary>
        /// True until the user moves the window; ExerciseForm_LocationChanged is the only place
        /// that changes it.
        /// </summary>
        public bool ParentAnchor { get { return parentAnchor; } }
        /// <summary>
        /// Setting true makes the next close skip the save step in ExerciseForm_FormClosing.
        /// </summary>
        public bool bClosing { set { innerbClosing = value; } }
        /// <summary>
        /// Moves the window only while it still follows its parent. startUp is set first so the
        /// LocationChanged this assignment causes does not clear parentAnchor.
        /// </summary>
        public Point UpdateAnchorLocation {
            set { if (parentAnchor) { startUp = true; Location = value; } }
        }

        public string StudentName { get { return ""; } set { } }

        #endregion IstudyContentForm_Methods

        #region Abstract Form Draw Methods

        /// <summary>
        /// Explicit implementations forward IStudyContentWindow members to the Form's own, so the
        /// interface reaches the window without exposing the Form type.
        /// </summary>
        FormWindowState IStudyContentWindow.WindowState { get { return WindowState; } set { WindowState = value; } }
        bool IStudyContentWindow.IsDisposed { get { return IsDisposed; } }
        Point IStudyContentWindow.Location { get { return Location; } }
        Size IStudyContentWindow.Size { get { return Size; } }
        Size IStudyContentWindow.ClientSize { get { return ClientSize; } }

        int IStudyContentWindow.Width { set { Width = value; } get { return Width; } }
        int IStudyContentWindow.Height { set { Height = value; } get { return Height; } }

        void IStudyContentWindow.Show() { Show(); }
        void IStudyContentWindow.BringToFront() { BringToFront(); }
        void IStudyContentWindow.Close() { Close(); }

        event FormClosedEventHandler IStudyContentWindow.FormClosed
        {
            add { this.FormClosed += value; }
            remove { this.FormClosed -= value; }
        }

        #endregion Abstract Form Draw Methods

        /// <summary>
        /// The first change after startUp was set is ignored and clears startUp. Any later change
        /// counts as a user move and sets parentAnchor false; nothing in this class sets it back.
        /// </summary>
        private void ExerciseForm_LocationChanged(object sender, EventArgs e)
        {
            if (startUp)
            {
                startUp = false;
                return;
            }

            parentAnchor = false;
        }
    }
}
