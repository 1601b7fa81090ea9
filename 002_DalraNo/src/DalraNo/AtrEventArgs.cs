/*
 * Tracks the state of three kinds of networked endpoint and carries two-field replies. Each device
 * class is first built from an inventory record in Model.cs (Atr, Rx, Tx). DeviceProtocol then
 * refreshes it in place through UpdateState, passing a status line split on ';' whose fields are
 * read by fixed position. Flags count as set only when the field is exactly "1". Numeric fields
 * that fail to parse become 0 instead of throwing. An array shorter than the highest index a
 * method reads throws IndexOutOfRangeException.
 */
using System;
using System.Xml.Serialization;

namespace DalraNo
{
    /// <summary>
    /// Built by DeviceProtocol.ProcessStatus when a line splits into exactly two fields: the
    /// trimmed first field becomes Host and the untrimmed second field becomes Response.
    /// </summary>
    public class SerialResponseEventArgs : EventArgs
    {
        public string Host { get; set; }
        public string Response { get; set; }

        public SerialResponseEventArgs() { }

        public SerialResponseEventArgs(string ip, string response)
        {
            Host = ip;
            Response = response;
        }
    }

    /// <summary>
    /// Implements IDeviceStatus so DeviceProtocol can keep it in the same host-keyed dictionary as
    /// encoders and decoders, and can pick the cast and event from Type.
    /// </summary>
    public class AtrDevice : IDeviceStatus
    {
        /// <summary>
        /// Fixed per class; DeviceProtocol.UpdateStatus casts on this value, so it must match the
        /// concrete class.
        /// </summary>
        public DeviceType Type { get; } = DeviceType.AudioTransceiver;
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public CommunicationStatus Communication { get; set; }

        public int TxStream { get; set; }
        public int RxStream { get; set; }

        public ushort TxDisabled { get; set; }
        public ushort TxAudioState { get; set; }
        public ushort RxAudioState { get; set; }
        public ushort RxMute { get; set; }
        public ushort LineoutVol { get; set; }
        public ushort HeadphoneVol { get; set; }

        public AtrDevice() { }

        public AtrDevice(Atr atr)
        {
            Name = atr.name;
            Host = atr.ip;
            TxStream = atr.stream;
            RxStream = atr.rxstream;
            // Only a status of exactly 1 counts as online; 0 or any other value gives Offline.
            Communication = atr.status == 1 ? CommunicationStatus.Online : CommunicationStatus.Offline;
            // An unchecked int-to-ushort cast keeps the low 16 bits, so a value of -1 becomes
            // 65535 and 65536 becomes 0.
            TxDisabled = (ushort)atr.disabled;
            RxMute = (ushort)atr.rxmute;
            LineoutVol = (ushort)atr.linevol;
            HeadphoneVol = (ushort)atr.headvol;
        }

        /// <summary>
        /// Expects at least nine fields: 0 host, 1 online flag, 2 tx stream, 3 rx stream, 4
        /// headphone volume, 5 line-out volume, 6 tx audio, 7 rx audio, 8 rx mute. For example,
        /// "h;1;3;4;20;30;1;0;0" gives Online, TxStream 3, RxStream 4, HeadphoneVol 20 and
        /// LineoutVol 30.
        /// </summary>
        public void UpdateState(string[] status)
        {
            // This overwrites Host with the untrimmed first field, while DeviceProtocol looks the
            // entry up by the trimmed value.
            Host = status[0];
            Communication = status[1] == "1" ? CommunicationStatus.Online : CommunicationStatus.Offline;
        	// The bool result of TryParse is ignored, because the out value is already 0 on
        	// failure; "abc" gives TxStream 0.
        	int.TryParse(status[2], out var txStream);
        	TxStream = txStream;
        	int.TryParse(status[3], out var rxStream);
        	RxStream = rxStream;
        	// ushort.TryParse rejects negatives and anything above 65535, so both "-1" and "70000"
        	// give 0.
        	HeadphoneVol = ushort.TryParse(status[4], out var headphoneVol) ? headphoneVol : (ushort)0;
        	LineoutVol = ushort.TryParse(status[5], out var lineVol) ? lineVol : (ushort)0;
        	TxAudioState = ushort.TryParse(status[6], out var txAudio) ? txAudio : (ushort)0;
        	RxAudioState = ushort.TryParse(status[7], out var rxAudio) ? rxAudio : (ushort)0;
        	RxMute = ushort.TryParse(status[8], out var rxMute) ? rxMute : (ushort)0;
        }
    }

    /// <summary>
    /// Filled first from an Rx inventory record and afterwards from 13-field status lines. Scaler,
    /// DisplayState, Mode, Colorspace and Resolution stay at their defaults until the first
    /// UpdateState.
    /// </summary>
    public class DecoderDevice : IDeviceStatus
    {
        public DeviceType Type { get; } = DeviceType.Decoder;
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public CommunicationStatus Communication { get; set; }

        public DviOff DviOff { get; set; }
        public ScalerState Scaler { get; set; }
        public DisplayState DisplayState { get; set; }
        public string Mode { get; set; }
        public AudioState AudioState { get; set; }
        public int VideoStreamId { get; set; }
        public int AudioStreamId { get; set; }
        public int Playlist { get; set; }

        public string Colorspace { get; set; }
        public string HdmiAudio { get; set; }
        public string Resolution { get; set; }

        public DecoderDevice() { }

        public DecoderDevice(Rx rx)
        {
            Name = rx.name;
            Host = rx.ip;
            Communication = rx.status == 1 ? CommunicationStatus.Online : CommunicationStatus.Offline;
            // A dvi value of exactly 1 maps to DviOff.On, and any other value maps to DviOff.Off.
            DviOff = rx.dvi == 1 ? DviOff.On : DviOff.Off;
            AudioState = rx.audio == 1 ? AudioState.Enabled : AudioState.Disabled;
            VideoStreamId = rx.vstream;
            AudioStreamId = rx.astream;
            Playlist = rx.playlist;
            HdmiAudio = rx.hdmiaud;
        }

        /// <summary>
        /// Reads indexes 1 to 12, so it needs at least 13 fields. Host is never changed here: it
        /// keeps the inventory value that DeviceProtocol also uses as the dictionary key.
        /// </summary>
        public void UpdateState(string[] status)
        {
            Communication = status[1] == "1" ? CommunicationStatus.Online : CommunicationStatus.Offline;
            DviOff = status[2] == "1" ? DviOff.On : DviOff.Off;
            Scaler = status[3] == "1" ? ScalerState.On : ScalerState.Off;
            DisplayState = status[4] == "1" ? DisplayState.On : DisplayState.Off;
            // Mode and the three trailing text fields are stored exactly as received, with no
            // trimming or validation.
            Mode = status[5];
            AudioState = status[6] == "1" ? AudioState.Enabled : AudioState.Disabled;
        	int.TryParse(status[7], out var videoStreamId);
        	VideoStreamId = videoStreamId;
        	int.TryParse(status[8], out var audioStreamId);
        	AudioStreamId = audioStreamId;
        	int.TryParse(status[9], out var playlist);
        	Playlist = playlist;
        	Colorspace = status[10];
        	HdmiAudio = status[11];
        	Resolution = status[12];
        }
    }

    /// <summary>
    /// Same 13-field layout as DecoderDevice, except that index 4 reports source detection instead
    /// of display state and index 2 is not read.
    /// </summary>
    public class EncoderDevice : IDeviceStatus {
        public DeviceType Type { get; } = DeviceType.Encoder;
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public CommunicationStatus Communication { get; set; }
        public int DviOff { get; set; } // not implemented
        public ScalerState Scaler { get; set; }
        public SourceState SourceState { get; set; }
        public string Mode { get; set; }
        public AudioState AudioState { get; set; }
        public int VideoStreamId { get; set; }
        public int AudioStreamId { get; set; }
        public int Playlist { get; set; }
        public string Colorspace { get; set; }
        public string HdmiAudio { get; set; }
        public string Resolution { get; set; }

        public EncoderDevice() { }

        /// <summary>
        /// A Tx record has a single stream, which is mapped to VideoStreamId. AudioStreamId, Scaler
        /// and SourceState keep their defaults until the first UpdateState.
        /// </summary>
        public EncoderDevice(Tx tx)
        {
            Name = tx.name;
            Host = tx.ip;
            Communication = tx.status == 1 ? CommunicationStatus.Online : CommunicationStatus.Offline;
            DviOff = 0; // not implemented
            AudioState = tx.audio == 1 ? AudioState.Enabled : AudioState.Disabled;
            VideoStreamId = tx.stream;
            Playlist = tx.playlist;
            Colorspace = tx.colorspace;
            HdmiAudio = tx.hdmiaud;
            Resolution = tx.resol;
        }

        public void UpdateState(string[] status)
        {
            Communication = status[1] == "1" ? CommunicationStatus.Online : CommunicationStatus.Offline;
            DviOff = 0;
            Scaler = status[3] == "1" ? ScalerState.On : ScalerState.Off;
            // Only "1" counts as SourceDetected; an empty or any other value gives NoSource.
            SourceState = status[4] == "1" ? SourceState.SourceDetected : SourceState.NoSource;
            Mode = status[5];
            AudioState = status[6] == "1" ? AudioState.Enabled : AudioState.Disabled;
        	int.TryParse(status[7], out var videoStreamId);
        	VideoStreamId = videoStreamId;
        	int.TryParse(status[8], out var audioStreamId);
        	AudioStreamId = audioStreamId;
        	int.TryParse(status[9], out var playlist);
        	Playlist = playlist;
        	Colorspace = status[10];
        	HdmiAudio = status[11];
        	Resolution = status[12];
        }
    }
}
