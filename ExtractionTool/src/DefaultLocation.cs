using System;
using Microsoft.Win32;
using SYNEVELCommon;

/// <summary>
/// The output folder the user chose last, which MainForm.LoadDefaultLocation gives the pages at
/// the next start: HKCU &lt;Student root&gt;\Config, value ExtractionDefaultLocation.
/// </summary>
internal static class DefaultLocation
{
    /// <summary>
    /// Keeps the folder; registry errors are ignored, as when it is read.
    /// </summary>
    internal static void Save(String dir)
    {
        try
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SYNEVELCommonDefs.GetStudentRegistryRoot() + @"\Config"))
            {
                key.SetValue("ExtractionDefaultLocation", dir);
            }
        }
        catch { }
    }
}
