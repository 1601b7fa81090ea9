using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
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

            // the listener of the other processors (reached by reflection, as this one is Linux) skips an empty
            // datagram and one that is not XML, and still takes the camera's Hello that follows them
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
            OnvifDevice heard = null;
            using var added = new ManualResetEventSlim();
            QueryEventHandler onAdded = e => { if (e.Device?.DeviceUri.Host == "localhost") { heard = e.Device; added.Set(); } };
            OnvifDiscovery.QueryEvent += onAdded;
            typeof(OnvifDiscovery).GetField("_listenForDevices", hidden).SetValue(null, true);
            typeof(OnvifDiscovery).GetMethod("StartDeviceListenerCeVc4", hidden).Invoke(null, null);
            try
            {
                using var sender = new UdpClient();
                var hello = "<e:Envelope xmlns:e=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:w=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:d=\"http://schemas.xmlsoap.org/ws/2005/04/discovery\">"
                    + "<e:Header><w:Action>http://schemas.xmlsoap.org/ws/2005/04/discovery/Hello</w:Action></e:Header><e:Body><d:Hello><d:Types>dn:NetworkVideoTransmitter</d:Types>"
                    + "<d:XAddrs>http://localhost:" + camera.Port + "/onvif/device_service</d:XAddrs></d:Hello></e:Body></e:Envelope>";
                foreach (var datagram in new[] { "", "not xml", hello })
                    sender.Send(Encoding.UTF8.GetBytes(datagram), datagram.Length, "127.0.0.1", 3702);
                Assert.True(added.Wait(5000));
                Assert.Equal("IPC-1", heard.Model);
            }
            finally
            {
                OnvifDiscovery.QueryEvent -= onAdded;
                typeof(OnvifDiscovery).GetMethod("StopDeviceListenerCeVc4", hidden).Invoke(null, null);
            }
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
