using System.Globalization;

/// <summary>
/// The wizard's hidden texts by id. Their table is not in the commit and nothing is decoded: a
/// lookup answers with the id itself, which lets the screens open (the registry names then match
/// no key, and a text shows its id).
/// </summary>
internal static class ResourceLookup
{
    public static string GetString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
