/*
 * Identity and lifecycle contract for a component: its own Id, its processor's Id, and processor
 * hand-off.
 */
using System;

namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IComponent : IInitialize
    {
        UInt16 Id { get; }
        UInt16 CommandProcessorId { get; }
        void UpdateMainProcess(IProcessor processor);
        void GetInitialized();
    }
}
