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
        static (NetioPdu, ModuleRun) Start(string password = "admin")
        {
            var pdu = new NetioPdu();
            pdu.Start(0);
            var m = new ModuleRun(new UserModuleClass_NETIO_SPLUS_V1_0("pdu", "1", CrestronStringEncoding.eEncodingASCII),
                ("USERNAME", "admin"), ("PASSWORD", password), ("IP", "127.0.0.1:" + pdu.Port));
            return (pdu, m);
        }

        [Fact]
        public void Startup_PublishesDeviceMeasuresOutletsAndInputs()
        {
            var pdu = new NetioPdu(); pdu.Command("on 3"); pdu.Start(0);
            var m = new ModuleRun(new UserModuleClass_NETIO_SPLUS_V1_0("pdu", "1", CrestronStringEncoding.eEncodingASCII),
                ("USERNAME", "admin"), ("PASSWORD", "admin"), ("IP", "127.0.0.1:" + pdu.Port));
            Assert.Equal("PowerPDU 8QS", m.S("DEVICEMODEL"));
            Assert.Equal("8", m.S("DEVICENUMOUTPUTS"));
            Assert.Equal("230", m.S("GLOBALVOLTAGE"));
            Assert.Equal("130", m.S("GLOBALCURRENT"));
            Assert.Equal("output_3", m.S("OUTPUTNAME", 3));
            Assert.Equal(1, m.D("POWERFB", 3));
            Assert.Equal(0, m.D("POWERFB", 1));
            Assert.Equal("30", m.S("LOAD", 3));
            Assert.Equal("input_2", m.S("INPUTNAME", 2));
            Assert.Equal("21", m.S("INPUTTEMPC", 1));
            pdu.Dispose();
        }

        [Fact]
        public void OutletActions_ChangeOutletAndFeedback_GetInfoRefreshes()
        {
            var (pdu, m) = Start();
            m.Push("POWERON", 2);
            Assert.Equal(1, pdu.Outlets[1].State);
            Assert.Equal(1, m.D("POWERFB", 2));
            m.Push("POWERTOGGLE", 2);
            Assert.Equal(0, m.D("POWERFB", 2));
            m.Push("POWERON", 5); m.Push("POWEROFF", 5);
            Assert.Equal(0, pdu.Outlets[4].State);
            Assert.Equal(0, m.D("POWERFB", 5));
            pdu.Outlets[3].Delay = 100;
            m.Push("POWERON", 4); m.Push("POWERRESET", 4);
            Assert.Equal(0, m.D("POWERFB", 4));
            Assert.True(ModuleRun.Until(() => pdu.Outlets[3].State == 1));
            pdu.Command("name 6 Screen");
            m.Push("GETINFOPDU");
            Assert.Equal(1, m.D("POWERFB", 4));
            Assert.Equal("Screen", m.S("OUTPUTNAME", 6));
            pdu.Dispose();
        }

        [Fact]
        public void WrongPassword_ReportsNothing()
        {
            var (pdu, m) = Start("wrong");
            m.Push("POWERON", 1);
            m.Push("GETINFOPDU");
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
            d.OutputAction(9, 1);
            d.SetNewName(9, "x");
            Assert.Single(log, l => l.StartsWith("<< "));
            Assert.Equal("output_8", d.GetOutputName(7));
            Assert.Equal("", d.GetOutputName(8));
            pdu.Dispose();
        }
    }
}
