/*
 * Processor contract: an Id that components are matched on, a hook called once registration
 * settles, and plain or formatted debug output.
 */
using System;

namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IProcessor
    {
        UInt16 Id { get; }

        void RegistrationFinished();

        void DebugMessage(DebugTypes Type, string msg);

        void DebugMessage(DebugTypes Type, string format, params object[] args);
    }
}
