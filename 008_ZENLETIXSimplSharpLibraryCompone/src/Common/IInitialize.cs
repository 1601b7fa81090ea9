/*
 * Contract for objects that report whether they are initialized and can be reinitialized.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IInitialize
    {
        bool IsInitialized();
        void Reinitialize();
    }
}
