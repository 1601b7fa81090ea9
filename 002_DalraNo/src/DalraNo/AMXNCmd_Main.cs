using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.CrestronThread;
using Crestron.SimplSharpPro.DeviceSupport;
using Crestron.SimplSharpPro.UI;
using System;
using System.Text;
using SSMono.IO;

/// <summary>
/// The DalraNo namespace.
/// </summary>
namespace DalraNo
{
    /// <summary>
    /// Interface IDeviceStatus
    /// </summary>
    public interface IDeviceStatus
    {
        /// <summary>
        /// Gets or Sets the Host (ip adddress) of the device
        /// </summary>
        /// <value>The Host Value.</value>
        string Host { get; set; }
        /// <summary>
        /// Gets the device Type.
        /// </summary>
        /// <value>Device Type</value>
        DeviceType Type { get; }
        /// <summary>
        /// Updates the state.
        /// </summary>
        /// <param name="state">The state.</param>
        void UpdateState(string[] state);
    }
    /// <summary>
    /// Enum DeviceType
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Encoder is 0 and is what an unassigned DeviceType holds, so an unset value is
        /// indistinguishable from a real encoder.
        /// </summary>
        Encoder,
        Decoder,
        AudioTransceiver
    }
    /// <summary>
    /// Enum CommunicationStatus
    /// </summary>
    public enum CommunicationStatus
    {
        /// <summary>The offline</summary>
        Offline,
        /// <summary>The online</summary>
        Online
    }
    /// <summary>
    /// Enum SourceState
    /// </summary>
    public enum SourceState
    {
        /// <summary>The no source</summary>
        NoSource,
        /// <summary>The source detected</summary>
        SourceDetected
    }
    /// <summary>
    /// Enum DisplayState
    /// </summary>
    public enum DisplayState
    {
        /// <summary>
        /// The off
        /// </summary>
        Off,
        /// <summary>The on</summary>
        On
    }
    /// <summary>
    /// Enum ScalerState
    /// </summary>
    public enum ScalerState
    {
        /// <summary>
        /// As the first member, Off is 0 and is what an unset ScalerState field holds.
        /// </summary>
        Off,
        On
    }

    /// <summary>
    /// Enum AudioState
    /// </summary>
    public enum AudioState
    {
        /// <summary>
        /// Disabled is 0, so an AudioState that was never assigned reads as Disabled.
        /// </summary>
        Disabled,
        Enabled
    }
    /// <summary>
    /// Enum DviOff
    /// </summary>
    public enum DviOff
    {
        /// <summary>
        /// Off is deliberately 1 and On is 0, so casting a raw value to this enum or comparing it
        /// with a number gives the reverse of the other state enums. An uninitialised DviOff field
        /// defaults to On, not Off.
        /// </summary>
        Off = 1,
        On = 0
    }
}
