/*
 * Splits a camera driver into separate contracts: link state and errors, pan moves, zoom moves and
 * numbered presets. A driver can implement any mix of them.
 */
using System;

namespace Dorrorel_Core.Interfaces.Sources
{
    /// <summary>A camera driver: its link state and the errors it reports.</summary>
    public interface IDorrorelCamera
    {
        event EventHandler<bool> ConnectionChanged;
        bool IsConnected { get; }
        event EventHandler<string> ErrorReceived;
    }

    public interface IDorrorelPanControl
    {
        void Up();
        void Down();
        void Left();
        void Right();
        void PanStop();
    }

    public interface IDorrorelZoomControl
    {
        void ZoomIn();
        void ZoomOut();
        void ZoomStop();
    }

    public interface IDorrorelPreset
    {
        /// <summary>
        /// presetNumber is a byte, so only 0 to 255 can be passed.
        /// </summary>
        void SetPreset(byte presetNumber);
        void RecallPreset(byte presetNumber);
        void ClearPreset(byte presetNumber);
    }
}
