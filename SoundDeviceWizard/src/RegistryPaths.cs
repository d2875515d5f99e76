/// <summary>
/// The student program's key under HKEY_LOCAL_MACHINE, which the brand names; the wizard reads
/// the keys below it.
/// </summary>
internal static class RegistryPaths
{
    public static string GetSubKeyName()
    {
        return Brand.Brand.RegistryMainPath + "\\";
    }
}
