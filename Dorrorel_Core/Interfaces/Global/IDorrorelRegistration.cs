namespace Dorrorel_Core.Interfaces.Global
{
    /// <summary>A driver that starts (Register) and ends (Unregister) its communication with a device.</summary>
    public interface IDorrorelRegistration
    {
        void Register();
        void Unregister();
    }
}
