/// <summary>
/// The obfuscator's lookup of the program's hidden strings. Its encrypted table is not in the
/// commit and is not rebuilt: an id stands for itself, as text.
/// </summary>
internal static class StringLookup
{
    internal static string ha(int id)
    {
        return id.ToString();
    }
}
