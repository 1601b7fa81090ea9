/*
 * Turns device objects into event payloads made only of ushort numbers and strings, the shape that
 * PELSABEX_N_Command_Device hands out through its static events. Each constructor takes a
 * snapshot, so later UpdateState calls do not change an args object that was already raised.
 * Online becomes 1 or 0, and enum fields become their underlying numbers. Ints are narrowed with
 * unchecked casts. The file also holds the connection payloads and the device-count payload raised
 * after each inventory.
 */
using System;

namespace DalraNo
{
    public class AtrEventArgs : EventArgs
    {
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public ushort Online { get; set; }
        public ushort TxStream { get; set; }
        public ushort RxStream { get; set; }

        public ushort TxDisabled { get; set; }
        public ushort TxAudioState { get; set; }
        public ushort RxAudioState { get; set; }
        public ushort RxMute { get; set; }
        public ushort LineoutVol { get; set; }
        public ushort HeadphoneVol { get; set; }


        public AtrEventArgs() { }

        /// <summary>
        /// Copies every field. Strings are immutable and the rest are value types, so the copy does
        /// not track the device afterwards.
        /// </summary>
        public AtrEventArgs(AtrDevice dev)
        {
            Name = dev.Name;
            Host = dev.Host;
            Online = (ushort)(dev.Communication == CommunicationStatus.Online ? 1 : 0);
            // An unchecked narrowing cast wraps out-of-range values: a stream of 70000 arrives as
            // 4464 (70000 minus 65536).
            TxStream = (ushort)dev.TxStream;
            RxStream = (ushort)dev.RxStream;
            TxDisabled = dev.TxDisabled;
            RxMute = dev.RxMute;
            LineoutVol = dev.LineoutVol;
            HeadphoneVol = dev.HeadphoneVol;
            TxAudioState = dev.TxAudioState;
            RxAudioState = dev.RxAudioState;
        }
    }

    public class DecoderEventArgs : EventArgs
    {
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public ushort Online { get; set; }
        public ushort DviOff { get; set; }
        public ushort Scaler { get; set; }
        public ushort DisplayState { get; set; }
        public string Mode { get; set; }
        public ushort AudioState { get; set; }
        public ushort VideoStreamId { get; set; }
        public ushort AudioStreamId { get; set; }
        public ushort Playlist { get; set; }
        public string Colorspace { get; set; } = "";
        public string HdmiAudio { get; set; } = "";
        public string Resolution { get; set; } = "";


        public DecoderEventArgs() { }

        /// <summary>
        /// Mirrors DecoderDevice field for field, with each enum and int cast to ushort.
        /// </summary>
        public DecoderEventArgs(DecoderDevice dev)
        {
            Name = dev.Name;
            Host = dev.Host;
            Online = (ushort)(dev.Communication == CommunicationStatus.Online ? 1 : 0);
            DviOff = (ushort)dev.DviOff;
            // The number a consumer sees is the underlying value of ScalerState.On or
            // ScalerState.Off as that enum defines it, not a fixed 0 or 1.
            Scaler = (ushort)dev.Scaler;
            DisplayState = (ushort)dev.DisplayState;
            Mode = dev.Mode;
            AudioState = (ushort)dev.AudioState;
            VideoStreamId = (ushort)dev.VideoStreamId;
            AudioStreamId = (ushort)dev.AudioStreamId;
            Playlist = (ushort)dev.Playlist;
            Colorspace = dev.Colorspace;
            HdmiAudio = dev.HdmiAudio;
            Resolution = dev.Resolution;
        }
    }

    /// <summary>
    /// Built by PELSABEX_N_Command_Device.Connected from the IP and state of a ConnectedEventArgs.
    /// </summary>
    public class DeviceConnectedEventArgs
    {
        private string iP;
        private bool connected;

        public DeviceConnectedEventArgs(string iP, bool connected)
        {
            this.iP = iP;
            this.connected = connected;
        }
    }

    /// <summary>
    /// Raised by DeviceTransport on socket status changes. Connected is true for
    /// SOCKET_STATUS_CONNECTED and false for SOCKET_STATUS_NO_CONNECT, and IP holds the client's
    /// AddressClientConnectedTo.
    /// </summary>
    public class ConnectedEventArgs
    {
        public string IP { get; set; }
        public bool Connected { get; set; }

        public ConnectedEventArgs() { }

        public ConnectedEventArgs(string ip, bool state)
        {
            Connected = state;
            IP = ip;
        }
    }

    public class EncoderEventArgs : EventArgs
    {
        public string Name { get; set; } = "";
        public string Host { get; set; } = "";
        public ushort Online { get; set; }
        public ushort DviOff { get; set; }
        public ushort Scaler { get; set; }
        public ushort SourceState { get; set; }
        public string Mode { get; set; }
        public ushort AudioState { get; set; }
        public ushort VideoStreamId { get; set; }
        public ushort AudioStreamId { get; set; }
        public ushort Playlist { get; set; }
        public string Colorspace { get; set; } = "";
        public string HdmiAudio { get; set; } = "";
        public string Resolution { get; set; } = "";


        public EncoderEventArgs() { }

        /// <summary>
        /// Same snapshot rule as DecoderEventArgs. AudioStreamId is 0 unless a status line has been
        /// applied, because the Tx constructor never sets it.
        /// </summary>
        public EncoderEventArgs(EncoderDevice dev)
        {
            Name = dev.Name;
            Host = dev.Host;
            Mode = dev.Mode;
            Online = (ushort)(dev.Communication == CommunicationStatus.Online ? 1 : 0);
            Playlist = (ushort)dev.Playlist;
            DviOff = (ushort)dev.DviOff;
            VideoStreamId = (ushort)dev.VideoStreamId;
            AudioStreamId = (ushort)dev.AudioStreamId;
            AudioState = (ushort)dev.AudioState;
            SourceState = (ushort)dev.SourceState;
            Scaler = (ushort)dev.Scaler;
            Resolution = dev.Resolution;
            Colorspace = dev.Colorspace;
            HdmiAudio = dev.HdmiAudio;
        }
    }

    /// <summary>
    /// Raised once for each parsed inventory document, with the number of tx, rx and atr elements
    /// it contained.
    /// </summary>
    public class NCommandDevicesEventArgs : EventArgs
    {
        public ushort TotalEncoders { get; set; }

        public ushort TotalDecoders { get; set; }

        public ushort TotalAudioTransmitters { get; set; }

        public NCommandDevicesEventArgs() { }

        /// <summary>
        /// Counts are narrowed with an unchecked cast, so the value wraps past 65535.
        /// </summary>
        public NCommandDevicesEventArgs(int totalEncoders, int totalDecoders, int totalAudioTransmitters)
        {
            TotalEncoders = (ushort)totalEncoders;
            TotalDecoders = (ushort)totalDecoders;
            TotalAudioTransmitters = (ushort)totalAudioTransmitters;
        }
    }
}
