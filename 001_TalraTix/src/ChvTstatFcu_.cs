namespace TalraTix
{
    /// <summary>
    /// CHV-TSTAT fan-coil thermostat: the Thermostat_ signals, like DinTstatFcu_.
    /// </summary>
    public class ChvTstatFcu_ : Thermostat_
    {
        public const string DTYPE = "CHV-TSAT-FCU";
        public ChvTstatFcu_(string id, string name, uint regID, IProcIXF proc)
                : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        { }
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }
}
