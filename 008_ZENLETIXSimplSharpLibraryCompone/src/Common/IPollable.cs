/*
 * Contract for objects that can be asked to poll on demand.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IPollable
    {
        void Poll();
    }
}
