/*
 * Parses every chunk the transport receives and keeps a host-keyed registry of known devices. A
 * chunk containing "<xml>" is treated as an inventory: it creates or replaces registry entries and
 * sends "monitor <host>" for each device. Later ';'-delimited status lines are matched to entries
 * by their first field, applied through UpdateState and re-raised as typed update events.
 * Two-field lines skip the registry and go out as SerialResponse. Status lines for hosts not yet
 * registered are dropped, so an inventory must arrive before updates have any effect.
 */
using Crestron.SimplSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace DalraNo
{
    internal class DeviceProtocol
    {
        private readonly DeviceTransport _transport;
        private readonly Log log;
        /// <summary>
        /// Keyed by the device's ip text. An inventory overwrites entries that share a key, and
        /// nothing in this class removes entries.
        /// </summary>
        private readonly Dictionary<string, IDeviceStatus> Devices = new Dictionary<string, IDeviceStatus>();

        public DeviceProtocol(DeviceTransport transport, Log logger)
        {
            log = logger;
            _transport = transport;
            // Subscribing here means every received chunk is parsed from the moment the protocol
            // object exists.
            _transport.Receive += Process;
        }

        public delegate void AtrUpdateHandler(AtrEventArgs e);
        public event AtrUpdateHandler AtrUpdate;

        public delegate void DecoderUpdateHandler(DecoderEventArgs e);
        public event DecoderUpdateHandler DecoderUpdate;

        public delegate void EncoderUpdateHandler(EncoderEventArgs e);
        public event EncoderUpdateHandler EncoderUpdate;

        public delegate void NCommandDevicesHandler(NCommandDevicesEventArgs e);
        public event NCommandDevicesHandler NCommandDevices;

        public delegate void SerialResponseHandler(SerialResponseEventArgs e);
        public event SerialResponseHandler SerialResponse;


        /// <summary>
        /// Each call handles one received chunk as it is, with no buffering between calls. The
        /// checks run in order, so a chunk containing "&lt;xml&gt;" goes only to the XML path, even
        /// if it also holds status blocks.
        /// </summary>
        public void Process(ReceiveEventArgs e)
        {
            log.Debug("PROCESS: {0}", e.Data);

            var data = e.Data ?? string.Empty;

            if (data.Contains("<xml>"))
                ProcessDeviceStatus(data);

            // ...process <status> blocks
            else if (data.Contains("<status>"))
            {
                // The lazy match with Singleline lets blocks span lines and keeps adjacent blocks
                // apart: "<status>a;b</status><status>c;d</status>" yields "a;b" and "c;d".
                var matches = Regex.Matches(data, "<status>(.*?)</status>", RegexOptions.Singleline);

                log.Debug("Found {0} status blocks", matches.Count);

                foreach (Match match in matches) {
                    var innerData = match.Groups[1].Value;
                    log.Debug("Processing status block: {0}", innerData);
                    ProcessStatus(innerData);
                }
            } else if (data.Contains(";")) {
                ProcessStatus(data);
            }
        }

        /// <summary>
        /// Decides between a two-field reply and a full device status line. Any exception, such as
        /// too few fields for UpdateState, is logged and swallowed so the receive path keeps
        /// running.
        /// </summary>
        private void ProcessStatus(string data)
        {
            try
            {
                log.Debug("PROCESS_STATUS: {0}", data);

                // Split keeps empty fields, so "h;" gives two fields and is treated as a reply
                // with an empty Response.
                var status = data.Split(';');
                var ip = status[0].Trim();

                if (status.Length == 2)
                {
                    log.Debug("readresponse for {0}", ip);
                    SerialResponse(new SerialResponseEventArgs(ip, status[1]));
                    return;
                }

                log.Debug("Checking if {0} is missing from Devices -- {1}", ip, !Devices.ContainsKey(ip));

                // Lines for hosts the inventory has not registered are ignored silently.
                if (!Devices.ContainsKey(ip))
                    return;

                log.Debug("Updating device {0}", ip);
                // If the line is too short, UpdateState throws part way through, and the fields it
                // assigned before the throw keep their new values.
                Devices[ip].UpdateState(status);

                // The event is raised only after the in-place update, so the payload reflects the
                // line just applied.
                UpdateStatus(Devices[ip]);

                log.Debug("Checking for any more devices");
            }
            catch (Exception e)
            {
                log.Exception(e, "PROCESS_STATUS");
            }
        }

        private void ProcessDeviceStatus(string data)
        {
            log.Debug("PROCESS_DEVICE_STATUS: {0}", data);

            // Expects the whole chunk to be one complete document with root <xml>. A chunk that
            // holds only part of the document fails to deserialize, is logged, and registers
            // nothing.
            var serializer = new XmlSerializer(typeof(XmlDeviceStatus));

            try
            {
                using (StringReader reader = new StringReader(data))
                {
                    var statusXml = (XmlDeviceStatus)serializer.Deserialize(reader);

                    // The counts are raised before any device from this document is registered or
                    // monitored.
                    NCommandDevices(new NCommandDevicesEventArgs(statusXml.TxList.Count, statusXml.RxList.Count, statusXml.AtrList.Count));

                    // View the first AtrDevice (if any)
                    if (statusXml.AtrList.Count > 0)
                    {
                        // Only logged; the record is handled again in the Atr loop below.
                        var atr = statusXml.AtrList[0];
                        log.Debug("First Atr: name: {0}, status: {1}, ip: {2}", atr.name, atr.status, atr.ip);
                    }


                    // Loop through Rx devices and poll XML status
                    foreach (Rx rxDevice in statusXml.RxList) {
                        
                        // Replaces any existing entry with a fresh object, so values gathered from
                        // earlier status lines are lost until the next line arrives.
                        Devices[rxDevice.ip] = new DecoderDevice(rxDevice);

                        var command = string.Format("monitor {0}", rxDevice.ip);
                        // Devices are monitored in the order rx, tx, atr. If two records share an
                        // ip, the later kind wins the registry slot, although both get a monitor
                        // command.
                        _transport.Send(command);
                    }

                    // Loop through Tx devices and poll XML status
                    foreach (Tx txDevice in statusXml.TxList) {

                        Devices[txDevice.ip] = new EncoderDevice(txDevice);

                        var command = string.Format("monitor {0}", txDevice.ip);
                        _transport.Send(command);
                    }

                    // Loop through Atr devices and poll XML status
                    foreach (Atr atrDevice in statusXml.AtrList) {

                        Devices[atrDevice.ip] = new AtrDevice(atrDevice);

                        var command = string.Format("monitor {0}", atrDevice.ip);
                        _transport.Send(command);
                    }
                }
            }
            catch (Exception e)
            {
                log.Exception(e, "PROCESS_DEVICE_STATUS");
            }
        }

        /// <summary>
        /// Uses Type to pick the concrete cast and event. The ?. invoke means a missing subscriber
        /// is skipped instead of throwing.
        /// </summary>
        private void UpdateStatus(IDeviceStatus device)
        {
            switch (device.Type)
            {
                case DeviceType.Encoder:
                    EncoderDevice encoder = (EncoderDevice)device;

                    log.Notice("Found encoder {0}", encoder.Name);

                    EncoderUpdate?.Invoke(new EncoderEventArgs(encoder));
                    break;
                case DeviceType.Decoder:
                    DecoderDevice decoder = (DecoderDevice)device;

                    log.Notice("Found decoder {0}", decoder.Name);

                    DecoderUpdate?.Invoke(new DecoderEventArgs(decoder));
                    break;
                case DeviceType.AudioTransceiver:
                    AtrDevice atr = (AtrDevice)device;

                    log.Notice("Found ATR {0}", atr.Name);

                    AtrUpdate?.Invoke(new AtrEventArgs(atr));
                    break;
                default:
                    // Reached only if an IDeviceStatus reports a type outside the three handled
                    // here.
                    log.Warn("Unknown device type: {0}", device.Type);
                    break;
            }
        }

        /// <summary>
        /// Returns the leading model prefix, matched case-insensitively: N, then 3 or 4 digits,
        /// then 1 or 2 letters. "N1234AB-x" gives "N1234AB", and input that does not start this way
        /// gives an empty string.
        /// </summary>
        private string GetDeviceType(string modelString)
        {
            var pattern = @"^N\d{3,4}[A-Z]{1,2}";
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            return regex.Match(modelString).Value;
        }
    }
}
