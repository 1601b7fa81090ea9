// Stand-in for the processor's AutoUpdate engine (a firmware process) at the other end of the API's named queues
// for one application (reads AU_FROM_API_APPnn_QUEUE, writes AU_TO_API_APPnn_QUEUE). It holds every setting from its
// start (empty text, 0, off, no time) and its state, answers the API's start sync with all of them, stores each
// setting it is sent and sends it back (so the API raises its change event), answers queries, and on CheckNow (and
// ForceUpdate) reports the check's time and status. There is no update server here: no update is ever found,
// downloaded or sent to devices, so a cancel completes at once and the generated device lists are empty.
using System;
using System.Collections.Generic;
using System.Text;
using Crestron.AutoUpdateInterface;
using Crestron.Infrastructure;
using Crestron.SimplSharp.AutoUpdate;

namespace StandIns
{
    public class AutoUpdateEngine : IDisposable
    {
        const uint Query = (uint)AutoUpdateMessageFlags.NoNotification;

        readonly CresMsgQ _fromApi, _toApi;
        readonly CresMsgQMessage _message = new CresMsgQMessage();
        readonly Dictionary<AutoUpdateMessageTypes, byte[]> _settings = new Dictionary<AutoUpdateMessageTypes, byte[]>();
        readonly uint _appNumber;
        eAutoUpdateState _state = eAutoUpdateState.UpdateInitialized;

        /// <summary>Each message received, by type, for the console and the tests.</summary>
        public event Action<string> Log;

        public AutoUpdateEngine(uint appNumber)
        {
            _appNumber = appNumber;
            foreach (var type in new[] { AutoUpdateMessageTypes.Enable, AutoUpdateMessageTypes.PollIntervalTime,
                AutoUpdateMessageTypes.VerifySignature, AutoUpdateMessageTypes.DisAllowDowngrade })
                _settings[type] = Message(type, 0, new byte[4]);
            foreach (var type in new[] { AutoUpdateMessageTypes.ManifestUrl, AutoUpdateMessageTypes.RemoteServerLoginName,
                AutoUpdateMessageTypes.RemoteServerLoginPassword, AutoUpdateMessageTypes.PluginCatalogUrl,
                AutoUpdateMessageTypes.DeviceConnectUsername, AutoUpdateMessageTypes.DeviceConnectPassword })
                _settings[type] = Message(type, 0, new byte[0]);
            // The API keeps the discovery time's hour and minute in the same fields as the update time's: the
            // update time is synced after it.
            _settings[AutoUpdateMessageTypes.TimeToPerformDiscovery] = Message(AutoUpdateMessageTypes.TimeToPerformDiscovery, 0, new byte[12]);
            _settings[AutoUpdateMessageTypes.TimeToPerformUpdate] = Message(AutoUpdateMessageTypes.TimeToPerformUpdate, 0, new byte[12]);
            var app = string.Format("API_APP{0:D2}", appNumber);
            _fromApi = new CresMsgQP2P(true, "AU_FROM_" + app + "_QUEUE", this, 4196, 250);
            _toApi = new CresMsgQP2P(false, "AU_TO_" + app + "_QUEUE", this, 4196, 250);
            _fromApi.DataOnQueueChanged += (s, e) => Receive();
        }

        void Receive()
        {
            while (_fromApi.ReceiveForNonReentrantCaller(_message, out int length) == CresMsgQReadWriteResult.Success)
            {
                if (length < 16) continue;
                var bytes = new byte[length];
                Buffer.BlockCopy(_message.MessageBytes, 0, bytes, 0, length);
                Handle((AutoUpdateMessageTypes)BitConverter.ToUInt32(bytes, 4), BitConverter.ToUInt32(bytes, 8), bytes);
            }
        }

        void Handle(AutoUpdateMessageTypes type, uint flags, byte[] bytes)
        {
            Log?.Invoke(type + ((flags & Query) != 0 ? "?" : ""));
            byte[] stored;
            lock (_settings)
            {
                if (_settings.ContainsKey(type) && (flags & Query) == 0) _settings[type] = bytes;
                stored = _settings.TryGetValue(type, out var s) ? s : null;
            }
            if (stored != null) Send(stored, flags & Query);
            else if (type == AutoUpdateMessageTypes.InitialStateSyncForApiStart)
            {
                lock (_settings) foreach (var setting in _settings.Values) Send(setting, Query);
                Send(Message(AutoUpdateMessageTypes.AutoUpdateState, Query, BitConverter.GetBytes((uint)_state)), Query);
                Send(Message(AutoUpdateMessageTypes.InitialStateSyncForApiEnd, 0, new byte[0]), 0);
            }
            else if (type == AutoUpdateMessageTypes.CheckNow || type == AutoUpdateMessageTypes.ForceUpdate)
            {
                bool hasManifest;
                lock (_settings) hasManifest = _settings[AutoUpdateMessageTypes.ManifestUrl].Length > 16;
                Send(Text(AutoUpdateMessageTypes.LastManifestCheckDateTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), 0);
                Send(Text(AutoUpdateMessageTypes.LastManifestCheckStatus, hasManifest ? "Manifest not reachable" : "No manifest URL"), 0);
            }
            else if (type == AutoUpdateMessageTypes.CancelUpdate) State(AutoUpdateMessageTypes.UpdateCancellationComplete, eAutoUpdateState.UpdateCancellationComplete);
            else if (type == AutoUpdateMessageTypes.GenerateDeviceLists)
            {
                State(AutoUpdateMessageTypes.GeneratingDeviceLists, eAutoUpdateState.GeneratingDeviceLists);
                // Both lists, each in one part: filtered by the manifest, then all devices (flag DeviceType).
                const uint first = (uint)AutoUpdateMessageFlags.InitializeDeviceListBuffer;
                Send(Message(AutoUpdateMessageTypes.GeneratedDeviceListInfo, 0, new byte[0]), first);
                Send(Message(AutoUpdateMessageTypes.GeneratedDeviceListInfo, 0, new byte[0]), first | (uint)AutoUpdateMessageFlags.DeviceType);
                State(AutoUpdateMessageTypes.GeneratingDeviceListsFinished, eAutoUpdateState.GeneratingDeviceListsFinished);
            }
        }

        void State(AutoUpdateMessageTypes message, eAutoUpdateState state)
        {
            _state = state;
            Send(Message(message, 0, new byte[0]), 0);
        }

        byte[] Text(AutoUpdateMessageTypes type, string value) { return Message(type, 0, Encoding.GetEncoding(28591).GetBytes(value)); }

        byte[] Message(AutoUpdateMessageTypes type, uint flags, byte[] payload)
        {
            var m = new byte[16 + payload.Length];
            BitConverter.GetBytes((uint)m.Length).CopyTo(m, 0);
            BitConverter.GetBytes((uint)type).CopyTo(m, 4);
            BitConverter.GetBytes(flags).CopyTo(m, 8);
            BitConverter.GetBytes(_appNumber).CopyTo(m, 12);
            payload.CopyTo(m, 16);
            return m;
        }

        void Send(byte[] message, uint flags)
        {
            var m = (byte[])message.Clone();
            BitConverter.GetBytes(flags).CopyTo(m, 8);
            _toApi.Send(m, 1000);
        }

        public void Dispose() { _fromApi.Close(); _toApi.Close(); }
    }
}
