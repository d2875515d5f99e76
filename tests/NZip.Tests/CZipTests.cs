using System;
using System.IO;
using System.Threading;
using NCommon;
using NZip;
using Xunit;

public class CZipTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "nzip" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    // A folder "docs" with a file and a subfolder holding another file.
    private string MakeFolder()
    {
        string docs = Path.Combine(root, "docs");
        Directory.CreateDirectory(Path.Combine(docs, "sub"));
        File.WriteAllText(Path.Combine(docs, "a.txt"), "first");
        File.WriteAllText(Path.Combine(docs, "sub", "b.txt"), "second");
        return docs;
    }

    private void AssertUnzipped(string folder)
    {
        Assert.Equal("first", File.ReadAllText(Path.Combine(folder, "docs", "a.txt")));
        Assert.Equal("second", File.ReadAllText(Path.Combine(folder, "docs", "sub", "b.txt")));
    }

    [Fact]
    public void TheStaticCallsZipAFolderAndUnzipItAgain()
    {
        string zip = Path.Combine(root, "docs.zip");
        Assert.Equal(TError.EcOk, CZip.Zip(zip, null, new[] { MakeFolder() }));
        string output = Path.Combine(root, "out");
        Assert.Equal(TError.EcOk, CZip.UnZip(zip, output));
        AssertUnzipped(output);
    }

    [Fact]
    public void TheThreadedZipAndUnzipReportThroughTheirCallbacks()
    {
        string zip = Path.Combine(root, "docs.zip");
        var done = new AutoResetEvent(false);
        TError result = TError.EcZipFail;
        string reported = null;
        new CZip(zip, null, new[] { MakeFolder() }, (TError e, string file) => { result = e; reported = file; done.Set(); }).AsyncZip();
        Assert.True(done.WaitOne(10000));
        Assert.Equal(TError.EcOk, result);
        Assert.Equal(zip, reported);

        string output = Path.Combine(root, "out");
        result = TError.EcZipFail;
        new CZip(zip, output, null, (TError e) => { result = e; done.Set(); }).AsyncUnZip();
        Assert.True(done.WaitOne(10000));
        Assert.Equal(TError.EcOk, result);
        AssertUnzipped(output);
    }

    [Fact]
    public void AMissingSourceIsReportedAsZipFail()
    {
        Directory.CreateDirectory(root);
        string zip = Path.Combine(root, "missing.zip");
        string missing = Path.Combine(root, "nothing-here");
        Assert.ThrowsAny<Exception>(() => CZip.Zip(zip, null, new[] { missing }));

        var done = new AutoResetEvent(false);
        TError result = TError.EcOk;
        new CZip(zip, null, new[] { missing }, (TError e) => { result = e; done.Set(); }).AsyncZip();
        Assert.True(done.WaitOne(10000));
        Assert.Equal(TError.EcZipFail, result);
    }
}
