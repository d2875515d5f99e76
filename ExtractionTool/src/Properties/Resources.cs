namespace ExtractionTool.Properties
{
    /// <summary>
    /// Strongly typed access to the program's own resources (Resources.resx).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("ExtractionTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon ApplicationIcon
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ApplicationIcon"); }
        }

        internal static string ApplicationName
        {
            get { return ResourceManager.GetString("ApplicationName"); }
        }

        internal static string StringBaseDirectory
        {
            get { return ResourceManager.GetString("StringBaseDirectory"); }
        }

        internal static string StringMonitorPath
        {
            get { return ResourceManager.GetString("StringMonitorPath"); }
        }

        internal static string StringError
        {
            get { return ResourceManager.GetString("StringError"); }
        }

        internal static string StringInformation
        {
            get { return ResourceManager.GetString("StringInformation"); }
        }

        internal static string StringUpper
        {
            get { return ResourceManager.GetString("StringUpper"); }
        }

        internal static string StringExtract
        {
            get { return ResourceManager.GetString("StringExtract"); }
        }

        internal static string StringBack
        {
            get { return ResourceManager.GetString("StringBack"); }
        }

        internal static string StringCancel
        {
            get { return ResourceManager.GetString("StringCancel"); }
        }

        internal static string StringNext
        {
            get { return ResourceManager.GetString("StringNext"); }
        }

        internal static string StringTitle
        {
            get { return ResourceManager.GetString("StringTitle"); }
        }

        internal static string StringArgumentError
        {
            get { return ResourceManager.GetString("StringArgumentError"); }
        }

        internal static string StringSelectValidFile
        {
            get { return ResourceManager.GetString("StringSelectValidFile"); }
        }

        internal static string StringAnyExtractionItem
        {
            get { return ResourceManager.GetString("StringAnyExtractionItem"); }
        }

        internal static string StringOtexistsNotSupported
        {
            get { return ResourceManager.GetString("StringOtexistsNotSupported"); }
        }

        internal static string StringCannotCaptureFromAudioDevice
        {
            get { return ResourceManager.GetString("StringCannotCaptureFromAudioDevice"); }
        }

        internal static string StringSelectAtLeastOneExtractionItem
        {
            get { return ResourceManager.GetString("StringSelectAtLeastOneExtractionItem"); }
        }

        internal static string StringFileExtractionCompleted
        {
            get { return ResourceManager.GetString("StringFileExtractionCompleted"); }
        }

        internal static string StringExtractingCapitalized2
        {
            get { return ResourceManager.GetString("StringExtractingCapitalized2"); }
        }

        internal static string StringStampingXXPercentCompleted
        {
            get { return ResourceManager.GetString("StringStampingXXPercentCompleted"); }
        }
    }
}
