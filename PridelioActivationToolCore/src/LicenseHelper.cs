/*
 * Reads, validates, writes and deletes license XML files kept in
 * ConfigurationHelper.LicenseFolder, one file per installation id. A license counts as valid only
 * when it parses as XML, its signature passes XmlRsaManager and its license/cmid text equals the
 * machine id from ClientMachineIdHelper. GetValidXmlLicensePathesAndRemoveInvalidInstallations
 * applies these checks to the registry kept by InstallationHelper: it checks the file of every
 * registered installation, drops failing entries from the registry and returns the paths of the
 * rest. Storage failures become ErrorCodeException with a subcode per operation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Pridelio.ActivationTool.Exceptions;

namespace Pridelio.ActivationTool.Core
{
    public class LicenseHelper
    {
        private const string licensePathFormat = "{0}/{1}.xml";

        private readonly LicenseStorage licenseStorage;
        private readonly ConfigurationHelper configurationHelper;
        private readonly XmlRsaManager xmlRsaManager;
        private readonly ClientMachineIdHelper clientMachineIdHelper;
        private readonly InstallationHelper installationsHelper;

        internal LicenseHelper(LicenseStorage licenseStorage, ConfigurationHelper configurationHelper, XmlRsaManager xmlRsaManager, ClientMachineIdHelper clientMachineIdHelper, InstallationHelper installationsHelper)
        {
            this.licenseStorage = licenseStorage;
            this.configurationHelper = configurationHelper;
            this.xmlRsaManager = xmlRsaManager;
            this.clientMachineIdHelper = clientMachineIdHelper;
            this.installationsHelper = installationsHelper;
        }

        /// <summary>
        /// Only registry entries are removed; the license files of invalid installations stay on
        /// disk. Example: with registered ids {1, 2, 3} where only 2's file verifies, 1 and 3 leave
        /// the registry and 2's path is returned. The removal runs even when no entry is valid,
        /// which saves an empty registry.
        /// </summary>
        internal virtual List<string> GetValidXmlLicensePathesAndRemoveInvalidInstallations()
        {
            List<Installation> installations = installationsHelper.GetAll();
            List<Installation> validInstallations = GetAllValidInstallations(installations);
            installationsHelper.RemoveAll(installationsHelper.GetAllFromListExcept(installations, validInstallations));
            if (validInstallations == null || validInstallations.Count <= 0)
                return new List<string>();

            return installationsHelper.GetPathes(validInstallations);
        }

        /// <summary>
        /// Wraps every failure into subcode 501, including an ErrorCodeException from the storage.
        /// </summary>
        internal virtual byte[] FileToBytes(string path)
        {
            try
            {
                return licenseStorage.ReadAllBytes(path);
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5, 501, "Can not read license.", ex);
            }
        }

        /// <summary>
        /// Writes the document's OuterXml to LicenseFolder/&lt;id&gt;.xml, overwriting any earlier
        /// license for the same id, and returns that path for the registry. Example: folder "lic"
        /// and id 42 give "lic/42.xml".
        /// </summary>
        internal virtual string SaveOrUpdateLicense(XmlDocument license, int instalationId)
        {
            try
            {
                string licensePath = BuildLicensePath(instalationId);
                licenseStorage.WriteAllText(licensePath, license.OuterXml);
                return licensePath;
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5, 517, "Can not save license.", ex);
            }
        }

        /// <summary>
        /// Writes raw bytes to a given path; ProcessesHelper uses it to put backed-up content back.
        /// </summary>
        internal virtual void SaveOrUpdateLicense(string path, byte[] licenseBytes)
        {
            try
            {
                licenseStorage.WriteAllBytes(path, licenseBytes);
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5, 517, "Can not save license.", ex);
            }
        }

        /// <summary>
        /// A missing file is an error too: the plain exception thrown for it is caught just below
        /// and reported with the same subcode as a failed delete.
        /// </summary>
        internal virtual void DeleteXmlLicense(string path)
        {
            try
            {
                if (licenseStorage.Exists(path))
                    licenseStorage.Delete(path);
                else
                    throw new Exception(string.Concat(path, " not exists."));
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5, 502, "Can not delete license.", ex);
            }
        }

        /// <summary>
        /// Runs three checks in order, each with its own subcode: XML parse, then signature, then
        /// machine id. The order decides which subcode is reported when several checks would fail.
        /// </summary>
        internal virtual XmlDocument ParseToValidXmlLicense(string licenseContent)
        {
            XmlDocument xmlLicense = new XmlDocument();
            try
            {
                xmlLicense.LoadXml(licenseContent);
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5,
                    514,
                    "license has invalid xml", ex);
            }

            if (!xmlRsaManager.VerifyXmlSignature(xmlLicense))
                throw new ErrorCodeException(5,
                    515);

            if (!VerifyCMID(xmlLicense))
                throw new ErrorCodeException(5,
                    512);

            return xmlLicense;
        }

        /// <summary>
        /// A missing or empty cmid element yields null and fails; otherwise the text must match the
        /// machine id exactly, by ordinal comparison.
        /// </summary>
        internal virtual bool VerifyCMID(XmlDocument xmlLicense)
        {
            string cmid = GetXmlLicenseElementValue(xmlLicense, "cmid");
            return cmid != null && cmid == clientMachineIdHelper.GetCMID();
        }

        /// <summary>
        /// Unbound means the license has no user text, so bound is passed as false to the filter
        /// below.
        /// </summary>
        internal List<Installation> GetAllValidAndUnboundInstallations(List<Installation> installations)
        {
            return GetAllValidInstallations(installations, false);
        }

        /// <summary>
        /// A missing installationid element gives null, and int.Parse throws on it just as it does
        /// on non-integer text; both become subcode 513.
        /// </summary>
        internal int GetInstallationId(XmlDocument xmlLicense)
        {
            try
            {
                return int.Parse(GetXmlLicenseElementValue(xmlLicense, "installationid"), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new ErrorCodeException(5,
                   513,
                   "Can not parse installation id.", ex);
            }
        }

        internal virtual void CreateDirectoryAndCheckAccessRights()
        {
            if (!licenseStorage.CreateDirectoryAndCheckAccessRights(configurationHelper.LicenseFolder))
                throw new ErrorCodeException(5, 518);
        }

        private string BuildLicensePath(int installationId)
        {
            return string.Format(licensePathFormat, configurationHelper.LicenseFolder, installationId);
        }

        private string GetUserName(XmlDocument xmlLicense)
        {
            return GetXmlLicenseElementValue(xmlLicense, "user");
        }

        /// <summary>
        /// Selects elementName children of a root element named license and returns the value of
        /// the first match's first child node, which is its text for a simple element. Returns null
        /// when nothing matched or the element has no child.
        /// </summary>
        private string GetXmlLicenseElementValue(XmlDocument xmlLicense, string elementName)
        {
            string elementValue = null;

            XmlNodeList elements = xmlLicense.SelectNodes(string.Format(CultureInfo.InvariantCulture, "license/{0}", elementName));
            if (elements != null && elements.Count > 0 && elements[0].FirstChild != null)
            {
                elementValue = elements[0].FirstChild.Value;
            }

            return elementValue;
        }

        private List<Installation> GetAllValidInstallations(IEnumerable<Installation> installations)
        {
            return GetAllValidInstallations(installations, null);
        }

        /// <summary>
        /// A null bound keeps every verified license, true keeps those with user text, and false
        /// keeps those without. Example: with bound false and an empty user, IsNullOrEmpty is true,
        /// so false != true holds and the installation is kept.
        /// </summary>
        private List<Installation> GetAllValidInstallations(IEnumerable<Installation> installations, bool? bound)
        {
            List<Installation> validInstallations = new List<Installation>();
            foreach (Installation installation in installations)
            {
                try
                {
                    // A read failure drops the installation in the same way as a failed parse or
                    // check.
                    string xmlLicenseText = licenseStorage.ReadAllText(installation.Path);
                    XmlDocument xmlLicense = ParseToValidXmlLicense(xmlLicenseText);
                    if (!bound.HasValue || bound.Value != string.IsNullOrEmpty(GetUserName(xmlLicense)))
                    {
                        validInstallations.Add(installation);
                    }
                }
                catch (Exception) //если парсинг и верификацию не прошла лицензия то пропускать ее
                {
                    continue;
                }
            }
            return validInstallations;
        }
    }
}
