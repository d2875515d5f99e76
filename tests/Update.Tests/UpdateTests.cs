using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Roundabout;
using SYNEVELCommon;
using Update;
using Xunit;

public class UpdateTests
{
    /// <summary>Asks the server's "Update" extension from a member of its own; the events go into the list.</summary>
    sealed class Query : IDisposable
    {
        readonly ConnectivityClient client = new ConnectivityClient();
        readonly UpdateClient update;
        public readonly BlockingCollection<string> Events = new BlockingCollection<string>();

        public Query(string version, string folder)
        {
            var connected = new ManualResetEventSlim();
            client.Connected += reconnected => connected.Set();
            client.Connect("127.0.0.1");
            Assert.True(connected.Wait(10000), "not connected");
            update = new UpdateClient(client.GetExtensionInterface("Update"), version, folder);
            update.eUpdateReceiveStarted += (source, destination) => Events.Add("started " + destination);
            update.eUpdateReceiveFinished += (source, destination) => Events.Add("finished " + destination);
            update.eUpdateReceiveError += (source, destination, error) => Events.Add("error " + destination);
            update.QueryVersionUpdate();
        }

        public string Next(int timeoutMs = 10000) => Events.TryTake(out string e, timeoutMs) ? e : null;

        public void Dispose()
        {
            update.Dispose();
            client.Dispose();
        }
    }

    [Fact]
    public void AnOlderClientGetsTheFileTheSameVersionNothingAndAMissingFileAnError()
    {
        string dir = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(dir);
        try
        {
            // This test and its server keep HKLM in a folder of their own, and the server takes a free loopback port.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());

            // Paths are written the way the update code joins them, with Windows separators (Mono
            // maps them under MONO_IOMAP, as start.sh runs the programs).
            string share = Path.Combine(dir, "share"), older = Path.Combine(dir, "older"), same = Path.Combine(dir, "same");
            Directory.CreateDirectory(share);
            Directory.CreateDirectory(older);
            Directory.CreateDirectory(same);
            File.WriteAllText(share + "\\setup.msi", "new version");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\Update"))
            {
                key.SetValue("UpdatePath", share);
                key.SetValue("UpdateFile", "setup.msi");
            }
            Assert.True(Directory.Exists(Path.Combine(dir, "registry", "LocalMachine")));

            Version serverVersion = AssemblyName.GetAssemblyName(Path.Combine(Programs.Root, "bin", "ClassroomServer.exe")).Version;
            using (var server = new BackgroundProgram("ClassroomServer"))
            {
                server.WaitForLine("listening");

                using (var query = new Query("0.9", older))
                {
                    Assert.Equal("started " + older + "\\setup.msi", query.Next());
                    Assert.Equal("finished " + older + "\\setup.msi", query.Next());
                    Assert.Equal("new version", File.ReadAllText(older + "\\setup.msi"));
                }

                using (var query = new Query(serverVersion.ToString(), same))
                {
                    Assert.Null(query.Next(1500));
                    Assert.False(File.Exists(same + "\\setup.msi"));
                }

                File.Delete(share + "\\setup.msi");
                using (var query = new Query("0.9", older))
                {
                    Assert.Equal("started " + older + "\\setup.msi", query.Next());
                    Assert.Equal("error " + older + "\\setup.msi", query.Next());
                }
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
