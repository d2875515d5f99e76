/*
 * Serializable data holders for licensing. License carries the terms of one installed license, and
 * SwidResult carries counts and trial details for one SWID. Both constructors fill every value
 * with a default. License's ToString packs the fields into one line of text.
 */
using System;
namespace Pridelio.Licensing
{
    /// <summary>
    /// Represents a license unit.
    /// </summary>
    [Serializable]
    public class License
    {
        public string ProductId;
        public int InstallationId;
        public bool IsTimeLimited;
        public DateTime ExpirationDate;
        public bool IsUserLimited;
        public int AllowedUsers;
        public string ProductCode;
        public string LicenseUser;
        public string LicenseName;
        public bool IsTrial;
        /// <summary>
        /// Identifier list split from the license content; stays null when none was given.
        /// </summary>
        public string[] hashList;
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int pronounceClientFeature;
        public License()
        {
            // Defaults describe no restriction: no time or user limit, the latest possible expiry
            // and the largest user count, with InstallationId starting at -1.
            ProductId = null;
            InstallationId = -1;
            IsTimeLimited = false;
            ExpirationDate = DateTime.MaxValue;
            IsUserLimited = false;
            AllowedUsers = int.MaxValue;
            IsTrial = false;
            hashList = null;
        }

        /// <summary>
        /// Gets the string represetation of this license.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // HashList shows only the number of identifiers, 0 when the list is null. The date
            // uses the invariant culture, so the text is the same on every locale.
            return "SWID: "+ProductId+ " InstallationId: "+InstallationId.ToString()+ " IsTimeLimited:"+IsTimeLimited.ToString()+
                " ExpirationDate:"+ExpirationDate.ToString(System.Globalization.CultureInfo.InvariantCulture)+ " IsUserLimited:"+IsUserLimited.ToString()+
                " AllowedUsers:"+AllowedUsers.ToString()+ " ProductCode:"+ProductCode +" LicenseUser:"+LicenseUser+ " LicenseName:"+LicenseName+
                "IsTrial: "+IsTrial.ToString()+
                " HashList:"+(hashList!=null? hashList.Length.ToString():"0")+" PronounceCF:"+pronounceClientFeature.ToString();
        }

    }

    /// <summary>
    /// Class to hold SWID's query result
    /// </summary>
    [Serializable]
    public class SwidResult
    {
        #region members

        /// <summary>
        /// SWID's result
        /// </summary>
        public string SWID;

        /// <summary>
        /// Total licenses allowed by this SWID
        /// </summary>
        public int TotalLicenseCount;

        /// <summary>
        /// Available licenses on AcCom
        /// </summary>
        public int AvailableLicenseCount;

        /// <summary>
        /// Is this a trial license?
        /// </summary>
        public bool IsTrial;

        /// <summary>
        /// expire date of trial license
        /// </summary>
        public string ExpireDate;
        #endregion

        /// <summary>
        /// Counts start at -1 and strings at empty rather than null, so the fields can be read
        /// before anything sets them.
        /// </summary>
        public SwidResult()
        {
            SWID = "";
            TotalLicenseCount = -1;
            AvailableLicenseCount = -1;
            IsTrial = false;
            ExpireDate = "";
        }
    }
}
