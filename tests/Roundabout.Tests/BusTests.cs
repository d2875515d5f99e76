using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Roundabout;
using SYNEVELCommon;
using Xunit;

public class BusTests
{
    /// <summary>A member of the bus that keeps what reaches it.</summary>
    sealed class Member : IDisposable
    {
        public readonly ConnectivityClient Client = new ConnectivityClient();
        public readonly BlockingCollection<Tuple<int, string>> Received = new BlockingCollection<Tuple<int, string>>();
        public readonly BlockingCollection<int> Left = new BlockingCollection<int>();

        public Member(string address)
        {
            var connected = new ManualResetEventSlim();
            Client.Connected += reconnected => connected.Set();
            Client.DataReceived += (from, data) => Received.Add(Tuple.Create(from.UniqueId, Encoding.UTF8.GetString(data)));
            Client.ClientLeft += client => Left.Add(client.UniqueId);
            Client.Connect(address);
            Assert.True(connected.Wait(10000), "not connected");
        }

        public int Id => Client.Me.UniqueId;

        public void Send(int id, string text, int length)
        {
            Client.SendData(id, Encoding.UTF8.GetBytes(text), length);
        }

        public void Dispose() => Client.Dispose();
    }

    static T Next<T>(BlockingCollection<T> items)
    {
        Assert.True(items.TryTake(out T item, 10000), "nothing arrived");
        return item;
    }

    /// <summary>
    /// A server of its own on a free loopback port, which the bus reads from its setting; the
    /// registry it reads (Mono's HKLM) is a folder beside the tests.
    /// </summary>
    static BackgroundProgram StartServer(params string[] args)
    {
        Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
        var server = new BackgroundProgram("ClassroomServer", args);
        server.WaitForLine("listening");
        return server;
    }

    [Fact]
    public void MembersOfTheServerFoundByNameReachEachOtherAndTheGroupWithTheirSender()
    {
        string name = "Room" + Guid.NewGuid().ToString("N").Substring(0, 8);
        using (StartServer(name))
        {
            var finder = new Finder { Run = true };
            Finder.LookupItem found = null;
            for (int i = 0; i < 100 && found == null; i++, Thread.Sleep(100))
                found = finder.GetServerList().FirstOrDefault(s => s.Name == name);
            finder.Run = false;
            Assert.NotNull(found);

            using (var a = new Member(found.IP.Address.ToString()))
            using (var b = new Member(found.IP.Address.ToString()))
            {
                a.Send(b.Id, "to b, not this", 4);
                Assert.Equal(Tuple.Create(a.Id, "to b"), Next(b.Received));

                byte[] all = Encoding.UTF8.GetBytes("to all");
                a.Client.SendDataToGroup(SYNEVELCommonDefs.SYNEVEL_GROUP_ALL, all, all.Length);
                Assert.Equal(Tuple.Create(a.Id, "to all"), Next(b.Received));
                Assert.Equal(Tuple.Create(a.Id, "to all"), Next(a.Received));
            }
        }
    }

    [Fact]
    public void AMemberLeavingIsSeenByTheOthers()
    {
        using (StartServer())
        using (var a = new Member("127.0.0.1"))
        {
            int id;
            using (var b = new Member("127.0.0.1"))
                id = b.Id;
            Assert.Equal(id, Next(a.Left));
        }
    }

    [Fact]
    public void TheServerRunsUntilStoppedAndLogsWhoJoinsAndLeaves()
    {
        using (var server = StartServer())
        {
            int id;
            using (var a = new Member("127.0.0.1"))
            {
                id = a.Id;
                Assert.Contains("joined: " + id, server.WaitForLine("joined"));
            }
            Assert.Contains("left: " + id, server.WaitForLine("left"));
            Thread.Sleep(500);
            Assert.False(server.HasExited);
        }
    }
}
