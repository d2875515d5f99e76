using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using SYNEVEL;
using SYNEVELCommon;
using Xunit;

public class SYNEVELTests
{
    /// <summary>A client that joined the server by name and keeps what reaches it.</summary>
    sealed class Member : IDisposable
    {
        public readonly SYNEVELMultimediaClient Client = new SYNEVELMultimediaClient();
        public readonly BlockingCollection<Tuple<string, string>> Received = new BlockingCollection<Tuple<string, string>>();

        public Member(string server)
        {
            var connected = new ManualResetEventSlim();
            Client.m_eConnected += reconnected => { connected.Set(); return 0; };
            Client.m_eDataReceived += (from, data) => { Received.Add(Tuple.Create(from.ToString(), Encoding.UTF8.GetString(data))); return 0; };
            Assert.Equal(0, Client.Connect(server, "", default(STM.Enums.AddressType)));
            Assert.True(connected.Wait(20000), "not connected");
        }

        public SYNEVELClientAddress Me
        {
            get { SYNEVELClientAddress me = null; Client.WhoAmI(ref me); return me; }
        }

        public void Send(SYNEVELAddressBag to, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            Assert.Equal(0, Client.SendDataTo(to, data, data.Length));
        }

        public void Dispose() => Client.DisConnect();
    }

    static Tuple<string, string> Next(BlockingCollection<Tuple<string, string>> items)
    {
        Assert.True(items.TryTake(out Tuple<string, string> item, 10000), "nothing arrived");
        return item;
    }

    [Fact]
    public void ClientsOfTheServerFoundByNameReachAnAddressAndTheAllGroupWithTheirSender()
    {
        string name = "Room" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
        using (var server = new BackgroundProgram("ClassroomServer", name))
        {
            server.WaitForLine("listening");
            using (var a = new Member(name))
            using (var b = new Member(name))
            {
                string from = a.Me.ToString();
                Assert.StartsWith(name + ";", from);

                var toB = new SYNEVELAddressBag();
                toB.CCMAdd(b.Me);
                a.Send(toB, "to b");
                Assert.Equal(Tuple.Create(from, "to b"), Next(b.Received));

                var toAll = new SYNEVELAddressBag();
                toAll.CCMAddGroup(SYNEVELCommonDefs.SYNEVEL_GROUP_ALL.ToString());
                a.Send(toAll, "to all");
                Assert.Equal(Tuple.Create(from, "to all"), Next(b.Received));
                Assert.Equal(Tuple.Create(from, "to all"), Next(a.Received));
            }
        }
    }
}
