using System;
using System.Globalization;
using System.IO;
using System.Text;
using CryptoTools;
using Microsoft.Win32;
using SYNEVELCommon;
using Xunit;

public class TrialMarkerTests
{
    // Mono keeps HKEY_LOCAL_MACHINE in files under $MONO_REGISTRY_PATH when it is set (else beside
    // machine.config) and reads the variable once per application domain, at the first registry
    // access. Set here, before anything in this test assembly touches the registry, it puts the
    // marker under the test's own folder; the code still reads the key it always reads.
    static readonly string RegistryRoot = Path.Combine(Path.GetTempPath(), "CryptoTools.Tests-" + Guid.NewGuid().ToString("N"));

    static readonly string OwnZone = Environment.GetEnvironmentVariable("TZ");

    static TrialMarkerTests()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryRoot);
    }

    [Fact]
    public void TheMarkerIsWrittenEncryptedOnceAndItsDateReadBack()
    {
        try
        {
            Assert.Null(Crypto.DecryptTrialLicenseFromRegistry());

            DateTime first = InTimeZone("Etc/GMT+12", () => Crypto.EncryptTrialLicenseAndSaveToRegistry());
            Assert.Equal(first, ReadDate());
            Assert.NotEmpty(Directory.GetFiles(RegistryRoot, "values.xml", SearchOption.AllDirectories));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\Server"))
                Assert.DoesNotContain(first.ToString("d", CultureInfo.InvariantCulture), Encoding.ASCII.GetString((byte[])key.GetValue("Torivilurema")));

            // 26 hours further east it is another calendar day; the marker keeps the first date.
            DateTime later = InTimeZone("Etc/GMT-14", () => Crypto.EncryptTrialLicenseAndSaveToRegistry());
            Assert.NotEqual(first, later);
            Assert.Equal(first, ReadDate());
        }
        finally
        {
            InTimeZone(OwnZone, () => { });
            if (Directory.Exists(RegistryRoot)) Directory.Delete(RegistryRoot, true);
        }
    }

    // The date as its reader (036) takes it: WriteLine's line end stays on the text under Mono ("\n";
    // the code strips only "\r\n"), and DateTime.Parse skips it.
    static DateTime ReadDate()
    {
        return DateTime.Parse(Crypto.DecryptTrialLicenseFromRegistry(), CultureInfo.InvariantCulture);
    }

    // Runs the call with the process clock in the given zone and returns the day it saw.
    static DateTime InTimeZone(string zone, Action call)
    {
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
        call();
        return DateTime.Now.Date;
    }
}
