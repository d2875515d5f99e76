/*
 * Runs each license operation the tool offers and reports the outcome in a ValidationResult rather
 * than by throwing. Online flows get license XML from ServiceHelper, validate it through
 * LicenseHelper, write it to disk and register it through InstallationHelper. Online cancellation
 * and uninstallation first back up the affected license bytes and restore them if a later step
 * fails. Most handlers begin by ensuring both storage folders are usable and, on success, fill
 * Licenses from a pass that also drops registry entries whose license no longer verifies. Most
 * handlers copy an ErrorCodeException into the result; other exception types propagate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Pridelio.ActivationTool.Exceptions;
using Pridelio.ActivationTool.Extensions;
using Pridelio.Shared;

namespace Pridelio.ActivationTool.Core
{
    internal class ProcessesHelper
    {
        private readonly ServiceHelper serviceHelper;
        private readonly ConfigurationHelper configurationHelper;
        private readonly InstallationHelper installationHelper;
        private readonly LicenseHelper licenseHelper;
        private readonly ClientMachineIdHelper clientMachineIdHelper;

        internal ProcessesHelper(ServiceHelper serviceHelper, ClientMachineIdHelper clientMachineIdHelper, InstallationHelper installationHelper, LicenseHelper licenseHelper, ConfigurationHelper configurationHelper)
        {
            this.serviceHelper = serviceHelper;
            this.configurationHelper = configurationHelper;
            this.installationHelper = installationHelper;
            this.licenseHelper = licenseHelper;
            this.clientMachineIdHelper = clientMachineIdHelper;
        }

        /// <summary>
        /// Fetches every license the service holds for this machine and these swids, then validates
        /// and stores each one. It then makes the registry's entries for these products exactly the
        /// fetched set, so a local installation of these products that the service no longer
        /// returns drops out of the registry.
        /// </summary>
        internal virtual ValidationResult HandleUpdateLicenses(string[] swids)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.UpdateLicenses);
            try
            {
                CreateDirectoriesAndCheckAccessRights();
                List<int> installationIds = new List<int>();
                ServiceHelper.LicenseInfo[] licenseInfos = serviceHelper.GetAllLicenses(clientMachineIdHelper.GetCMID(), swids);
                foreach (ServiceHelper.LicenseInfo licenseInfo in licenseInfos)
                {
                    //что бы при ошибки парсинга лицензии - возвращать installationId того что не прошел этап парсинга
                    validationResult.InstallationID = licenseInfo.InstallationId;
                    // A parse or verification failure ends the loop. Licenses saved in earlier
                    // iterations stay written and registered, and InstallationID names the one
                    // that failed.
                    XmlDocument xmlLicense = licenseHelper.ParseToValidXmlLicense(licenseInfo.LicenseContent);
                    SaveOrUpdateLicenseAndRegisterInstallation(xmlLicense, licenseInfo.InstallationId);
                    installationIds.Add(licenseInfo.InstallationId);
                }

                // GetAllByIds reads the registry after the loop, so it returns the entries
                // AddOrUpdate has just written, with their current paths.
                installationHelper.SaveAllForProducts(installationHelper.GetAllByIds(installationIds), swids);
                InitDefaultValidationResult(validationResult);
                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            // After a successful run the id set in the loop is cleared, so InstallationID is
            // non-zero only when it identifies a failing license.
            if (validationResult.Result)
                validationResult.InstallationID = 0;
            return validationResult;
        }

        internal virtual ValidationResult HandleActivation(string tokenKey)
        {
            return HandleActivation(tokenKey, LicenseProcessType.Activation);
        }

        /// <summary>
        /// Activation and reactivation share this path and differ only in which service call
        /// produces the license; any other process type leaves the switch and reaches the throw
        /// below.
        /// </summary>
        private ValidationResult HandleActivation(string tokenKey, LicenseProcessType processType)
        {
            switch (processType)
            {
                case LicenseProcessType.Activation:
                case LicenseProcessType.ReActivation:
                    ValidationResult validationResult = CreateValidationResult(processType);
                    try
                    {
                        CreateDirectoriesAndCheckAccessRights();
                        string cmid = clientMachineIdHelper.GetCMID();
                        ServiceHelper.LicenseInfo licenseInfo = processType == LicenseProcessType.Activation ? serviceHelper.ActivateLicense(tokenKey, cmid) : serviceHelper.ReactivateLicense(tokenKey, cmid);
                        //что бы при ошибки парсинга лицензии - возвращать installationId того что не прошел этап парсинга
                        validationResult.InstallationID = licenseInfo.InstallationId;
                        XmlDocument licenseXml = licenseHelper.ParseToValidXmlLicense(licenseInfo.LicenseContent);
                        // Overwrites LicenseFolder/<id>.xml and adds or re-points the registry
                        // entry for that id.
                        SaveOrUpdateLicenseAndRegisterInstallation(licenseXml, licenseInfo.InstallationId);
                        InitDefaultValidationResult(validationResult);
                        validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
                    }
                    catch (ErrorCodeException ex)
                    {
                        validationResult.InitValidationResultFromException(ex);
                    }

                    return validationResult;
            }

            throw new ArgumentNullException("processType", "processType argument should be Activation or ReActivation.");
        }

        internal virtual ValidationResult HandleOfflineActivation()
        {
            return HandleOfflineActivation(LicenseProcessType.Activation);
        }

        /// <summary>
        /// Writes the file first and the registry second, so the entry always carries the path just
        /// written; if saving the registry fails, the new license file remains on disk.
        /// </summary>
        internal virtual void SaveOrUpdateLicenseAndRegisterInstallation(XmlDocument license, int installationId)
        {
            string path = licenseHelper.SaveOrUpdateLicense(license, installationId);
            installationHelper.AddOrUpdate(new Installation(installationId, path));
        }

        /// <summary>
        /// Contacts no service: it reports the fixed code 5/509 together with the licenses that
        /// currently verify.
        /// </summary>
        private ValidationResult HandleOfflineActivation(LicenseProcessType processType)
        {
            ValidationResult validationResult = CreateValidationResult(processType);
            List<string> licensePathes = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            validationResult.ErrorCode = 5;
            validationResult.ErrorSubCode = 509;
            validationResult.Licenses = licensePathes;

            return validationResult;
        }

        internal virtual ValidationResult HandleReactivation(string tokenKey)
        {
            return HandleActivation(tokenKey, LicenseProcessType.ReActivation);
        }

        /// <summary>
        /// Gives the same report as offline activation, with any ErrorCodeException caught into the
        /// result.
        /// </summary>
        internal virtual ValidationResult HandleOfflineReactivation()
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.ReActivation);
            try
            {
                List<string> licensePathes = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
                validationResult.ErrorCode = 5;
                validationResult.ErrorSubCode = 509;
                validationResult.Licenses = licensePathes;
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            return validationResult;
        }

        /// <summary>
        /// Binds each verified, unbound local installation of these products to the given account
        /// and stores the license the service returns. Service codes are copied only when both code
        /// and subcode are non-zero, and with several installations the last such pair wins.
        /// </summary>
        internal virtual ValidationResult HandleBinding(string userEmail, string userPassword, string[] swids)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.Binding);
            try
            {
                CreateDirectoriesAndCheckAccessRights();
                List<Installation> installations = installationHelper.GetAllForProduct(swids);
                foreach (Installation installation in licenseHelper.GetAllValidAndUnboundInstallations(installations))
                {
                    ServiceHelper.LicenseOperationInfo bindingInfo = serviceHelper.BindLicense(userEmail, userPassword, installation.InstallationId, swids);
                    XmlDocument licenseXml = licenseHelper.ParseToValidXmlLicense(bindingInfo.LicenseContent);
                    // Stored under the id the service returns in bindingInfo, not the id that was
                    // sent.
                    SaveOrUpdateLicenseAndRegisterInstallation(licenseXml, bindingInfo.InstallationId);
                    if (bindingInfo.ErrorCode != 0 && bindingInfo.ErrorSubCode != 0)
                    {
                        validationResult.ErrorCode = bindingInfo.ErrorCode;
                        validationResult.ErrorSubCode = bindingInfo.ErrorSubCode;
                    }
                }

                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }

            // Runs after the catch, so when default results are enabled they replace the outcome
            // even after an exception.
            InitDefaultValidationResult(validationResult);
            return validationResult;
        }

        /// <summary>
        /// Cancels the installation that tokenKey maps to for this machine. It backs up the license
        /// bytes, deletes the file and removes the registry entry, and only then cancels on the
        /// server.
        /// </summary>
        internal virtual ValidationResult HandleCancellation(string tokenKey)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.Cancellation);
            try
            {
                CreateDirectoriesAndCheckAccessRights();
                string cmid = clientMachineIdHelper.GetCMID();
                int installationId = serviceHelper.GetInstallationId(tokenKey, cmid);
                List<Installation> installations = installationHelper.GetAll();
                Installation installation = installationHelper.GetOneById(installations, installationId);
                // A token whose installation is not registered locally fails before anything is
                // changed.
                if (installation == null)
                    throw new ErrorCodeException(5, 505);
                //что бы при ошибки парсинга лицензии - возвращать installationId того что не прошел этап парсинга
                validationResult.InstallationID = installation.InstallationId;
                // Taken before any change so the rollback below can rewrite the file exactly as it
                // was.
                byte[] backupData = licenseHelper.FileToBytes(installation.Path);
                try
                {
                    licenseHelper.DeleteXmlLicense(installation.Path);
                    RemoveInstallationIfExist(installations, installation.InstallationId);
                    serviceHelper.CancelLicense(tokenKey, clientMachineIdHelper.GetCMID()); // обязательно удаляем лицензию только в конце так как если локально что то пойдет не так
                    //то что бы при переавтивации удалить локальные лицензии - сервер должен вернуть такую же, т.е. должна остаться запись о какаой либо активации
                }
                catch (ErrorCodeException innerEx)
                {
                    // Rollback re-adds the registry entry and rewrites the saved bytes. If it
                    // succeeds, the original exception is rethrown to the outer catch; if it
                    // fails, a new exception keeps the original codes and joins both messages.
                    try
                    {
                        installationHelper.AddOrUpdate(installation);
                        licenseHelper.SaveOrUpdateLicense(installation.Path, backupData);
                    }
                    catch (ErrorCodeException innerEx2)
                    {
                        throw new ErrorCodeException(innerEx.ErrorCode, innerEx.ErrorSubCode, string.Format(CultureInfo.InvariantCulture, "{0} {1}", innerEx.Message, innerEx2.Message));
                    }
                    throw;
                }

                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            // As in binding, configured defaults are applied after the catch and override an
            // error.
            InitDefaultValidationResult(validationResult);
            return validationResult;
        }

        /// <summary>
        /// Removes one license by installation id using local state only, with no server call, no
        /// backup and no rollback. The file is deleted before the registry entry is removed.
        /// </summary>
        internal virtual ValidationResult HandleOfflineCancellation(int installationId)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.Cancellation);
            try
            {
                CreateDirectoriesAndCheckAccessRights();

                List<Installation> installations = installationHelper.GetAll();
                Installation installation = installationHelper.GetOneById(installations, installationId);
                if (installation == null)
                    throw new ErrorCodeException(5, 505);

                // Set before deletion, so a failure still reports which installation was targeted.
                validationResult.InstallationID = installation.InstallationId;

                licenseHelper.DeleteXmlLicense(installation.Path);
                RemoveInstallationIfExist(installations, installation.InstallationId);

                InitDefaultValidationResult(validationResult);
                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            return validationResult;
        }

        /// <summary>
        /// Removes every installation of these products. It backs up all their license files,
        /// deletes them, drops their registry entries, deletes the registry file if nothing
        /// remains, and finally cancels all licenses for this machine and these swids on the
        /// server. When no installation matches, nothing is deleted and the server is not
        /// contacted.
        /// </summary>
        internal virtual ValidationResult HandleUnistallation(string[] swids)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.Uninstallation);
            try
            {
                CreateDirectoriesAndCheckAccessRights();
                string cmid = clientMachineIdHelper.GetCMID();

                List<Installation> installations = installationHelper.GetAllForProduct(swids);
                if (installations.Count > 0)
                {
                    Dictionary<Installation, byte[]> backupDatas = new Dictionary<Installation, byte[]>();
                    foreach (Installation installation in installations)
                    {
                        // Every backup is read before the first delete, so a single unreadable
                        // file aborts the run with nothing removed.
                        backupDatas.Add(installation, licenseHelper.FileToBytes(installation.Path));
                    }

                    try
                    {
                        foreach (Installation installation in installations) //меняем порядок удаления что бы сохранить целостность системы
                        {
                            licenseHelper.DeleteXmlLicense(installation.Path);
                        }
                        installationHelper.RemoveAll(installations);
                        installations.Clear();
                        // Deletes the registry file only when no installation of any product
                        // remains.
                        installationHelper.ClearIfEmpty();
                        // Runs last, so any local failure above is rolled back before the server
                        // has been asked to cancel anything.
                        serviceHelper.CancelAllLicenses(cmid, swids);
                    }
                    catch (ErrorCodeException firstStepEx)
                    {
                        try
                        {
                            // Rewrites every backed-up file and restores these installations as
                            // the products' registry slice. If that fails, the thrown exception
                            // keeps the first step's codes and joins both messages.
                            RestoreFromBackupData(backupDatas, swids);
                        }
                        catch (ErrorCodeException secondStepEx)
                        {
                            throw new ErrorCodeException(firstStepEx.ErrorCode, firstStepEx.ErrorSubCode, string.Format(CultureInfo.InvariantCulture, "{0} {1}", firstStepEx.Message, secondStepEx.Message));
                        }
                        throw;
                    }
                }

                InitDefaultValidationResult(validationResult);
                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            return validationResult;
        }

        /// <summary>
        /// Files are rewritten before SaveAllForProducts because it reads the swid from the file of
        /// every registered entry. An entry still registered whose file had been deleted would make
        /// that read fail.
        /// </summary>
        private void RestoreFromBackupData(Dictionary<Installation, byte[]> backupData, IEnumerable<string> swids)
        {
            List<Installation> allInstallations = new List<Installation>();
            foreach (Installation installation in backupData.Keys)
            {
                allInstallations.Add(installation);
                licenseHelper.SaveOrUpdateLicense(installation.Path, backupData[installation]);
            }

            installationHelper.SaveAllForProducts(allInstallations, swids);
        }

        /// <summary>
        /// Removes these products' installations using local state only, with no backup or server
        /// call. It deletes each license file, drops all their registry entries in one save and
        /// deletes the registry file if empty. A failed delete stops before the registry changes,
        /// leaving entries whose files may already be gone.
        /// </summary>
        internal virtual ValidationResult HandleOfflineUninstallation(string[] swids)
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.Uninstallation);
            try
            {
                CreateDirectoriesAndCheckAccessRights();

                List<Installation> installations = installationHelper.GetAllForProduct(swids);
                foreach (int installationId in installationHelper.GetAllIds(installations))
                {
                    Installation installation = installationHelper.GetOneById(installations, installationId);
                    if (installation == null)
                        throw new ErrorCodeException(5, 505);

                    licenseHelper.DeleteXmlLicense(installation.Path);
                }

                installationHelper.RemoveAll(installations);
                installations.Clear();
                installationHelper.ClearIfEmpty();
                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }
            InitDefaultValidationResult(validationResult);
            return validationResult;
        }

        /// <summary>
        /// Ensures the folders, then revalidates local licenses and prunes registry entries that
        /// fail, without any server call.
        /// </summary>
        internal virtual ValidationResult HandleGenericValidation()
        {
            ValidationResult validationResult = CreateValidationResult(LicenseProcessType.GenericValidation);
            try
            {
                CreateDirectoriesAndCheckAccessRights();
                validationResult.Licenses = licenseHelper.GetValidXmlLicensePathesAndRemoveInvalidInstallations();
            }
            catch (ErrorCodeException ex)
            {
                validationResult.InitValidationResultFromException(ex);
            }

            return validationResult;
        }

        /// <summary>
        /// Checks the registry folder first, then the license folder; each throws its own
        /// ErrorCodeException on failure, which the calling handler records.
        /// </summary>
        private void CreateDirectoriesAndCheckAccessRights()
        {
            installationHelper.CreateDirectoryAndCheckAccessRights();
            licenseHelper.CreateDirectoryAndCheckAccessRights();
        }

        /// <summary>
        /// Acts only when EnableDefaultResult is set, and then overwrites Result, ErrorCode and
        /// ErrorSubCode with the configured values, whatever happened before.
        /// </summary>
        private void InitDefaultValidationResult(ValidationResult validationResult)
        {
            if (configurationHelper.EnableDefaultResult)
            {
                validationResult.Result = configurationHelper.DefaultResult;
                validationResult.ErrorCode = configurationHelper.DefaultErrorCode;
                validationResult.ErrorSubCode = configurationHelper.DefaultErrorSubCode;
            }
        }

        private ValidationResult CreateValidationResult(LicenseProcessType processType)
        {
            return new ValidationResult { ProcessType = processType };
        }

        /// <summary>
        /// Saves only when an entry was found and removed. It writes the caller's list, read
        /// earlier in the same handler, as the whole registry.
        /// </summary>
        private void RemoveInstallationIfExist(List<Installation> installations, int installationId)
        {
            if (installationHelper.Contains(installations, installationId))
            {
                installationHelper.RemoveIfContains(installations, installationId);
                installationHelper.SaveAll(installations);
            }
        }
    }
}
