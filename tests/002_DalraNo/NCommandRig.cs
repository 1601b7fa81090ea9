// Test helper: the N-Command controller stand-in and the controller object started as the SIMPL main module does
// (PELSABEX_N_Command_Device.Init). The library keeps one static controller, so these tests run one at a time.
using System;
using System.Collections.Concurrent;
using System.Linq;
using DalraNo;
using Devices;

namespace Tests
{
    internal sealed class NCommandRig : IDisposable
    {
        public readonly NCommand Ctl = new NCommand();
        public readonly PELSABEX_N_Command_Device Dev = new PELSABEX_N_Command_Device();
        readonly ConcurrentQueue<string> _log = new ConcurrentQueue<string>();

        public NCommandRig() { Ctl.Log += _log.Enqueue; Ctl.Start(0); }
        public void Init() { Dev.Init("127.0.0.1", (ushort)Ctl.Port, 20, 0, 0); }
        /// <summary>Waits until the controller has received this line.</summary>
        public bool Received(string line, int ms = 5000) { return SplusModule.Until(() => _log.Any(l => l.TrimEnd() == "<< " + line), ms); }
        public void Dispose() { Dev.Stop(); Ctl.Dispose(); }
    }
}
