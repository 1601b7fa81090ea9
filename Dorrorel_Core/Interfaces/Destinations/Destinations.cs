namespace Dorrorel_Core.Interfaces.Destinations
{
    /// <summary>Inputs a display can be switched to.</summary>
    public enum DestinationInputs { Hdmi1, Hdmi2, Hdmi3, Hdmi4 }

    public enum DestinationPowerState { PoweredOn, PoweredOff, PoweringOn, PoweringOff }
}
