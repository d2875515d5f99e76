using System;
using System.IO;
using System.Linq;
using System.Resources;
using StudentLocalization;
using Xunit;

public class LocalizationTests
{
    static string MakeResources()
    {
        string dir = Path.Combine(Path.GetTempPath(), "loc" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Write(Path.Combine(dir, "Strings.resources"), ("Hello", "Hello"), ("Empty", ""));
        Write(Path.Combine(dir, "Strings.de.resources"), ("Hello", "Hallo"));
        Write(Path.Combine(dir, "Strings.en-test.resources"), ("Hello", "test"));
        return dir;
    }

    static void Write(string path, params (string Key, string Value)[] entries)
    {
        using (var writer = new ResourceWriter(path))
            foreach (var e in entries) writer.AddResource(e.Key, e.Value);
    }

    [Fact]
    public void ReadsTheStringsOfTheChosenCultureFromTheResourceFiles()
    {
        var loc = new Localization();
        Assert.True(loc.Init("Strings", MakeResources()));

        Assert.Equal("Hello", loc.GetString("Hello", "default"));
        loc.Culture = "de";
        Assert.Equal("de", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        Assert.Equal("Hallo", loc.GetString("Hello", "default"));
        Assert.Equal(new[] { "de" }, loc.GetAvailableCultures().Select(c => c.Name).ToArray());
    }

    [Fact]
    public void FallsBackToTheDefaultWhereNoTranslationIsFound()
    {
        var loc = new Localization();
        Assert.Equal("default", loc.GetString("Hello", "default"));
        Assert.Null(loc.GetAvailableCultures());
        Assert.False(loc.Init("", "dir"));

        Assert.True(loc.Init("Strings", MakeResources()));
        Assert.Equal("default", loc.GetString("Missing", "default"));
        Assert.Equal("default", loc.GetString("Empty", "default"));
    }
}
