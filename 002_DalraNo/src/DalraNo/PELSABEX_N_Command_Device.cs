/*
 * Public entry point. Init builds the log, poll timer, transport and protocol, then relays the
 * protocol's events to static events, so consumers subscribe on the type without holding the
 * instance. Once connected, the timer first fires after one second and then every pollTime
 * milliseconds, sending "getStatus". Replies flow from transport to protocol to the static events.
 * SendCommand and CustomCommand write text straight to the transport. Because the transport, the
 * log and the events are static, a second instance's Init replaces the shared transport and log
 * for every instance.
 */
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using System;
using System.Threading;
using System.Xml.Serialization;

namespace DalraNo
{
    public class PELSABEX_N_Command_Device
    {
        public delegate void DeviceConnectedHandler(DeviceConnectedEventArgs e);
        public delegate void NCommandDevicesHandler(NCommandDevicesEventArgs e);
        public delegate void EncoderUpdateHandler(EncoderEventArgs e);
        public delegate void DecoderUpdateHandler(DecoderEventArgs e);
        public delegate void AtrUpdateHandler(AtrEventArgs e);
        public delegate void SerialResponseHandler(SerialResponseEventArgs e);

        /// <summary>
        /// Static, so it is shared by every instance and last set by the most recent Init.
        /// </summary>
        private static DeviceTransport _transport;
        private DeviceProtocol _protocol;
        private static Log log;
        private CTimer _pollTimer;
        /// <summary>
        /// In milliseconds. The 10000 default applies only until Init overwrites it.
        /// </summary>
        private int pollTime = 10000;

        public static event DeviceConnectedHandler DeviceConnected;
        public static event NCommandDevicesHandler NCommandDevices;
        public static event EncoderUpdateHandler EncoderUpdate;
        public static event DecoderUpdateHandler DecoderUpdate;
        public static event AtrUpdateHandler AtrUpdate;
        public static event SerialResponseHandler SerialResponse;


        public void Init(string ip, ushort port, ushort polltime, ushort logToFile, ushort logToConsole)
        {
            CrestronConsole.PrintLine("CALLABEX Encoder Init: {0}:{1}", ip, port);

            // The input is multiplied by 10 to give milliseconds: 1000 gives 10000, which the next
            // line logs as 10 seconds. Integer division truncates, so 150 gives 1500 ms and logs
            // as 1.
            pollTime = polltime * 10;

            CrestronConsole.PrintLine("Setting Poll Time to {0} seconds", pollTime / 1000);

            bool logToDateTime = false;

            log = new Log(logToFile == 1, logToConsole == 1, logToDateTime);

            // Initialize the polling timer
            _pollTimer = new CTimer(Poll, Timeout.Infinite);

            _transport = new DeviceTransport(ip, port, log);
            _transport.ClientConnected += Connected;
            _transport.Start();

            _protocol = new DeviceProtocol(_transport, log);

            // Each lambda relays the protocol event to the static event, and ?. skips the call
            // when nobody has subscribed.
            _protocol.NCommandDevices +=
                (NCommandDevicesEventArgs e) => {
                    NCommandDevices?.Invoke(e);
                };

            _protocol.EncoderUpdate +=
                (EncoderEventArgs e) =>
                {
                    EncoderUpdate?.Invoke(e);
                };

            _protocol.DecoderUpdate +=
                (DecoderEventArgs e) =>
                {
                    DecoderUpdate?.Invoke(e);
                };

            _protocol.AtrUpdate +=
                (AtrEventArgs e) =>
                {
                    AtrUpdate?.Invoke(e);
                };

            _protocol.SerialResponse +=
                (SerialResponseEventArgs e) => {
                    SerialResponse?.Invoke(e);
                };

        }

        /// <summary>
        /// Both null checks let Stop run safely before Init. The timer is disposed, so calling Init
        /// again is the only way to poll again.
        /// </summary>
        public void Stop()
        {
            if (null != _pollTimer)
            {
                _pollTimer.Stop();
                _pollTimer.Dispose();
            }

            if (_transport != null) {
                _transport.Stop();
                _transport.ClientConnected -= Connected;
            }
        }

        /// <summary>
        /// Builds the line as command, then address, then parameters: SendCommand("h", "route",
        /// "5") sends "route h 5". The first console print happens whatever the logging flags are.
        /// </summary>
        public void SendCommand(string addr, string command, string parameters)
        {
            CrestronConsole.PrintLine("SEND_COMMAND: {0} {1} {2}", command, addr, parameters);

            log.Debug("SEND_COMMAND");

            if (_transport == null)
                return;

            var cmd = $"{command} {addr} {parameters}";

            log.Debug("SEND_COMMAND: {0}", cmd);

            _transport.Send(cmd);
        }

        /// <summary>
        /// Sends the text unchanged, apart from the carriage return the transport appends.
        /// </summary>
        public void CustomCommand(string command)
        {
            if (_transport == null)
                return;

            log.Debug("CUSTOM_COMMAND: {0}", command);
            _transport.Send(command);
        }

        /// <summary>
        /// Forwards every connection change to DeviceConnected. Only a connect starts polling, and
        /// any exception from a subscriber is caught and printed to the console.
        /// </summary>
        private void Connected(ConnectedEventArgs e)
        {
            CrestronConsole.PrintLine("CONN :: Host: {0}, CONNECTED: {1}", e.IP, e.Connected);

            try
            {
                DeviceConnected?.Invoke(new DeviceConnectedEventArgs(e.IP, e.Connected));
                if (e.Connected)
                {
                    log.Notice(string.Format("CALLABEX PelsaBex Device at {0} Connected! Starting Poll every {1}s", e.IP, pollTime / 1000));

                    // The first poll runs one second after connecting, instead of waiting a full
                    // pollTime.
                    if (_pollTimer != null)
                        _pollTimer.Reset(1000);
                    else
                        CrestronConsole.PrintLine("_pollTimer is null: {0}", _pollTimer == null);
                }
                else
                {
                    log.Warn("CALLABEX PelsaBex Device disconnected");
                }

            }
            catch (Exception ex)
            {
                CrestronConsole.PrintLine("CONN_ERR for {0}", e.IP);
                CrestronConsole.PrintLine("CONN_ERR: {0} ({1})", ex.Message, e.IP);
                CrestronConsole.PrintLine("CONN_TRACE: {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// Each run re-arms the timer, so polling continues only as long as this method completes.
        /// </summary>
        private void Poll(object userObj)
        {
            _transport.Send("getStatus");
            _pollTimer.Reset(pollTime); // Reset back to the full poll time after the first time
        }
    }
}
