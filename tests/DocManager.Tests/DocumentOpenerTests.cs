using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DocManager;
using SYNEVELCommon;
using Xunit;

public class DocumentOpenerTests
{
    // Mono's shell execute runs a document only when the document is a program itself (it does
    // not hand other files to a viewer), so the document here is a small shell script. It writes
    // its pid beside itself, then sleeps.
    static string NewDocument(int seconds)
    {
        string doc = Path.Combine(Path.GetTempPath(), "doc" + Guid.NewGuid().ToString("N") + ".sh");
        File.WriteAllText(doc, "#!/bin/sh\necho $$ > \"$0.pid\"\nexec sleep " + seconds + "\n");
        Programs.Run("chmod", "+x", doc);
        return doc;
    }

    static Dictionary<string, string> State(string name, string value)
    {
        return new Dictionary<string, string> { { name, value } };
    }

    [Fact]
    public void OpensTheDocumentWithItsProgramAndReportsWhenThatProgramEnds()
    {
        string doc = NewDocument(1);
        var opener = new DocumentOpener();
        var closed = new ManualResetEvent(false);
        string closedName = null;
        opener.DocumentClosed += name => { closedName = name; closed.Set(); };

        opener.Open(doc, State(SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_OPENED));

        Assert.True(closed.WaitOne(15000));
        Assert.Equal(doc, closedName);
        Assert.True(File.Exists(doc + ".pid"));
        File.Delete(doc);
        File.Delete(doc + ".pid");
    }

    [Fact]
    public void ClosingWithExitTypeDeleteKillsTheProgramAndDeletesTheDocument()
    {
        string doc = NewDocument(60);
        var opener = new DocumentOpener();
        opener.Open(doc, State(SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_DOCSTATE, SYNEVELCommonDefs.RROBJ_DOCSTATE_NAME_OPENED));
        for (int i = 0; i < 100 && !File.Exists(doc + ".pid"); i++) Thread.Sleep(100);
        Thread.Sleep(500);
        string proc = "/proc/" + File.ReadAllText(doc + ".pid").Trim();
        File.Delete(doc + ".pid");

        opener.Close(doc, State(SYNEVELCommonDefs.RROBJ_DOCCTRL_PROP_EXITTYPE, SYNEVELCommonDefs.RROBJ_DOCEXITTYPE_NAME_DELETE));

        for (int i = 0; i < 100 && (File.Exists(doc) || Directory.Exists(proc)); i++) Thread.Sleep(100);
        Assert.False(File.Exists(doc));
        Assert.False(Directory.Exists(proc));
    }
}
