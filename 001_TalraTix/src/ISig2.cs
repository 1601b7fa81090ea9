/*
 * Layers the signal contracts. ISig2Base holds the int value, string value, name, type, number,
 * input flag and last change time, plus a SetVal with optional flags. ISig2 adds an AMSafeBase
 * Sync, set/get binding delegates, named int commands, and SetValChanged and SigChanged events.
 * ISig2FB pairs a signal with a feedback signal, and ISig2Arr indexes base signals by a uint
 * number. IDim2 adds UI2Dev_-based dimming commands: set UI, dim, and up/down with momentary-delay
 * options.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
    public interface ISig2Base
    {
        bool IsInput { get; }
        string Name { get; set; }
        void SetVal(int val, string valS = null, bool callSetValBind = true, bool callOnSigChanged = true);
        int Val { get; }
        string ValS { get; }
        DateTime LastChanged { get; set; }
        SigType_e SigType { get; }
        uint Num { get; set; }
        object UserObject { get; set; }
    }

    public interface ISig2 : ISig2Base, IDebug2, IProcIX
    {
        AMSafeBase Sync { get; }
        bool IsDimmable { get; set; }
        string ID { get; set; }
        int IX { get; }
        Action<ISig2> SetValBind { get; set; }
        Action<ISig2> GetValBind { get; set; }
        event EventHandler SetValChanged;
        IDictionary<string, Action<int>> DoCmds { get; set; }
        event EventHandler SigChanged;
        void OnSigChanged();
    }

    public interface ISig2FB : ISig2
    {
        ISig2 FB { get; }
    }

    public interface ISig2Arr
    {
        ISig2Base this[uint num] { get; set; }
        bool IsInput { get; }
    }

    public interface IDim2 : ISig2
    {
        UI2Dev_ UI2Dev { get; }
        ISig2 UI { get; }
        void CmdSetUI(int val);
        void CmdDim(int val);
        void CmdDn(int val, bool delayForMomentary = true, bool toMin = true);
        void CmdUp(int val, bool delayForMomentary = true);
    }
}
