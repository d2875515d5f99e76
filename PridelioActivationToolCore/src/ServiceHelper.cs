/*
 * Wraps the DataExchangeService web service for licence operations. The constructor points the
 * service at the configured URL, routes it through the system proxy as the current user, and sets
 * the account name and password sent with every call. Each call follows one pattern: a null
 * response or an unexpected number of licences becomes ErrorCodeException(5, 511), a response with
 * ResultValue false becomes an ErrorCodeException with the server's codes and message, and any
 * other exception is wrapped as ErrorCodeException(5, 500). Results are copied into the nested
 * LicenseInfo types or into plain installation ids.
 */
using System;
using System.Net;
using Pridelio.ActivationTool.Exceptions;
using Pridelio.ActivationTool.Web.Service;

namespace Pridelio.ActivationTool.Core
{
    class ServiceHelper
    {
        #region Fields

        /// <summary>
        /// One service proxy per helper, shared by all calls.
        /// </summary>
        private readonly DataExchangeService dataExchangeService;
        /// <summary>
        /// Service account name and password, passed as the first two arguments of every service
        /// method; they are separate from the user email and password that BindLicense takes.
        /// </summary>
        private readonly string wsUserName, wsPassword;

        #endregion Fields

        #region Constructors

        internal ServiceHelper(ConfigurationHelper settings)
        {
            this.dataExchangeService = new DataExchangeService(settings.DataExchangeServiceUrl);
            // GetSystemWebProxy uses the system proxy settings, and DefaultNetworkCredentials
            // authenticates to that proxy as the current user.
            this.dataExchangeService.Proxy = WebRequest.GetSystemWebProxy();
            this.dataExchangeService.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            this.wsUserName = "<ws-user-name>";
            this.wsPassword = "<ws-password>";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Expects exactly one licence in the response and returns its content and installation id.
        /// </summary>
        internal virtual LicenseInfo ActivateLicense(string tokenKey, string machineId)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.Activate(this.wsUserName, this.wsPassword, tokenKey, machineId);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                // Zero licences and several licences are both errors, because the result must map
                // to a single licence.
                if (result.Licenses == null || result.Licenses.Length != 1)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                // Rethrowing here keeps the specific codes set above; without this catch, the
                // general catch below would turn them into code 500.
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'Activate' web service method error.", e);
            }
            return new LicenseInfo(result.Licenses[0].License, result.Licenses[0].InstallationID);
        }

        /// <summary>
        /// Same checks and error mapping as ActivateLicense, but through the service's Reactivate
        /// method.
        /// </summary>
        internal virtual LicenseInfo ReactivateLicense(string tokenKey, string machineId)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.Reactivate(this.wsUserName, this.wsPassword, tokenKey, machineId);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null || result.Licenses.Length != 1)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'Reactivate' web service method error.", e);
            }
            return new LicenseInfo(result.Licenses[0].License, result.Licenses[0].InstallationID);
        }

        /// <summary>
        /// Unlike the single-licence methods, this accepts any number of licences, including zero;
        /// only a missing list is an error.
        /// </summary>
        internal virtual LicenseInfo[] GetAllLicenses(string machineId, string[] swids)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.GetAll(this.wsUserName, this.wsPassword, machineId, swids);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'GetAll' web service method error.", e);
            }

            // Entries are copied in response order, so callers get LicenseInfo objects rather than
            // the service's own types.
            LicenseInfo[] licenses = new LicenseInfo[result.Licenses.Length];
            for (int i = 0; i < result.Licenses.Length; i++)
            {
                licenses[i] = new LicenseInfo(result.Licenses[i].License, result.Licenses[i].InstallationID);
            }
            return licenses;
        }

        /// <summary>
        /// Returns only the installation id of the single licence in the response; the licence
        /// content is dropped.
        /// </summary>
        internal virtual int GetInstallationId(string tokenKey, string machineId)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.GetInstallationId(this.wsUserName, this.wsPassword, tokenKey, machineId);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null || result.Licenses.Length != 1)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'GetInstallationId' web service method error.", e);
            }
            return result.Licenses[0].InstallationID;
        }

        /// <summary>
        /// The user email and password identify the account the installation is bound to. The
        /// result keeps the server's ErrorCode and ErrorSubCode even though ResultValue was true,
        /// so callers can inspect them.
        /// </summary>
        internal virtual LicenseOperationInfo BindLicense(string userEmail, string userPassword, int installationId, string[] swids)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.Bind(this.wsUserName, this.wsPassword, userEmail, userPassword, installationId, swids);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null || result.Licenses.Length != 1)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'Bind' web service method error.", e);
            }
            return new LicenseOperationInfo(result.Licenses[0].License, result.Licenses[0].InstallationID, result.ErrorCode, result.ErrorSubCode);

        }

        /// <summary>
        /// Cancels by token and machine id, and returns the installation id of the one licence in
        /// the response.
        /// </summary>
        internal virtual int CancelLicense(string tokenKey, string machineId)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.Cancel(this.wsUserName, this.wsPassword, tokenKey, machineId);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null || result.Licenses.Length != 1)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'Cancel' web service method error.", e);
            }
            return result.Licenses[0].InstallationID;
        }

        /// <summary>
        /// Returns the installation ids of all licences in the response, in response order; three
        /// licences give three ids, and an empty list gives an empty array.
        /// </summary>
        internal virtual int[] CancelAllLicenses(string machineId, string[] swids)
        {
            LicensesResult result;
            try
            {
                result = this.dataExchangeService.CancelAll(this.wsUserName, this.wsPassword, machineId, swids);
                if (result == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
                if (!result.ResultValue)
                {
                    throw new ErrorCodeException(result.ErrorCode, result.ErrorSubCode, result.ErrorMessage);
                }
                if (result.Licenses == null)
                {
                    throw new ErrorCodeException(5, 511);
                }
            }
            catch (ErrorCodeException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ErrorCodeException(5, 500, "'CancelAll' web service method error.", e);
            }
            int[] canceledInstallations = new int[result.Licenses.Length];
            for (int i = 0; i < result.Licenses.Length; i++)
            {
                canceledInstallations[i] = result.Licenses[i].InstallationID;
            }
            return canceledInstallations;
        }

        /// <summary>
        /// Never throws. A service error, a network failure, or a null response (which throws on
        /// ResultValue) all give false.
        /// </summary>
        internal bool CheckConnection()
        {
            try
            {
                return this.dataExchangeService.CheckConnection(this.wsUserName, this.wsPassword).ResultValue;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Immutable pair of licence text and installation id, built from one entry of a service
        /// response.
        /// </summary>
        public class LicenseInfo
        {
            #region Fields

            private readonly string licenseContent;
            private readonly int installationId;

            #endregion Fields

            #region Constructors

            public LicenseInfo(string licenseContent, int installationId)
            {
                this.licenseContent = licenseContent;
                this.installationId = installationId;
            }

            #endregion Constructors

            #region Properties

            public string LicenseContent
            {
                get { return this.licenseContent; }
            }

            public int InstallationId
            {
                get { return this.installationId; }
            }

            #endregion Properties
        }

        /// <summary>
        /// LicenseInfo plus the error code and subcode from the same response; BindLicense returns
        /// it.
        /// </summary>
        public class LicenseOperationInfo : LicenseInfo
        {
            #region Fields

            private readonly int errorCode;
            private readonly int errorSubCode;

            #endregion Fields

            #region Constructors

            public LicenseOperationInfo(string licenseContent, int installationId, int errorCode, int errorSubCode)
                : base(licenseContent, installationId)
            {
                this.errorCode = errorCode;
                this.errorSubCode = errorSubCode;
            }

            #endregion Constructors

            #region Properties

            public int ErrorCode
            {
                get { return this.errorCode; }
            }

            public int ErrorSubCode
            {
                get { return this.errorSubCode; }
            }

            #endregion Properties
        }

        #endregion Methods
    }
}
