using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SYNEVEL.FileUtility;
using SYNEVELCommon;
using Xunit;

/// <summary>
/// The file jobs between a tutor's and a student's file utility in one process, on loopback: each
/// owner hands the control packets to the other utility in order on a thread of its own, as the
/// bus carries them between the two machines (through 003); the file data goes over the
/// utilities' own TCP link.
/// </summary>
public class FileJobTests : IDisposable
{
    const string Classroom = "classroom";
    // The multicast group a transfer is given; with a single receiver the data goes over TCP.
    const string Group = "127.0.0.1";
    readonly string root = Path.Combine(Path.GetTempPath(), "FileUtility.Tests-" + Guid.NewGuid().ToString("N"));
    readonly Member tutor, student;

    public FileJobTests()
    {
        tutor = new Member("tutor", Path.Combine(root, "tutor"));
        student = new Member("student", Path.Combine(root, "student"));
        tutor.Peer = student;
        student.Peer = tutor;
    }

    public void Dispose()
    {
        tutor.Util.Close();
        student.Util.Close();
        Directory.Delete(root, true);
    }

    static byte[] Content(int size)
    {
        byte[] data = new byte[size];
        new Random(size).NextBytes(data);
        return data;
    }

    [Fact]
    public void AFileSentToAStudentArrivesWholeInItsFolder()
    {
        byte[] content = Content(5000);
        string file = tutor.Write("handout.bin", content);
        student.Util.Share(Classroom, student.Id, student.Folder, "Handouts", 0);
        student.Expect("shared Handouts");

        tutor.Util.Send(Classroom, student.Id, "Handouts", file, Group, "handout");

        student.Expect("Receive ended handout.bin Completed OK");
        Assert.Equal(content, File.ReadAllBytes(Path.Combine(student.Folder, "handout.bin")));
    }

    [Fact]
    public void AShareIsListedAndAFileFetchedFromIt()
    {
        byte[] content = Content(3000);
        tutor.Write("lesson.txt", content);
        tutor.Util.Share(Classroom, tutor.Id, tutor.Folder, "Lesson", 0);
        tutor.Expect("shared Lesson");

        student.Util.GetShareList(Classroom, tutor.Id);
        student.Expect("shares Lesson");
        student.Util.GetShareFileList(Classroom, tutor.Id, "Lesson");
        student.Expect("files Lesson True lesson.txt");
        student.Util.Get(Classroom, tutor.Id, "Lesson", "lesson.txt", Group, "GetFromShare");

        student.Expect("Receive ended lesson.txt Completed OK");
        Assert.Equal(content, File.ReadAllBytes(Path.Combine(student.Folder, "lesson.txt")));

        // Removed by its name alone, the share is gone from the list.
        tutor.Util.RemoveShare(Classroom, tutor.Id, "Lesson");
        tutor.Expect("unshared Lesson");
        student.Util.GetShareList(Classroom, tutor.Id);
        student.Expect("shares ");
    }

    [Fact]
    public void AWatchedFolderReportsAChangeToItsListener()
    {
        tutor.Util.Share(Classroom, tutor.Id, tutor.Folder, "Lesson", 0);
        tutor.Expect("shared Lesson");
        tutor.Util.WatchFolder(Classroom, tutor.Id, "Lesson");
        tutor.Util.ListenFolder(Classroom, tutor.Id, student.Id, "Lesson");

        // The first look at the folder (every 10 s) reports it, then each change does.
        student.Expect("updated Lesson True");
        tutor.Write("new.txt", Content(10));
        student.Expect("updated Lesson True");

        // A second watched folder still reports after the listener leaves the first.
        string notes = Directory.CreateDirectory(Path.Combine(root, "notes")).FullName;
        tutor.Util.Share(Classroom, tutor.Id, notes, "Notes", 0);
        tutor.Expect("shared Notes");
        tutor.Util.WatchFolder(Classroom, tutor.Id, "Notes");
        tutor.Util.ListenFolder(Classroom, tutor.Id, student.Id, "Notes");
        student.Expect("updated Notes True");
        tutor.Util.RemoveListenFolder(Classroom, tutor.Id, student.Id, "Lesson");
        File.WriteAllBytes(Path.Combine(notes, "new.txt"), Content(10));
        student.Expect("updated Notes True");
    }

    [Fact]
    public void AStudentAbortingAReceiveEndsTheSendWithItsError()
    {
        string file = tutor.Write("big.bin", Content(50000));
        student.Util.Share(Classroom, student.Id, student.Folder, "Handouts", 0);
        student.Expect("shared Handouts");
        student.AbortOnData = true;

        tutor.Util.Send(Classroom, student.Id, "Handouts", file, Group, "handout");

        student.Expect("Receive ended big.bin Aborted OK");
        tutor.Expect("Send Aborted big.bin AllReceiversAborted");
        Assert.False(File.Exists(Path.Combine(student.Folder, "big.bin")));
    }

    /// <summary>One side: its file utility and the owner it reports to.</summary>
    class Member : IFileUtilOwner
    {
        public readonly string Id, Folder;
        public readonly IFileUtil Util;
        public Member Peer;
        public bool AbortOnData;
        readonly BlockingCollection<Action> bus = new BlockingCollection<Action>();
        readonly BlockingCollection<string> notes = new BlockingCollection<string>();

        public Member(string id, string folder)
        {
            Id = id;
            Folder = folder;
            Directory.CreateDirectory(folder);
            Util = new IFileUtil(this);
            new Thread(() => { foreach (Action deliver in bus.GetConsumingEnumerable()) deliver(); }) { IsBackground = true }.Start();
        }

        public string Write(string name, byte[] content)
        {
            string file = Path.Combine(Folder, name);
            File.WriteAllBytes(file, content);
            return file;
        }

        /// <summary>Waits for the note, passing over the others.</summary>
        public void Expect(string note)
        {
            var seen = new List<string>();
            string got;
            while (notes.TryTake(out got, 30000))
            {
                if (got == note)
                    return;
                seen.Add(got);
            }
            Assert.True(false, Id + " got no \"" + note + "\", only: " + string.Join(" | ", seen));
        }

        public int SendData(object classroom, object to, object data, string packetClass)
        {
            Peer.bus.Add(() => Peer.Util.PassData(classroom, to, Id, data));
            return 0;
        }

        public void OnFolderShare(object share, bool removed)
        {
            notes.Add((removed ? "unshared " : "shared ") + ((IShareItem)share).Name);
        }

        public void OnShareListReceived(object classroom, object client, object[] shares)
        {
            notes.Add("shares " + string.Join(",", shares.Select(s => ((IShareItem)s).Name)));
        }

        public void OnFileListReceived(object classroom, object client, string path, object[] files, bool isShare)
        {
            notes.Add("files " + path + " " + isShare + " " + string.Join(",", (files ?? new object[0]).Select(f => ((FileInfo)f).Name)));
        }

        public void OnFolderUpdated(object classroom, object sender, string path, bool isShare)
        {
            notes.Add("updated " + path + " " + isShare);
        }

        /// <summary>As the student program does: a file got from a share is saved in its own
        /// folder, the rest where the transfer says; then the transfer goes on.</summary>
        public void OnStartTransfer(object started)
        {
            IFileTransfer transfer = (IFileTransfer)started;
            string name = Path.GetFileName(transfer.Filename);
            transfer.eventTransferUpdated += e =>
            {
                if (e.Transfer.Status == FileTransferStatus.Aborted || e.Transfer.Status == FileTransferStatus.Completed)
                    notes.Add(e.Transfer.Type + " " + e.Transfer.Status + " " + name + " " + e.Transfer.Error);
                else if (AbortOnData && e.Transfer.ProcessedBytes > 0)
                    e.Transfer.Abort();
            };
            transfer.eventTransferEnded += e => notes.Add(e.Transfer.Type + " ended " + name + " " + e.Transfer.Status + " " + e.Transfer.Error);
            if (transfer.Type == FileTransferType.Receive)
            {
                // 100 kbit/s, slow enough to abort the transfer on its way.
                if (AbortOnData)
                    transfer.MaxRate = 100;
                if ("GetFromShare".Equals(transfer.Tag))
                    transfer.SaveTo = new FileStream(Path.Combine(Folder, name), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                transfer.Continue();
            }
        }
    }
}
