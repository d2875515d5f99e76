using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Pridelio.ActivationTool;
using Pridelio.ActivationTool.Core;
using Pridelio.ActivationTool.Exceptions;
using Pridelio.Shared;
using Xunit;

public class ActivationToolTests
{
    const string Licence = "<license><swid>S1201</swid><cmid>0</cmid><installationid>7</installationid><user></user></license>";

    [Fact]
    public void SignLicenseSignsTheFileInPlaceWithItsKey()
    {
        string folder = TestMachine.Folder("sign");
        string file = Path.Combine(folder, "licence.xml");
        File.WriteAllText(file, Licence);
        Assert.Equal(0, Programs.Start("SignLicense", file).ExitCode);
        Assert.True(SignedBy(file, SignLicenseKey()));

        Assert.Equal(1, Programs.Start("SignLicense").ExitCode);
        Assert.Equal(2, Programs.Start("SignLicense", Path.Combine(folder, "missing.xml")).ExitCode);
        File.WriteAllText(Path.Combine(folder, "broken.xml"), "<license>");
        Assert.Equal(2, Programs.Start("SignLicense", Path.Combine(folder, "broken.xml")).ExitCode);
    }

    /// <summary>
    /// The tool trusts only the vendor's key, which this build does not hold: a licence that
    /// SignLicense signed with its own key and a tampered one are both refused, and generic
    /// validation drops their installations, as it drops a malformed one.
    /// </summary>
    [Fact]
    public void TheToolRefusesLicencesItCannotVerifyAndDropsTheirInstallations()
    {
        string folder = TestMachine.Folder("tool");
        string signed = Path.Combine(folder, "signed.xml");
        File.WriteAllText(signed, Licence);
        Assert.Equal(0, Programs.Start("SignLicense", signed).ExitCode);
        string tampered = Path.Combine(folder, "tampered.xml");
        File.WriteAllText(tampered, File.ReadAllText(signed).Replace("S1201", "S1299"));
        Assert.False(SignedBy(tampered, SignLicenseKey()));

        var settings = new NameValueCollection { { "LicensesFolder", Path.Combine(folder, "Licenses") }, { "InstallationsFilePath", Path.Combine(folder, "Installations.dat") } };
        var configuration = new ConfigurationHelper(settings);
        var installations = new InstallationHelper(configuration, new InstallationStorage());
        var licences = new LicenseHelper(new LicenseStorage(), configuration, new XmlRsaManager(), new ClientMachineIdHelper(), installations);
        Assert.Equal(515, Refusal(() => licences.ParseToValidXmlLicense(File.ReadAllText(signed))));
        Assert.Equal(515, Refusal(() => licences.ParseToValidXmlLicense(File.ReadAllText(tampered))));
        Assert.Equal(514, Refusal(() => licences.ParseToValidXmlLicense("<license>")));

        int id = 0;
        foreach (string content in new[] { File.ReadAllText(signed), File.ReadAllText(tampered), "<license>" })
        {
            string path = Path.Combine(configuration.LicenseFolder, ++id + ".xml");
            licences.SaveOrUpdateLicense(path, Encoding.UTF8.GetBytes(content));
            installations.AddOrUpdate(new Installation(id, path));
        }
        Assert.Equal(3, installations.GetAll().Count);

        var application = new Application();
        using (var tool = ActivationToolForm.CreateActivationToolInstance(application, settings))
            tool.PerformGenericValidation();
        ValidationResult result = Assert.Single(application.Results);
        Assert.Equal(LicenseProcessType.GenericValidation, result.ProcessType);
        Assert.Equal(ProcessStatus.Complete, result.ProcessStatus);
        Assert.True(result.Result);
        Assert.Empty(result.Licenses);
        Assert.Empty(installations.GetAll());
    }

    class Application : IApplicationSharedAction
    {
        public readonly List<ValidationResult> Results = new List<ValidationResult>();
        public void LicenseValidationResult(ValidationResult result) => Results.Add(result);
        public string[] GetSWIDs() => new[] { "S1201" };
    }

    static int Refusal(System.Action parse)
    {
        var error = Assert.Throws<ErrorCodeException>(parse);
        Assert.Equal(5, error.ErrorCode);
        return error.ErrorSubCode;
    }

    // The key pair SignLicense signs with: Mono keeps the machine key container in its own store.
    static RSA SignLicenseKey()
    {
        return new RSACryptoServiceProvider(new CspParameters(1)
        {
            Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.UseExistingKey,
            KeyContainerName = "PRIDELIOLicenseClient",
            KeyNumber = (int)KeyNumber.Signature
        });
    }

    static bool SignedBy(string file, RSA key)
    {
        var document = new XmlDocument { PreserveWhitespace = true };
        document.Load(file);
        var signature = new SignedXml(document);
        signature.LoadXml((XmlElement)document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
        return signature.CheckSignature(key);
    }
}
