// Stands in for the mshtml COM interop assembly (IE's HTML document object model): the members ContentWindow
// and Student call. On Windows HtmlDocument.DomDocument and HtmlElement.DomElement hand out these interfaces; Mono's
// WinForms throws NotSupportedException there, so nothing implements them here.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        /// <summary>"On" makes the page editable, "Off" ends that.</summary>
        string designMode { get; set; }
    }

    public interface IHTMLImgElement
    {
        /// <summary>The image's address as the page resolved it.</summary>
        string src { get; set; }
    }

    public interface HTMLAnchorElement
    {
        /// <summary>The link's address as the page resolved it.</summary>
        string href { get; set; }
    }
}
