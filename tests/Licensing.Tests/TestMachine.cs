using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SYNEVELCommon;

/// <summary>
/// The machine the licensing programs see here: HKEY_LOCAL_MACHINE (Mono keeps it under
/// $MONO_REGISTRY_PATH, read once at the first registry access) and the home folder (the day logs)
/// are folders of these tests. They are set before anything touches the registry; the programs
/// that the tests start inherit them.
/// </summary>
static class TestMachine
{
    static readonly string Root = Path.Combine(Path.GetTempPath(), "Licensing.Tests-" + Guid.NewGuid().ToString("N"));
    static readonly string LogFolder = Path.Combine(Root, "home", ".local", "share", "LanguageLab", "Logs", "System");

    static TestMachine()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
    }

    public static string Folder(string name)
    {
        return Directory.CreateDirectory(Path.Combine(Root, name + Guid.NewGuid().ToString("N"))).FullName;
    }

    /// <summary>
    /// The machine as the installer leaves it: the Study key (with IsUpgrade when given), no trial
    /// marker, no logs.
    /// </summary>
    public static void Installed(int? isUpgrade = null)
    {
        Registry.LocalMachine.DeleteSubKeyTree(SYNEVELCommonDefs.GetBrandRegistryRoot(), false);
        using (RegistryKey study = Registry.LocalMachine.CreateSubKey(SYNEVELCommonDefs.GetStudyRegistryRoot()))
            if (isUpgrade.HasValue)
                study.SetValue("IsUpgrade", isUpgrade.Value, RegistryValueKind.DWord);
        if (Directory.Exists(LogFolder))
            Directory.Delete(LogFolder, true);
    }

    /// <summary>Everything logged under the log id.</summary>
    public static string Log(string id)
    {
        return Directory.Exists(LogFolder)
            ? string.Concat(Directory.GetFiles(LogFolder, id + "_*.log").Select(File.ReadAllText))
            : "";
    }
}
