/*
 * Device classes for specific hardware models. Each one passes its type string, its registration
 * kind (IP or Cresnet) and its register ID to Device2, then builds its signal arrays with 1-based
 * ids of the form "{id}.{n}". The dimmer types create Dim2 loads, and the I/O module creates input
 * and feedback Sig2D arrays. The connected-chip base owns a TriListConsumer, which RhKPD_ uses to
 * bind temperature and state signals to numbered joins. ProDevice_ pairs an object with a delegate
 * that supplies its registration failure text on demand.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Cresnet;
using Crestron.SimplSharp.Ssh;
using Crestron.SimplSharpPro.EthernetCommunication;
using PrimS.Telnet;
using Crestron.SimplSharp.Net;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.WebScripting;
using Renci.SshNet;
using Org.BouncyCastle.Security;
using Crestron.SimplSharpPro.UI.Buttons;
namespace TalraTix
{
    public class DinCenCn2Poe_ : Device2
    {
        public const string DTYPE = "DIN-CENCN-2-POE";

        public DinCenCn2Poe_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.IP, regID, proc)
        {
        }
    }

    public class Din1DimU4_ : Device2
    {
        public const string DTYPE = "DIN-1DIMU4";

        public readonly ISig2[] L;

        /// <summary>
        /// Both delegates have no-op defaults so they can be invoked without a null check; by
        /// default every channel reports as dimmable.
        /// </summary>
        public Action<int, bool> SetParameterDimmable = (x, d) => { };
        public Func<int, bool> GetParameterDimmable = (x) => true;

        public Din1DimU4_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            // Builds four loads with index x from 0 to 3 and ids "{id}.1" to "{id}.4", using the
            // Log10 calc type.
            this.L = AM.ArrayOf(x => new Dim2(proc, true, $"{id}.{(x + 1).ToString()}", x, 0, null, this, UI2Dev_.CalcType_e.Log10) { }, 4);
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";
    }

    public class Din4Dimflv4_ : Device2
    {
        public const string DTYPE = "DIN-4DIMFLV4";
        public readonly ISig2[] L;

        public Din4Dimflv4_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            // Same as DIN-1DIMU4 except that each load's UI2Dev gets Min100 = 10 through a nested
            // initializer.
            this.L = AM.ArrayOf(x => new Dim2(proc, true, $"{id}.{(x + 1).ToString()}", x, 0, null, this, UI2Dev_.CalcType_e.Log10) { UI2Dev = { Min100=10 } }, 4);
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";
    }

    public class DinDali2_ : Device2
    {
        public const string DTYPE = "DIN-DALI-2";
        public readonly ISig2[] L;
        public DinDali2_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            // Builds 32 channels, "{id}.1" through "{id}.32".
            this.L = AM.ArrayOf(x => new Dim2(proc, true, $"{id}.{(x + 1).ToString()}", x, 0, null, this, UI2Dev_.CalcType_e.Log10), 32);
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";
    }

    public class C2nUni8Io_ : Device2
    {
        public const string DTYPE = "C2N-UNI8IO";

        public readonly ISig2[] I;
        public readonly ISig2[] FB;

        public C2nUni8Io_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            // Inputs have SetValBind cleared, while the feedback signals on the next line keep
            // their default binding.
            this.I = AM.ArrayOf(x => new Sig2D($"{id}.I.{x + 1}", x, 0, null, this, proc) { SetValBind = null }, 8);
            this.FB = AM.ArrayOf(x => new Sig2D($"{id}.FB.{x + 1}", x, 0, null, this, proc), 8);
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";
    }

    public class C2nConnectedChip_ : Device2
    {
        public const string DTYPE = $"C2N-CONNECTED-CHIP";

        public TriListConsumer TriList;


        /// <summary>
        /// The caller's dType becomes DType, which Device2 uses for the DevInfos lookup, while
        /// DType_pro is fixed to the chip type. A subclass such as RhKPD_ therefore registers under
        /// its own name.
        /// </summary>
        public C2nConnectedChip_(string id, string name, uint regID, string dType, IProcIXF proc)
            : base(id, name, dType, RegisterType_e.Cresnet, regID, proc, "C2N-CONNECTED-CHIP")
        {
            TriList = new TriListConsumer("", null);
        }

        public override string ToString() => $"{GetType().Name}[{ID}]";
    }

    /// <summary>
    /// RH-KPD
    /// </summary>
    public class RhKPD_ : C2nConnectedChip_
    {
        public const string DTYPE2 = "RH-KPD";
        public readonly ISig2[] Temperatures;
        public readonly ISig2[] Temp_states;

        public enum Temp_states_e
        {
            OK = 0,
            INIT = 1,
            CRC = 2,
            NC = 3,
            RES = 4,
            SHORT = 5,
        }

        public RhKPD_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, regID, "RH-KPD", proc)
        {
            try
            {
                // Temperatures is an ISig2[] that references a Sig2AI[], so storing any other
                // ISig2 in it would throw ArrayTypeMismatchException.
                Temperatures = new Sig2AI[4];
                Temp_states = new Sig2AI[Temperatures.Length];
                // Each sensor takes two consecutive joins: i=0 uses 1 and 2, i=1 uses 3 and 4, up
                // to i=3 using 7 and 8. The temperature goes on the odd join and its state on the
                // even one.
                for (uint i = 0, ir = 1; i < Temperatures.Length; i++, ir += 2)
                {
                    var sigID = $"{id}.T{i + 1}";
                    Temperatures[i] = (Sig2AI)TriList.BindSig(ir + 0, new Sig2AI(sigID, (int)i, 0, null, this, proc));
                    Temp_states[i] = (Sig2AI)TriList.BindSig(ir + 1, new Sig2AI(sigID + "_state", (int)i, 0, null, this, proc));
                }
            }
            catch (Exception ex)
            {
                // If binding throws partway through, the remaining array entries stay null.
                AM.Ex(ex, $"{this}()");
            }
        }
        /// <summary>
        /// Bit n is set once the state signal of sensor n has the logging handler attached, which
        /// keeps the handler from being attached twice.
        /// </summary>
        uint Active_Temp_M = 0;
        /// <summary>
        /// subscribe to this temp state, return the signal for measured temp
        /// </summary>
        /// <param name="tempIx"></param>
        /// <returns></returns>
        public ISig2 SetTempActive(int tempIx)
        {
            try
            {
                // An index outside 0 to 3 throws with "max 3", is reported, and makes the method
                // return null.
                if (tempIx < 0 || tempIx >= Temperatures.Length) throw new ArgumentException("max " + (Temperatures.Length - 1));
                var sigTempState = Temp_states[tempIx];
                if (!Active_Temp_M.HasBit(tempIx))
                {
                    Active_Temp_M |= 1U << tempIx;
                    sigTempState.SigChanged += St_SigChanged;
                }
                // Called directly so the current state is logged at once, even when the sensor was
                // already active.
                St_SigChanged(sigTempState, EventArgs.Empty);
                return Temperatures[tempIx];
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{this}SetTempActive {tempIx}");
            }
            return null;
        }

        void St_SigChanged(object sender, EventArgs e)
        {
            var sig = (Sig2AI)sender;
            // A Val outside 0 to 5 has no enum name, so ToString prints the number.
            var tempStr = sig.ID + ": " + ((Temp_states_e)sig.Val).ToString();
            if (sig.Val == (int)Temp_states_e.OK) AM.Notice(tempStr);
            else AM.Warn(tempStr);
        }
        public override string ToString() => $"{GetType().Name}[{ID}]";

    }

    public class ProDevice_
    {
        public readonly object Pro;
        public readonly Func<string> _err;
        /// <summary>
        /// The delegate runs on every read, so the text is always current.
        /// </summary>
        public string DeviceRegistrationFailureString => _err();

        public ProDevice_(object pro, Func<string> err)
        {
            Pro = pro;
            _err = err;
        }
    }
}
