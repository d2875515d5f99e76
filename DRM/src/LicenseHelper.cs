using System;
using System.Collections.Generic;
using Pridelio.Licensing;
using Pridelio.Shared;

namespace DRM
{
    /// <summary>
    /// The licences of this machine for a program that asks once: each call runs one process of
    /// the activation tool through Pridelio.Licensing.LicenseHelper and returns the licences that
    /// passed its checks.
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// The valid local licences of the products.
        /// </summary>
        public static License[] GetLicenses(string[] swids)
        {
            return Run(swids, helper => helper.StartGenericValidationProcess());
        }

        /// <summary>
        /// Updates the products' licences from the web service and returns the valid ones; when
        /// the update fails, the valid local licences.
        /// </summary>
        public static License[] UpdateMyLicenses(params string[] swids)
        {
            bool updated = false;
            License[] licenses = Run(swids, helper => helper.StartUpdateLicenseFromInternet(), result => updated = result.Result);
            return updated ? licenses : GetLicenses(swids);
        }

        /// <summary>
        /// True when a licence is not bound to a user account yet.
        /// </summary>
        public static bool IsUnboundTokensPresent(License[] licenses)
        {
            if (licenses == null)
                return false;
            foreach (License license in licenses)
            {
                if (string.IsNullOrEmpty(license.LicenseUser))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The content identifiers that the licences of the given products unlock.
        /// </summary>
        public static string[] GetContentKeys(License[] licenses, string[] productCodes)
        {
            List<string> keys = new List<string>();
            if (licenses == null)
                return keys.ToArray();
            foreach (License license in licenses)
            {
                if (license.hashList != null && Array.IndexOf(productCodes, license.ProductId) >= 0)
                    keys.AddRange(license.hashList);
            }
            return keys.ToArray();
        }

        private static License[] Run(string[] swids, Action<Pridelio.Licensing.LicenseHelper> start, Action<ValidationResult> onResult = null)
        {
            List<License> found = new List<License>();
            using (Pridelio.Licensing.LicenseHelper helper = new Pridelio.Licensing.LicenseHelper(swids))
            {
                helper.eOnLicensesAvailable += (result, licenses) =>
                {
                    if (onResult != null)
                        onResult(result);
                    foreach (License license in licenses)
                    {
                        if (Array.IndexOf(swids, license.ProductId) >= 0)
                            found.Add(license);
                    }
                };
                start(helper);
            }
            return found.ToArray();
        }
    }
}
