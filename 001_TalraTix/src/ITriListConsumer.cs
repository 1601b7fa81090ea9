/*
 * Lets a consumer reach pro-side signals by uint number through delegates: setters for bool, int
 * and string inputs, getters for inputs and outputs, and a change-actions holder. Analog inputs
 * are set as int but read back as ushort.
 */
using System;

namespace TalraTix
{
    public interface ITriListConsumer : IDebug2
    {
        Action<uint, bool> SetProBoolInputSig { get; set; }
        Action<uint, int> SetProUShortInputSig { get; set; }
        Action<uint, string> SetProStringInputSig { get; set; }
        Func<uint, bool> GetProBoolInputSig { get; set; }
        Func<uint, ushort> GetProUShortInputSig { get; set; }
        Func<uint, string> GetProStringInputSig { get; set; }
        Func<uint, bool> GetProBoolOutputSig { get; set; }
        Func<uint, ushort> GetProUShortOutputSig { get; set; }
        Func<uint, string> GetProStringOutputSig { get; set; }
        SigChangeActions ProSigChanged { get; }
    }
}
