// Stand-in for CultureAndRegionInfoBuilder of the framework's sysglobl.dll, which Mono does not
// ship. Mono cannot load custom cultures, so registering one keeps its definition (name, base
// culture, region) as a file in the machine's Globalization folder, where Windows keeps it too;
// unregistering removes that file.
using System.IO;

namespace System.Globalization
{
    [Flags]
    public enum CultureAndRegionModifiers
    {
        None = 0,
        Neutral = 1,
        Replacement = 2
    }

    public sealed class CultureAndRegionInfoBuilder
    {
        readonly string cultureName;
        string baseCultureName = "";
        string regionName = "";

        public CultureAndRegionInfoBuilder(string cultureName, CultureAndRegionModifiers flags)
        {
            this.cultureName = cultureName ?? throw new ArgumentNullException(nameof(cultureName));
        }

        public void LoadDataFromCultureInfo(CultureInfo previous)
        {
            baseCultureName = previous.Name;
        }

        public void LoadDataFromRegionInfo(RegionInfo previous)
        {
            regionName = previous.Name;
        }

        public void Register()
        {
            string path = DefinitionPath(cultureName);
            if (File.Exists(path))
                throw new InvalidOperationException("The culture " + cultureName + " is already registered.");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new[] { "name=" + cultureName, "base=" + baseCultureName, "region=" + regionName });
        }

        public static void Unregister(string cultureName)
        {
            string path = DefinitionPath(cultureName);
            if (!File.Exists(path))
                throw new ArgumentException("The culture " + cultureName + " is not registered.", nameof(cultureName));
            File.Delete(path);
        }

        static string DefinitionPath(string name)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Globalization");
            return Path.Combine(folder, name + ".nlp");
        }
    }
}
