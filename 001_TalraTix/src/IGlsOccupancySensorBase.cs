/*
 * An IDevice2 that also exposes Raw_Occupancy, Room_Occupied and Room_Vacant Sig2DI signals.
 */
namespace TalraTix
{
    public interface IGlsOccupancySensorBase : IDevice2, IReg, IDebug2
    {
        Sig2DI Raw_Occupancy { get; }
        Sig2DI Room_Occupied { get; }
        Sig2DI Room_Vacant { get; }
    }
}
