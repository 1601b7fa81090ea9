/*
 * Represents a device registered by IP address that carries its signals in IO, creating an empty
 * SigIO when none is given, plus a TriListConsumer bound to itself. Constructor failures are
 * logged through AM.Ex, which can leave IO or Pro2 unset.
 */
using Crestron.SimplSharp;

namespace TalraTix {
    public class EISC_ : Device2 {
        public const string
            DTYPE = "EISC",
            IP_SameProcessorSlot = "127.0.0.2"
        ;

        public readonly SigIO IO;
        public string IP;
        public readonly TriListConsumer Pro2;
        public EISC_(string id, string name, uint regID, string ip, IProcIXF proc, SigIO io = null) : base(id, name, DTYPE, RegisterType_e.IP, regID, proc) {
            try {
                IP = ip;
                IO = io ?? new();
                Pro2 = new(this);
            } catch (System.Exception e) { AM.Ex(e, $"{this}()"); }
        }

        public override string ToString() => GetType().Name + $"[{ID}]";
    }
}
