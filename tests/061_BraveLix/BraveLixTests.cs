using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Devices;
using SimplHost;
using Xunit;

namespace Tests.BraveLix
{
    /// <summary>The BraveLix modules (054-060) and their driver (061), driven as the host drives them, against the mixer stand-in.</summary>
    public class BraveLixTests
    {
        /// <summary>
        /// The module is given the same MIXERID as its main. Returns only once the firmware version
        /// shows, which marks the end of the connect exchange, or fails after 10 s.
        /// </summary>
        static Host Connect(int id, Mixer mixer)
        {
            var host = new Host(null);
            host.Execute($"new main UserModuleClass_BRAVELIX_MAIN_V2_2_0 MIXERTYPE=8 MIXERID={id} PORT={mixer.Port} IP=127.0.0.1");
            host.Execute("main.INIT = 1");
            host.Execute("main.CONNECT = 1");
            Assert.NotNull(host.WaitFor("main.FIRMWAREVERSION = V4.12", 10000));
            return host;
        }

        static Mixer StartMixer(List<string> log)
        {
            var mixer = new Mixer();
            // The mixer logs from its own threads, so the list is locked here and where it is
            // read.
            mixer.Log += l => { lock (log) log.Add(l); };
            mixer.Start(0);
            return mixer;
        }

        [Fact]
        public void MainConnectsAndReadsDeviceInfo()
        {
            using var mixer = StartMixer(new List<string>());
            var host = Connect(1, mixer);
            Assert.Contains("main.CONNECTIONSTATE = 2", host.Lines);
            Assert.Contains("main.PROTOVER = 1.0", host.Lines);
            Assert.Contains("main.PARAMSETVER = 1.0", host.Lines);
            Assert.Contains("main.MODELNAME = TF5", host.Lines);
        }

        [Theory]
        [InlineData(2, "UserModuleClass_BRAVELIX_INPUT_V2_2_0", "CHANNELNMBRS=1", "INPUTON", "INPUTLEVEL")]
        [InlineData(3, "UserModuleClass_BRAVELIX_DCA_V2_2_0", "DCANMBRS=1", "DCAON", "DCALEVEL")]
        [InlineData(4, "UserModuleClass_BRAVELIX_MIXBUS_V2_2_0", "MIXBUSNMBRS=1", "MIXBUSON", "MIXBUSLEVEL")]
        [InlineData(5, "UserModuleClass_BRAVELIX_MIXSEND_V2_2_0", "CHANNELNMBRS=1 MIXBUSNR=2", "MIXSENDON", "MIXSENDLEVEL")]
        [InlineData(6, "UserModuleClass_BRAVELIX_MASTER_V2_2_0", "", "MASTERON", "MASTERLEVEL")]
        [InlineData(7, "UserModuleClass_BRAVELIX_MUTEGROUP_V2_2_0", "", "MUTEON", null)]
        public void ModuleSetsTheMixerAndShowsItsReplyAndNotify(int id, string module, string parameters, string on, string level)
        {
            var log = new List<string>();
            using var mixer = StartMixer(log);
            var host = Connect(id, mixer);
            host.Execute($"new m {module} MIXERID={id} {parameters}");
            host.Execute("m.INIT = 1");
            Assert.NotNull(host.WaitFor("m.INITCOMPLETE = 1"));

            host.Execute($"m.{on}[1] = 1");
            Assert.NotNull(host.WaitFor($"m.{on}_FB[1] = 1"));
            string set;
            // The last "<< set" line is what the module sent for ON = 1. Words 2-4 address that
            // parameter, so replaying them with 0 from the mixer side must bring the feedback back
            // to 0.
            lock (log) set = log.Last(l => l.StartsWith("<< set "));
            var w = set.Split(' ');

            // Only lines after this point count, so an earlier "= 0" cannot pass the wait.
            int from = host.Lines.Count;
            mixer.Command($"set {w[2]} {w[3]} {w[4]} 0");
            Assert.NotNull(host.WaitFor($"m.{on}_FB[1] = 0", from: from));

            // The mute group has no level.
            if (level == null) return;
            host.Execute($"m.{level}[1] = -1000");
            // Feedback is an unsigned 16-bit analog, so -1000 shows as 65536 - 1000 = 64536.
            Assert.NotNull(host.WaitFor($"m.{level}_FB[1] = 64536"));
        }

        [Fact]
        public void ModuleOfAMixerThatWasNeverInitialisedReportsOnMsg()
        {
            // No main module exists with MIXERID 9, so the module can only report the error on
            // MSG.
            var host = new Host(null);
            host.Execute("new m UserModuleClass_BRAVELIX_DCA_V2_2_0 MIXERID=9 DCANMBRS=1");
            host.Execute("m.INIT = 1");
            Assert.NotNull(host.WaitFor("m.MSG = Error: Mixer ID didn't exist"));
        }
    }
}
