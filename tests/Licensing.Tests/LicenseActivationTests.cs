using System;
using System.Globalization;
using CryptoTools;
using Xunit;

public class LicenseActivationTests
{
    [Fact]
    public void MakeTrialWritesTheTrialMarkerOnceAndLogsIt()
    {
        TestMachine.Installed();
        Assert.Null(Crypto.DecryptTrialLicenseFromRegistry());

        Assert.Equal(0, InTimeZone("Etc/GMT+12", "MAKE_TRIAL").ExitCode);
        string marker = Crypto.DecryptTrialLicenseFromRegistry();
        Assert.Equal(DateTime.UtcNow.AddHours(-12).Date, DateTime.Parse(marker, CultureInfo.InvariantCulture));
        Assert.Contains("Trial activated", TestMachine.Log("LicenseActivation.exe"));

        // 26 hours further east it is another day; the marker keeps the first one.
        Assert.Equal(0, InTimeZone("Etc/GMT-14", "make_trial").ExitCode);
        Assert.Equal(marker, Crypto.DecryptTrialLicenseFromRegistry());
    }

    [Fact]
    public void DeactivateAllEndsAtOnceOnAnUpgradeElseRunsTheUninstallationToItsResult()
    {
        TestMachine.Installed(isUpgrade: 1);
        Assert.Equal(0, Programs.Start("LicenseActivation", "DEACTIVATE_ALL", "S1201,S0701").ExitCode);
        Assert.Equal("", TestMachine.Log("LicenseActivation.exe") + TestMachine.Log("ActivationTool"));

        TestMachine.Installed(isUpgrade: 0);
        Assert.Equal(0, Programs.Start("LicenseActivation", "DEACTIVATE_ALL", "S1201,S0701").ExitCode);
        // The tool ran the uninstallation; under Mono the machine id cannot be read (WMI), so it
        // ends with 5/506, and a completed Deactivate ends LicenseActivation whatever its result.
        Assert.Contains("Uninstallation failed (5/506)", TestMachine.Log("ActivationTool"));
        Assert.Contains("Exiting token tool.", TestMachine.Log("LicenseActivation.exe"));
    }

    [Fact]
    public void TheOtherCommandsEndWithoutATrialOrALicenceProcess()
    {
        TestMachine.Installed();
        foreach (string[] args in new[] { new string[0], new[] { "SILENTINSTALL=LicHelper.dll" }, new[] { "/bind" }, new[] { "RESTART_SERVER" } })
            Assert.Equal(0, Programs.Start("LicenseActivation", args).ExitCode);
        Assert.Null(Crypto.DecryptTrialLicenseFromRegistry());
        Assert.Equal("", TestMachine.Log("LicenseActivation.exe") + TestMachine.Log("ActivationTool"));
    }

    static (int ExitCode, string Output) InTimeZone(string zone, string command)
    {
        string own = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", zone);
        try
        {
            return Programs.Start("LicenseActivation", command);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", own);
        }
    }
}
