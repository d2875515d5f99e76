// The page engine stand-in's document (see WebBrowser.cs): a page parsed with HtmlAgilityPack. It keeps
// the page's text, its elements and their style attributes; nothing is laid out and no script runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    /// <summary>
    /// What documents and elements share: the node events, which nothing raises as nothing is shown,
    /// and the tree editing that the content windows do not use.
    /// </summary>
    internal abstract class Node : INode
    {
        public IAttributeCollection Attributes { get { throw WebBrowser.Unsupported("Attributes"); } }
        public INodeList ChildNodes { get { throw WebBrowser.Unsupported("ChildNodes"); } }
        public INode FirstChild { get { throw WebBrowser.Unsupported("FirstChild"); } }
        public INode LastChild { get { throw WebBrowser.Unsupported("LastChild"); } }
        public string LocalName { get { throw WebBrowser.Unsupported("LocalName"); } }
        public INode Next { get { throw WebBrowser.Unsupported("Next"); } }
        public IDocument Owner { get { throw WebBrowser.Unsupported("Owner"); } }
        public INode Parent { get { throw WebBrowser.Unsupported("Parent"); } }
        public INode Previous { get { throw WebBrowser.Unsupported("Previous"); } }
        public NodeType Type { get { throw WebBrowser.Unsupported("Type"); } }
        public string Value { get { throw WebBrowser.Unsupported("Value"); } set { throw WebBrowser.Unsupported("Value"); } }
        public IntPtr AccessibleObject { get { throw WebBrowser.Unsupported("AccessibleObject"); } }

        public INode InsertBefore(INode newChild, INode refChild) { throw WebBrowser.Unsupported("InsertBefore"); }
        public INode ReplaceChild(INode newChild, INode oldChild) { throw WebBrowser.Unsupported("ReplaceChild"); }
        public INode RemoveChild(INode child) { throw WebBrowser.Unsupported("RemoveChild"); }
        public INode AppendChild(INode child) { throw WebBrowser.Unsupported("AppendChild"); }
        public void FireEvent(string eventName) { throw WebBrowser.Unsupported("FireEvent"); }
        public void AttachEventHandler(string eventName, EventHandler handler) { throw WebBrowser.Unsupported("AttachEventHandler"); }
        public void DetachEventHandler(string eventName, EventHandler handler) { throw WebBrowser.Unsupported("DetachEventHandler"); }
        public void AttachEventHandler(string eventName, Delegate handler) { throw WebBrowser.Unsupported("AttachEventHandler"); }
        public void DetachEventHandler(string eventName, Delegate handler) { throw WebBrowser.Unsupported("DetachEventHandler"); }

        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnFocus;
        public event NodeEventHandler OnBlur;
    }

    internal class Document : Node, IDocument
    {
        private readonly string url;
        private HtmlDocument page;
        private HtmlNode html;

        public Document(string url, string text)
        {
            this.url = url;
            Parse(text);
        }

        /// <summary>
        /// As a browser does, a page gets an html element and a body when its text has none.
        /// </summary>
        private void Parse(string text)
        {
            page = new HtmlDocument();
            page.LoadHtml(text);
            html = page.DocumentNode.Element("html");
            if (html == null)
            {
                page.LoadHtml("<html><head></head><body>" + text + "</body></html>");
                html = page.DocumentNode.Element("html");
            }
            else if (html.Element("body") == null)
                html.AppendChild(page.CreateElement("body"));
        }

        internal static IElementCollection Collect(IEnumerable<HtmlNode> nodes)
        {
            return new ElementCollection(nodes.Where(n => n.NodeType == HtmlNodeType.Element).Select(n => (IElement)new Element(n)));
        }

        public IElement DocumentElement { get { return new Element(html); } }
        public IElement Body { get { return new Element(html.Element("body")); } }
        public IElementCollection Images { get { return Collect(html.Descendants("img")); } }
        public string Url { get { return url; } }

        /// <summary>
        /// Writing to a loaded page replaces it.
        /// </summary>
        public void Write(string text)
        {
            Parse(text);
        }

        /// <summary>
        /// No script runs here, so no page function is found; a browser answers null for that.
        /// </summary>
        public string InvokeScript(string script)
        {
            return null;
        }

        public IElement Active { get { throw WebBrowser.Unsupported("Active"); } }
        public string ActiveLinkColor { get { throw WebBrowser.Unsupported("ActiveLinkColor"); } set { throw WebBrowser.Unsupported("ActiveLinkColor"); } }
        public IElementCollection Anchors { get { throw WebBrowser.Unsupported("Anchors"); } }
        public IElementCollection Applets { get { throw WebBrowser.Unsupported("Applets"); } }
        public string Background { get { throw WebBrowser.Unsupported("Background"); } set { throw WebBrowser.Unsupported("Background"); } }
        public string BackColor { get { throw WebBrowser.Unsupported("BackColor"); } set { throw WebBrowser.Unsupported("BackColor"); } }
        public string Charset { get { throw WebBrowser.Unsupported("Charset"); } set { throw WebBrowser.Unsupported("Charset"); } }
        public string Cookie { get { throw WebBrowser.Unsupported("Cookie"); } set { throw WebBrowser.Unsupported("Cookie"); } }
        public IDocumentType DocType { get { throw WebBrowser.Unsupported("DocType"); } }
        public string Domain { get { throw WebBrowser.Unsupported("Domain"); } }
        public string ForeColor { get { throw WebBrowser.Unsupported("ForeColor"); } set { throw WebBrowser.Unsupported("ForeColor"); } }
        public IElementCollection Forms { get { throw WebBrowser.Unsupported("Forms"); } }
        public IDOMImplementation Implementation { get { throw WebBrowser.Unsupported("Implementation"); } }
        public string LinkColor { get { throw WebBrowser.Unsupported("LinkColor"); } set { throw WebBrowser.Unsupported("LinkColor"); } }
        public IElementCollection Links { get { throw WebBrowser.Unsupported("Links"); } }
        public IStylesheetList Stylesheets { get { throw WebBrowser.Unsupported("Stylesheets"); } }
        public string Title { get { throw WebBrowser.Unsupported("Title"); } set { throw WebBrowser.Unsupported("Title"); } }
        public string VisitedLinkColor { get { throw WebBrowser.Unsupported("VisitedLinkColor"); } set { throw WebBrowser.Unsupported("VisitedLinkColor"); } }
        public IWindow Window { get { throw WebBrowser.Unsupported("Window"); } }
        public event EventHandler LoadStopped;

        public IAttribute CreateAttribute(string name) { throw WebBrowser.Unsupported("CreateAttribute"); }
        public IElement CreateElement(string tagName) { throw WebBrowser.Unsupported("CreateElement"); }
        public IElement GetElementById(string id) { throw WebBrowser.Unsupported("GetElementById"); }
        public IElement GetElement(int x, int y) { throw WebBrowser.Unsupported("GetElement"); }
        public IElementCollection GetElementsByTagName(string id) { throw WebBrowser.Unsupported("GetElementsByTagName"); }
    }

    internal class Element : Node, IElement
    {
        private readonly HtmlNode node;

        public Element(HtmlNode node)
        {
            this.node = node;
        }

        /// <summary>
        /// Every element inside this one, in page order.
        /// </summary>
        public IElementCollection All { get { return Document.Collect(node.Descendants()); } }
        public string OuterHTML { get { return node.OuterHtml; } set { throw WebBrowser.Unsupported("OuterHTML"); } }

        /// <summary>
        /// The style attribute's text; null when the element has none.
        /// </summary>
        public string Style
        {
            get { return node.GetAttributeValue("style", null); }
            set { node.SetAttributeValue("style", value); }
        }

        // Nothing is laid out, so no element has a scroll extent.
        public int ScrollHeight { get { return 0; } }
        public int ScrollWidth { get { return 0; } }
        public int ScrollLeft { get { return 0; } set { throw WebBrowser.Unsupported("ScrollLeft"); } }
        public int ScrollTop { get { return 0; } set { throw WebBrowser.Unsupported("ScrollTop"); } }

        public IElementCollection Children { get { throw WebBrowser.Unsupported("Children"); } }
        public int ClientWidth { get { throw WebBrowser.Unsupported("ClientWidth"); } }
        public int ClientHeight { get { throw WebBrowser.Unsupported("ClientHeight"); } }
        public int OffsetHeight { get { throw WebBrowser.Unsupported("OffsetHeight"); } }
        public int OffsetWidth { get { throw WebBrowser.Unsupported("OffsetWidth"); } }
        public int OffsetLeft { get { throw WebBrowser.Unsupported("OffsetLeft"); } }
        public int OffsetTop { get { throw WebBrowser.Unsupported("OffsetTop"); } }
        public IElement OffsetParent { get { throw WebBrowser.Unsupported("OffsetParent"); } }
        public string InnerText { get { throw WebBrowser.Unsupported("InnerText"); } set { throw WebBrowser.Unsupported("InnerText"); } }
        public string InnerHTML { get { throw WebBrowser.Unsupported("InnerHTML"); } set { throw WebBrowser.Unsupported("InnerHTML"); } }
        public string OuterText { get { throw WebBrowser.Unsupported("OuterText"); } set { throw WebBrowser.Unsupported("OuterText"); } }
        public int TabIndex { get { throw WebBrowser.Unsupported("TabIndex"); } set { throw WebBrowser.Unsupported("TabIndex"); } }
        public string TagName { get { throw WebBrowser.Unsupported("TagName"); } }
        public bool Disabled { get { throw WebBrowser.Unsupported("Disabled"); } set { throw WebBrowser.Unsupported("Disabled"); } }
        public System.IO.Stream ContentStream { get { throw WebBrowser.Unsupported("ContentStream"); } }

        public IElement AppendChild(IElement child) { throw WebBrowser.Unsupported("AppendChild"); }
        public void Blur() { throw WebBrowser.Unsupported("Blur"); }
        public void Focus() { throw WebBrowser.Unsupported("Focus"); }
        public bool HasAttribute(string name) { throw WebBrowser.Unsupported("HasAttribute"); }
        public string GetAttribute(string name) { throw WebBrowser.Unsupported("GetAttribute"); }
        public IElementCollection GetElementsByTagName(string id) { throw WebBrowser.Unsupported("GetElementsByTagName"); }
        public void ScrollIntoView(bool alignWithTop) { throw WebBrowser.Unsupported("ScrollIntoView"); }
        public void SetAttribute(string name, string value) { throw WebBrowser.Unsupported("SetAttribute"); }
    }

    internal class ElementCollection : CollectionBase, IElementCollection
    {
        public ElementCollection(IEnumerable<IElement> elements)
        {
            foreach (IElement element in elements)
                InnerList.Add(element);
        }

        public IElement this[int index]
        {
            get { return (IElement)InnerList[index]; }
            set { throw WebBrowser.Unsupported("Item"); }
        }

        INode INodeList.this[int index]
        {
            get { return this[index]; }
            set { throw WebBrowser.Unsupported("Item"); }
        }
    }
}
