/*
 * Processor-index and registration contracts. RegisterType_e is a [Flags] enum, so values combine:
 * 3 means IP|Cresnet and 7 means all three.
 */
using System;

namespace TalraTix
{
    public interface IProcIX
    {
        int ProcIX { get; set; }
        bool IsLocal { get; set; }
    }

    public interface IProcIXF : IProcIX
    {
        int LocalProcIX { get; set; }
    }

    public interface IReg
    {
        string ID { get; set; }
    }

    [Flags]
    public enum RegisterType_e { none = 0, IP = 1, Cresnet = 2, RF = 4 }
}
