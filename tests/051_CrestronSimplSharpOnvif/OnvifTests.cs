using System;
using System.IO;
using System.Linq;
using System.Threading;
using Crestron.SimplSharp.Onvif;
using Devices;
using Xunit;

namespace Tests.Onvif
{
    /// <summary>051: the ONVIF client, through the ONVIF library stand-in, against the camera stand-in.</summary>
    public class OnvifTests
    {
        [Fact]
        public void DiscoveryFindsTheCameraThatGivesItsInfoProfilesUrisAndMoves()
        {
            using var camera = new OnvifCamera();
            camera.Start(0);
            // the library's discovery asks the camera addresses listed in this file (in the working directory);
            // the device listener finds the same camera on its own thread while the query runs: it is listed once
            File.WriteAllText("onvif-devices.txt", "127.0.0.1:" + camera.Port + "\n");
            OnvifDiscovery.ListenForDevices = true;
            try { Assert.Equal(eOnvifStatus.Ok, OnvifDiscovery.Query(1)); }
            finally { OnvifDiscovery.ListenForDevices = false; File.Delete("onvif-devices.txt"); }

            var device = OnvifDiscovery.DeviceList.Single(d => d.DeviceUri.Port == camera.Port);
            Assert.Equal("Stand-in", device.Manufacturer);
            Assert.Equal("IPC-1", device.Model);
            Assert.Equal("camera1", device.Hostname);
            Assert.True(device.SupportsPTZ);
            Assert.Equal(new[] { "MainStream", "SubStream" }, device.Profiles.Select(p => p.Name));
            var main = device.Profiles[0];
            Assert.Equal(1920u, main.Width);
            Assert.Equal("rtsp://127.0.0.1:" + camera.Port + "/profile_1", main.StreamUriList.Single().OriginalString);
            Assert.Equal("/snapshot/profile_1.jpg", main.SnapshotUri.AbsolutePath);
            Assert.False(main.StreamsRequireAuthentication);

            Assert.Equal(eOnvifStatus.Ok, main.PTZ.AbsoluteMove(0.5f, -0.25f, 0.1f, 1, 1, 1));
            Assert.Equal(eOnvifStatus.Ok, main.PTZ.Left());
            Thread.Sleep(200);
            Assert.Equal(eOnvifStatus.Ok, main.PTZ.GetStatus(out PTZStatus moving));
            Assert.Equal(MoveStatus.Moving, moving.PanTiltMoveStatus);
            Assert.Equal(eOnvifStatus.Ok, main.PTZ.Stop());
            Assert.Equal(eOnvifStatus.Ok, main.PTZ.GetStatus(out PTZStatus stopped));
            Assert.Equal(MoveStatus.Idle, stopped.PanTiltMoveStatus);
            Assert.InRange(stopped.x, -1f, 0.45f); // Left pans toward negative x, as Down and ZoomOut go negative
            Assert.Equal(-0.25f, stopped.y);
        }

        [Fact]
        public void CameraThatAsksForCredentialsIsReadOnlyWithThem()
        {
            using var camera = new OnvifCamera { UserName = "admin", Password = "secret" };
            camera.Start(0);
            var url = "http://127.0.0.1:" + camera.Port + "/onvif/device_service";

            var anonymous = new OnvifDevice(url);
            Assert.True(anonymous.AuthenticationIsRequired);
            Assert.False(anonymous.DeviceInfoReceived);
            Assert.Empty(anonymous.Profiles);

            var device = new OnvifDevice(url, "admin", "secret");
            Assert.True(device.AuthenticationSucceeded);
            Assert.Equal("Stand-in", device.Manufacturer);
            var main = device.Profiles[0];
            Assert.Equal("rtsp://admin:secret@127.0.0.1:" + camera.Port + "/profile_1", main.StreamUriList.Single().OriginalString);
            Assert.True(main.StreamsRequireAuthentication);
        }
    }
}
