/*
 * Drives the NVX EDID wrapper through host commands against a local device that keeps its global
 * and per-input EDID names. Start sets the address, user name and password before any call. Each
 * operation reports through events printed as host lines (information, online changes and errors),
 * and the checks read the device's fields to see what the requests changed.
 */
using System.Linq;
using System.Threading;
using Devices;
using SimplHost;
using Xunit;

namespace Tests.TorveTec
{
    /// <summary>024's NVX EDID wrapper, driven as the host drives it, against the NVX web API stand-in (HTTPS).</summary>
    public class NvxEdidTests
    {
        /// <summary>
        /// The device starts on port 0 and the wrapper is pointed at whatever port it got; the
        /// default password is the one the device accepts.
        /// </summary>
        static Host Start(NvxDevice nvx, string password = "secret")
        {
            nvx.Start(0);
            var host = new Host(null);
            host.Execute("new n TorveTec.SimplCrestronNvxEdidManagement");
            host.Execute($"n.IpAddress = 127.0.0.1:{nvx.Port}");
            host.Execute("n.UserName = admin");
            host.Execute($"n.Password = {password}");
            return host;
        }

        [Fact]
        public void ReportsTheDeviceAndSetsGlobalAndInputEdids()
        {
            using var nvx = new NvxDevice();
            var host = Start(nvx);
            host.Execute("n.GetInformation()");
            Assert.NotNull(host.WaitFor("n.NvxInformationReport: NvxInformationEventArgs {Name=NVX-STANDIN, Mode=Transmitter, NumberOfHdmiInputPorts=2, NumberOfDmInputPorts=0}"));
            Assert.NotNull(host.WaitFor("NumberOfGlobalEdidEntries=4, GlobalEdid=DM Default"));
            Assert.NotNull(host.WaitFor("n.DeviceOnlineChanged: DeviceOnlineEventArgs {Online=0}"));
            // Recording the line count lets WaitFor look only at lines printed after the next
            // command, so an earlier Online=0 cannot satisfy it.
            var at = host.Lines.Count;
            host.Execute("n.SetGlobalEdid(4K60 HDR)");
            Assert.NotNull(host.WaitFor("GlobalEdid=4K60 HDR", from: at));
            Assert.NotNull(host.WaitFor("{Online=0}", from: at));
            at = host.Lines.Count;
            host.Execute("n.SetInputEdid(2, Copy of Display)");
            Assert.NotNull(host.WaitFor("{Online=0}", from: at));
            // Input 2 is index 1. The global change set input 1 as well, while input 2 got its own
            // EDID.
            Assert.Equal(("4K60 HDR", "4K60 HDR", "Copy of Display"), (nvx.GlobalEdid, nvx.InputEdid[0], nvx.InputEdid[1]));
            // Two requests in quick succession run one after the other, each on its own session.
            at = host.Lines.Count;
            host.Execute("n.SetGlobalEdid(1080p Stereo)");
            host.Execute("n.SetInputEdid(1, Copy of Display)");
            Assert.True(SpinWait.SpinUntil(() => host.Lines.Skip(at).Count(l => l.Contains("{Online=0}")) >= 2, 10000));
            // l[^2] is the digit before the closing brace of each Online line. "1010" means the
            // first request went online and then offline before the second went online;
            // overlapping sessions would give "1100".
            Assert.Equal("1010", string.Concat(host.Lines.Skip(at).Where(l => l.Contains("{Online=")).Select(l => l[^2])));
            Assert.DoesNotContain(host.Lines.Skip(at), l => l.Contains("ErrorTriggered"));
            Assert.Equal(("1080p Stereo", "Copy of Display", "1080p Stereo"), (nvx.GlobalEdid, nvx.InputEdid[0], nvx.InputEdid[1]));
        }

        [Fact]
        public void UnknownEdidOrInputAndAWrongPasswordRaiseErrors()
        {
            using var nvx = new NvxDevice();
            var host = Start(nvx);
            host.Execute("n.SetGlobalEdid(Nope)");
            Assert.NotNull(host.WaitFor("n.ErrorTriggered: ErrorEventArgs {ErrorMessage=EDID 'Nope' does not exist in the device's EDID table.}"));
            host.Execute("n.SetInputEdid(3, 1080p Stereo)");
            // The device has two HDMI inputs, so port 3 is refused with the valid range in the
            // message.
            Assert.NotNull(host.WaitFor("{ErrorMessage=Input Port '3' is out of range. Select Input port between 1 and 2.}"));
            host.Execute("n.Password = wrong");
            host.Execute("n.GetInformation()");
            // A wrong password fails the connection, and input 1 keeps its starting EDID.
            Assert.NotNull(host.WaitFor("n.ErrorTriggered: ErrorEventArgs {ErrorMessage=Connection failed:"));
            Assert.Equal("DM Default", nvx.InputEdid[0]);
        }
    }
}
