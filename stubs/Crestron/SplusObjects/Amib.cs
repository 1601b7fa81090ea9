// Stand-in for the thread pool namespaces the SIMPL+ runtime ships (Amib.Threading); only the event handler
// delegate that compiled modules name is declared.
namespace Amib.Threading.Internal
{
    public delegate object SmartThreadSPLUSGLobalEventHandler(object signalEventArgs);
}
