using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace Pridelio.ActivationTool.Core
{
    /// <summary>
    /// The activation tool's settings, read from the application settings of the program that
    /// hosts the tool. The licence folder and the installations file are machine-wide; without a
    /// setting they lie under the common application data folder, so every program on the machine
    /// reads the same licences.
    /// </summary>
    internal class ConfigurationHelper
    {
        internal ConfigurationHelper(NameValueCollection settings)
        {
            settings = settings ?? new NameValueCollection();
            string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pridelio");
            LicenseFolder = settings["LicensesFolder"] ?? Path.Combine(dataFolder, "Licenses");
            InstallationsFilePath = settings["InstallationsFilePath"] ?? Path.Combine(dataFolder, "Installations.dat");
            DataExchangeServiceUrl = settings["DataExchangeServiceUrl"];
            // The default result stays off unless a setting turns it on.
            EnableDefaultResult = ReadBool(settings["EnableDefaultResult"]);
            DefaultResult = ReadBool(settings["DefaultResult"]);
            DefaultErrorCode = ReadInt(settings["DefaultErrorCode"]);
            DefaultErrorSubCode = ReadInt(settings["DefaultErrorSubCode"]);
        }

        internal virtual string LicenseFolder { get; private set; }

        internal virtual string InstallationsFilePath { get; private set; }

        internal virtual string DataExchangeServiceUrl { get; private set; }

        internal virtual bool EnableDefaultResult { get; private set; }

        internal virtual bool DefaultResult { get; private set; }

        internal virtual int DefaultErrorCode { get; private set; }

        internal virtual int DefaultErrorSubCode { get; private set; }

        private static bool ReadBool(string value)
        {
            bool result;
            return bool.TryParse(value, out result) && result;
        }

        private static int ReadInt(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
