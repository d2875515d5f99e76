/*
 * Wraps a file-based ResourceManager for the "StudyLocalization" resource set. Initialize sets the
 * thread's UI culture, builds the manager from a folder, and uses the "LANGUAGE" key as a probe.
 * Until it succeeds, Text returns the caller's default. Text also falls back to the default when
 * the ID is null, when the lookup throws one of the caught exceptions, or when the key is absent.
 * SetCurrentCulture changes only the thread's UI culture, which later GetString calls use to
 * choose a resource file.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Text;
using System.Threading;

namespace PollQuery
{
internal class clsLocalization
{
    /// <summary>
    /// Set only at the end of a successful Initialize. Text checks it before touching RM.
    /// </summary>
    private bool m_Initialized;
    private string m_sCulture;
    private string m_sResourcePath;
    private System.Resources.ResourceManager RM;

    public clsLocalization()
    {
    }
    public bool Initialize(string sCulture, string sResourcePath)
    {
        m_sCulture = sCulture;
        // A null or empty culture falls back to "en".
        if ((m_sCulture == null))
        {
            m_sCulture = "en";
        }
        else if ((m_sCulture.Length == 0))
        {
            m_sCulture = "en";
        }
        m_sResourcePath = sResourcePath;
        // An empty path returns false before the thread culture or RM are touched.
        if ((m_sResourcePath.Length == 0))
        {
            return false;
        }
        try
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(m_sCulture);
            // With no culture argument, GetString resolves against the thread's UI culture set on
            // the line above.
            RM = System.Resources.ResourceManager.CreateFileBasedResourceManager("StudyLocalization", m_sResourcePath, null);
            // A missing or empty LANGUAGE entry counts as no usable resource file, so
            // initialization fails and m_Initialized stays false.
            if (string.IsNullOrEmpty(RM.GetString("LANGUAGE")))
            {
                return false;
            }
        }
        catch (System.ArgumentException d)
        {
            return false;
        }
        catch (System.InvalidOperationException e)
        {
            return false;
        }
        catch (System.Resources.MissingManifestResourceException f)
        {
            return false;
        }
        m_Initialized = true;
        return true;
    }
    public string Text(string sID, string sDefaultText)
    {
        string sRet = "";
        if ((sDefaultText == null))
        {
            sDefaultText = "";
        }
        if ((sID == null))
        {
            return sDefaultText;
        }
        if ((m_Initialized == false))
        {
            return sDefaultText;
        }
        try
        {
            // The result follows whatever culture SetCurrentCulture last applied to the calling
            // thread.
            sRet = RM.GetString(sID);
        }
        catch (System.ArgumentException c)
        {
            sRet = sDefaultText;
        }
        catch (System.InvalidOperationException d)
        {
            sRet = sDefaultText;
        }
        catch (System.Resources.MissingManifestResourceException e)
        {
            sRet = sDefaultText;
        }
        // GetString returns null for a key not found in the resources, so the default is used.
        if ((sRet == null))
        {
            return sDefaultText;
        }
        else
        {
            return sRet;
        }
    }

    public bool SetCurrentCulture(string sValue)
    {
        if ((sValue == null))
        {
            return false;
        }
        // The second argument asks for the user's overridden culture settings. RM is not rebuilt,
        // because the next Text call picks up the new UI culture.
        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(sValue, true);
        m_sCulture = sValue;
        return true;
    }
}
}
