using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pridelio.Licensing;
using Pridelio.Licensing.ServerClientCommon;
using Roundabout;
using SYNEVELCommon;
using Xunit;

public class SeatTests
{
    /// <summary>A client of the classroom server's "License" extension (036's ClientExtension).</summary>
    sealed class Seats : IDisposable
    {
        readonly ConnectivityClient bus = new ConnectivityClient();
        readonly ClientExtension licences;
        readonly BlockingCollection<object> replies = new BlockingCollection<object>();

        public Seats()
        {
            var connected = new ManualResetEventSlim();
            bus.Connected += reconnected => connected.Set();
            licences = new ClientExtension(bus.GetExtensionInterface("License"));
            licences.LicenseResult += (command, swid, license, result, tag) => replies.Add(Tuple.Create(command, license, result));
            licences.LicenseSWIDs += (swids, tag) => replies.Add(swids);
            licences.LicenseSWIDCount += (count, tag) => replies.Add(count);
            bus.Connect("127.0.0.1");
            Assert.True(connected.Wait(10000), "not connected");
        }

        public List<SwidResult> List()
        {
            licences.QueryAvailableSWIDs("list");
            return Reply<List<SwidResult>>();
        }

        public int Free(string swid)
        {
            licences.QueryLicenseCount("count", swid);
            return Reply<SwidResult>().AvailableLicenseCount;
        }

        public Tuple<Command, License, Result> Acquire(string swid)
        {
            licences.AquireLicense(swid, "acquire");
            return Reply<Tuple<Command, License, Result>>();
        }

        public Tuple<Command, License, Result> Release(string swid)
        {
            licences.ReleaseLicense(swid, "release");
            return Reply<Tuple<Command, License, Result>>();
        }

        T Reply<T>()
        {
            Assert.True(replies.TryTake(out object reply, 10000), "no reply");
            return Assert.IsType<T>(reply);
        }

        public void Dispose() => bus.Dispose();
    }

    static BackgroundProgram StartServer()
    {
        Environment.SetEnvironmentVariable("ROUNDABOUT_PORT", BackgroundProgram.FreePort().ToString());
        var server = new BackgroundProgram("ClassroomServer");
        server.WaitForLine("listening");
        return server;
    }

    [Fact]
    public void WithoutLicenceOrTrialSeatsAreRefusedAfterMakeTrialTrialSeatsAreLentAndReclaimed()
    {
        TestMachine.Installed();
        using (StartServer())
        using (var client = new Seats())
        {
            Assert.Empty(client.List());
            Assert.Equal(Result.NoSuchLicense, client.Acquire(ProductCodes.STUDY_1200).Item3);
        }

        Assert.Equal(0, Programs.Start("LicenseActivation", "MAKE_TRIAL").ExitCode);
        // The server reads the licences and the trial when it starts.
        using (StartServer())
        using (var a = new Seats())
        {
            SwidResult trial = a.List().Single(s => s.SWID.StartsWith("S12"));
            Assert.True(trial.IsTrial);
            Assert.Equal(30, trial.TotalLicenseCount);
            Assert.Equal(30, trial.AvailableLicenseCount);

            var lease = a.Acquire(trial.SWID);
            Assert.Equal(Tuple.Create(Command.Lease, Result.Success), Tuple.Create(lease.Item1, lease.Item3));
            Assert.True(lease.Item2.IsTrial);
            trial = a.List().Single(s => s.SWID == trial.SWID);
            Assert.Equal(Tuple.Create(29, 30), Tuple.Create(trial.AvailableLicenseCount, trial.TotalLicenseCount));
            Assert.Equal(Result.Success, a.Release(trial.SWID).Item3);
            Assert.Equal(Result.Fail, a.Release(trial.SWID).Item3);
            Assert.Equal(30, a.Free(trial.SWID));

            a.Acquire(trial.SWID);
            a.Acquire(trial.SWID);
            using (var b = new Seats())
            {
                Assert.Equal(28, b.Free(trial.SWID));
                a.Dispose();
                int free = 0;
                for (int i = 0; i < 50 && free != 30; i++, Thread.Sleep(100))
                    free = b.Free(trial.SWID);
                Assert.Equal(30, free);
            }
        }
    }
}
