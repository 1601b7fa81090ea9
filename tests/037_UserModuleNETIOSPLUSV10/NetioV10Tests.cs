/*
 * Runs the NETIO S+ module and its NetIODriver against a local PDU that keeps outlet and input
 * state and logs each request. Start gives the module its USERNAME, PASSWORD and IP parameters,
 * optionally after a command has changed the device, and the module fills its outputs from the
 * device without any press. Pulses on the module's inputs send outlet actions, and GETINFOPDU
 * reads everything again. The driver tests call NetIODriver directly and check what it parsed.
 */
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using Devices;
using NetIO;
using UserModule_NETIO_SPLUS_V1_0;
using Xunit;

namespace Tests
{
    public class NetioV10Tests
    {
        static (NetioPdu, SplusModule) Start(string password = "admin", string onDevice = null)
        {
            var pdu = new NetioPdu();
            // The command runs on the device before it starts, so the module's first read already
            // sees it.
            if (onDevice != null) pdu.Command(onDevice);
            pdu.Start(0);
            var m = new SplusModule(new UserModuleClass_NETIO_SPLUS_V1_0("pdu", "1", CrestronStringEncoding.eEncodingASCII),
                ("USERNAME", "admin"), ("PASSWORD", password), ("IP", "127.0.0.1:" + pdu.Port));
            return (pdu, m);
        }

        [Fact]
        public void Startup_PublishesDeviceMeasuresOutletsAndInputs()
        {
            var (pdu, m) = Start(onDevice: "on 3");
            Assert.Equal("PowerPDU 8QS", m.Out("DEVICEMODEL"));
            Assert.Equal("8", m.Out("DEVICENUMOUTPUTS"));
            Assert.Equal("230", m.Out("GLOBALVOLTAGE"));
            Assert.Equal("130", m.Out("GLOBALCURRENT"));
            Assert.Equal("output_3", m.Out("OUTPUTNAME[3]"));
            Assert.Equal(1, m.Int("POWERFB[3]"));
            Assert.Equal(0, m.Int("POWERFB[1]"));
            Assert.Equal("30", m.Out("LOAD[3]"));
            Assert.Equal("input_2", m.Out("INPUTNAME[2]"));
            Assert.Equal("21", m.Out("INPUTTEMPC[1]"));
            pdu.Dispose();
        }

        [Fact]
        public void OutletActions_ChangeOutletAndFeedback_GetInfoRefreshes()
        {
            var (pdu, m) = Start();
            // Module arrays count from 1 and the device's Outlets count from 0, so POWERON[2] is
            // Outlets[1].
            m.Press("POWERON[2]");
            Assert.Equal(1, pdu.Outlets[1].State);
            Assert.Equal(1, m.Int("POWERFB[2]"));
            m.Press("POWERTOGGLE[2]");
            Assert.Equal(0, m.Int("POWERFB[2]"));
            m.Press("POWERON[5]"); m.Press("POWEROFF[5]");
            Assert.Equal(0, pdu.Outlets[4].State);
            Assert.Equal(0, m.Int("POWERFB[5]"));
            pdu.Outlets[3].Delay = 100;
            // With a 100 ms delay on outlet 4, reset turns it off and the feedback shows 0 at
            // once. The outlet comes back on by itself, and the feedback only follows after
            // GETINFOPDU.
            m.Press("POWERON[4]"); m.Press("POWERRESET[4]");
            Assert.Equal(0, m.Int("POWERFB[4]"));
            Assert.True(SplusModule.Until(() => pdu.Outlets[3].State == 1));
            pdu.Command("name 6 Screen");
            // A count above 65535 must come through as its full decimal text.
            pdu.Inputs[0].Count = 70000;
            m.Press("GETINFOPDU");
            Assert.Equal(1, m.Int("POWERFB[4]"));
            Assert.Equal("Screen", m.Out("OUTPUTNAME[6]"));
            Assert.Equal("70000", m.Out("INPUTCOUNT[1]"));
            pdu.Dispose();
        }

        [Fact]
        public void WrongPassword_ReportsNothing()
        {
            var (pdu, m) = Start("wrong");
            m.Press("POWERON[1]");
            m.Press("GETINFOPDU");
            // With the wrong password nothing on the module changes and the outlet stays off.
            Assert.Equal(0, m.Changes);
            Assert.Equal(0, pdu.Outlets[0].State);
            pdu.Dispose();
        }

        [Fact]
        public void Driver_OutletBeyondCountSendsNothing()
        {
            var pdu = new NetioPdu(); pdu.Start(0);
            var log = new List<string>();
            pdu.Log += log.Add;
            var d = new NetIODriver("admin", "admin", "http://127.0.0.1:" + pdu.Port + "/netio.json");
            d.GetInfo();
            // The device has 8 outlets, so the action and the rename for outlet 9 send nothing and
            // only the GetInfo request is logged. GetOutputName counts from 0, so 7 is the last
            // outlet and 8 gives an empty string.
            d.OutputAction(9, 1);
            d.SetNewName(9, "x");
            Assert.Single(log, l => l.StartsWith("<< "));
            Assert.Equal("output_8", d.GetOutputName(7));
            Assert.Equal("", d.GetOutputName(8));
            pdu.Dispose();
        }

        /// <summary>A PDU whose first outlet has metered past 65535 Wh at a fractional power factor and a negative phase.</summary>
        class MeteringPdu : NetioPdu
        {
            /// <summary>
            /// Splices extra fields into the device's JSON in front of every "Load" key and the
            /// "TotalLoad" key, so each outlet and the totals carry them in every reply.
            /// </summary>
            protected override void Handle(System.Net.HttpListenerContext c, string body) =>
                Reply(c, 200, State().Replace("\"Load\":", "\"PowerFactor\":0.95,\"Phase\":-12,\"Energy\":70000,\"Load\":")
                    .Replace("\"TotalLoad\":", "\"OverallPowerFactor\":0.95,\"TotalLoad\":"));
        }

        [Fact]
        public void Driver_KeepsLargeEnergyCountersAndFractionalPowerFactors()
        {
            var pdu = new MeteringPdu(); pdu.Start(0);
            var d = new NetIODriver("admin", "admin", "http://127.0.0.1:" + pdu.Port + "/netio.json");
            d.GetInfo();
            // The parsed values must keep 70000, which is past the 16-bit range, as well as the
            // fraction 0.95 and the negative phase.
            Assert.Equal(70000, d.Pdu.Outputs[0].Energy);
            Assert.Equal(0.95, d.Pdu.Outputs[0].PowerFactor);
            Assert.Equal(-12, d.Pdu.Outputs[0].Phase);
            Assert.Equal(0.95, d.Pdu.GlobalMeasure.OverallPowerFactor);
            pdu.Dispose();
        }
    }
}
