namespace TalraTix
{
    /// <summary>
    /// CEN-IO-IR-104: four IR ports on the network; a port sends the IR command named by its serial value.
    /// </summary>
    public class CenIoIr104_ : Device2
    {
        public const string DTYPE = "CEN-IO-IR-104";
        public readonly ISig2[] IR;
        public CenIoIr104_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.IP, regID, proc)
        {
            IR = AM.ArrayOf(x => new Sig2S(id + ".IR." + (x + 1).ToString(), x, 0, null, this, proc), 4);
        }
        public static void addDev() => addDev(DTYPE, typeof(CenIoIr104_), (id, name, dType, regType, regID, proc) => new CenIoIr104_(id, name, regID, proc));
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }
}
