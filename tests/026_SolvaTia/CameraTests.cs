/*
 * Two xUnit facts drive the camera driver through Host's text commands against a local
 * PanasonicCamera peer on port 80, checking the event lines the host records. The first registers,
 * sends power, preset, movement, focus and tracking commands, and checks both the reported state
 * strings and the peer's own record. The second checks that a camera error is raised and that an
 * unreachable camera is reported. Each fact starts its own peer and host.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.SolvaTia
{
    /// <summary>026's Panasonic AW wrapper, driven as the host drives it, against the camera stand-in on 127.0.0.1:80 (the port the driver names).</summary>
    public class CameraTests
    {
        [Fact]
        public void CommandsReachTheCameraAndItsStateIsReported()
        {
            using var camera = new PanasonicCamera();
            // No port is set on the driver, so the peer listens on 80, the port the driver
            // connects to.
            camera.Start(80);
            var host = new Host(null);
            host.Execute("new c SolvaTia.SimplPanasonicAwSeriesCameraDriver");
            host.Execute("c.IpAddress = 127.0.0.1");
            host.Execute("c.Register()");
            // WaitFor gives null when no matching line turns up, so NotNull fails the fact if the
            // event never comes.
            Assert.NotNull(host.WaitFor("c.ConnectionStatusChanged: SimplUShortEventArgs {Value=5}"));
            Assert.NotNull(host.WaitFor("Title=AW-UE150"));
            host.Execute("c.PowerOff()");
            Assert.NotNull(host.WaitFor("IsPoweredOn=0"));
            host.Execute("c.PowerOn()");
            host.Execute("c.SetPreset(2)");
            host.Execute("c.RecallPreset(2)");
            // Preset 2 is set and recalled, yet the state line is expected to read LastPreset=3,
            // one above the index passed in.
            Assert.NotNull(host.WaitFor("{LastPreset=3,"));
            host.Execute("c.PanTiltSpeed = 10");
            host.Execute("c.Left()");
            host.Execute("c.ZoomIn()");
            host.Execute("c.FocusManual()");
            host.Execute("c.AutoTrackingOn()");
            host.Execute("c.SetAutoTrackingAngleFullBody()");
            host.Execute("c.AutoTrackingStart()");
            Assert.NotNull(host.WaitFor("AutoTrackingAngle=Full Body, AutoTrackingStatus=Tracking"));
            Assert.NotNull(host.WaitFor("IsAutoTrackingOn=1, IsPoweredOn=1, Title=AW-UE150, IsAutoFocusOn=0"));
            // Presets is read under its own lock; the tuple expects preset 2 stored and the peer's
            // recorded speeds of pan 40, tilt 50 and zoom 75 after PanTiltSpeed was set to 10.
            lock (camera.Presets) Assert.Equal((true, 40, 50, 75), (camera.Presets.Contains(2), camera.PanSpeed, camera.TiltSpeed, camera.ZoomSpeed));
            // The change comes from the camera side with no driver command, so this checks that
            // unsolicited state reaches the driver.
            camera.Command("lost");
            Assert.NotNull(host.WaitFor("AutoTrackingStatus=Lost"));
            host.Execute("c.Unregister()");
        }

        [Fact]
        public void CameraErrorsAndAnUnreachableCameraAreReported()
        {
            using var camera = new PanasonicCamera();
            camera.Start(80);
            var host = new Host(null);
            host.Execute("new c SolvaTia.SimplPanasonicAwSeriesCameraDriver");
            host.Execute("c.IpAddress = 127.0.0.1");
            // RecallPreset runs before Register, and the peer is expected to answer preset 7 with
            // an error that the driver raises as ErrorReceived.
            host.Execute("c.RecallPreset(7)");
            Assert.NotNull(host.WaitFor("c.ErrorReceived: SimplStringEventArgs {Value=Camera error eR3}"));
            // Disposing the peer closes its listener, so the Register that follows cannot reach
            // the camera and must report status 2.
            camera.Dispose();
            host.Execute("c.Register()");
            Assert.NotNull(host.WaitFor("c.ConnectionStatusChanged: SimplUShortEventArgs {Value=2}"));
            host.Execute("c.Unregister()");
        }
    }
}
