/*
 * Thermostat device with two input signals whose SetValBind is cleared, plus public mode and fan
 * Action fields that stay null until set.
 */
using System;

namespace TalraTix
{
    public class DinTstatFcu_ : Thermostat_
    {
        public const string DTYPE = "DIN-TSTAT-FCU";
        public readonly ISig2[] I;
        public Action Mode_Heat, Mode_Cool, Mode_Off, Fan_High, Fan_Med, Fan_Low, Fan_Auto;
        public DinTstatFcu_(string id, string name, uint regID, IProcIXF proc)
                : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        { 
            I = AM.ArrayOf(x => new Sig2D(id + ".I." + (x + 1).ToString(), x, 0, null, this, proc) { SetValBind = null }, 2);
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }
}
