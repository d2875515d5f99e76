using System.Resources;

namespace Pridelio.ActivationTool.Properties
{
    /// <summary>
    /// The activation tool's texts (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Pridelio.ActivationTool.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static string AskLicenseMessageText { get { return ResourceManager.GetString("AskLicenseMessageText"); } }
        internal static string LicenseValidationMessageText { get { return ResourceManager.GetString("LicenseValidationMessageText"); } }
        internal static string SaveRequestMessageText { get { return ResourceManager.GetString("SaveRequestMessageText"); } }
        internal static string RequestNotSavedMessageText { get { return ResourceManager.GetString("RequestNotSavedMessageText"); } }
        internal static string InstallationIdValidationMessageText { get { return ResourceManager.GetString("InstallationIdValidationMessageText"); } }
        internal static string EnterTokenMessageText { get { return ResourceManager.GetString("EnterTokenMessageText"); } }
        internal static string EnterInstallationIdMessageText { get { return ResourceManager.GetString("EnterInstallationIdMessageText"); } }
        internal static string EnterEmailMessageText { get { return ResourceManager.GetString("EnterEmailMessageText"); } }
        internal static string EnterPasswordMessageText { get { return ResourceManager.GetString("EnterPasswordMessageText"); } }
    }
}
