/*
 * One fact builds the module around a NetioPdu peer on a free local port, sets login and address,
 * presses INITIALIZE, then renames outlet 2 through the module and checks the new name on both the
 * peer and the module's output.
 */
using Crestron.Logos.SplusObjects;
using Devices;
using UserModule_NETIO_SPLUS_V1_1;
using Xunit;

namespace Tests
{
    public class NetioV11Tests
    {
        [Fact]
        public void Initialize_ThenSetNewName_RenamesOutlet()
        {
            var pdu = new NetioPdu(); pdu.Start(0);
            var m = new SplusModule(new UserModuleClass_NETIO_SPLUS_V1_1("pdu", "1", CrestronStringEncoding.eEncodingASCII));
            Assert.Equal("", m.Out("DEVICEMODEL"));
            m.Set("USERNAME", "admin"); m.Set("PASSWORD", "admin"); m.Set("IP", "127.0.0.1:" + pdu.Port);
            m.Press("INITIALIZE");
            // The device name comes from the peer during INITIALIZE.
            Assert.Equal("netio-standin", m.Out("DEVICENAME"));
            m.Set("NEWNAME[2]", "Projector");
            m.Press("SETNEWNAME[2]");
            // Module indexes start at 1 and the peer's Outlets at 0, so outlet [2] is Outlets[1].
            Assert.Equal("Projector", pdu.Outlets[1].Name);
            Assert.Equal("Projector", m.Out("OUTPUTNAME[2]"));
            pdu.Dispose();
        }
    }
}
