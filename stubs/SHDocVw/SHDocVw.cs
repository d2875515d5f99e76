// Stands in for the SHDocVw COM interop assembly (IE's WebBrowser object): the members ContentWindow calls.
// On Windows WebBrowser.ActiveXInstance is an IWebBrowser2; Mono's WebBrowser has no ActiveX object and
// throws NotSupportedException there, so nothing implements this interface here.
namespace SHDocVw
{
    /// <summary>
    /// Commands of IWebBrowser2.ExecWB (values as in docobj.h).
    /// </summary>
    public enum OLECMDID
    {
        OLECMDID_PASTE = 13
    }

    /// <summary>
    /// How ExecWB asks the user (values as in docobj.h).
    /// </summary>
    public enum OLECMDEXECOPT
    {
        OLECMDEXECOPT_DONTPROMPTUSER = 2
    }

    public interface IWebBrowser2
    {
        void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut);
    }
}
