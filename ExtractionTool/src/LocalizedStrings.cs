/// <summary> 
/// Strongly typed access to the localized resources
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class LocalizedStrings
{
    private static System.Resources.ResourceManager _resourceManager;
    private static System.Globalization.CultureInfo _culture;

    internal LocalizedStrings()
    {
    }

    internal static System.Resources.ResourceManager GetResourceManager()
    {
        if (_resourceManager == null)
        {
            _resourceManager = new System.Resources.ResourceManager(StringLookup.ha(767439969), typeof(LocalizedStrings).Assembly);
        }
        return _resourceManager;
    }

    internal static System.Globalization.CultureInfo GetCulture()
    {
        return _culture;
    }

    internal static void SetCulture(System.Globalization.CultureInfo culture)
    {
        _culture = culture;
    }
}
