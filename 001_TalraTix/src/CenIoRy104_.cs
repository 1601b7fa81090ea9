/*
 * Four relay signals on an IP-registered device, plus addDev, which registers this type's
 * constructor under DTYPE.
 */
namespace TalraTix
{
    /// <summary>
    /// CEN-IO-RY-104: four relays on the network.
    /// </summary>
    public class CenIoRy104_ : Device2
    {
        public const string DTYPE = "CEN-IO-RY-104";
        public readonly ISig2[] L;
        public CenIoRy104_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.IP, regID, proc)
        {
            // Each signal's ID gets x + 1 while the signal itself takes x, so for x = 0 the ID
            // ends in ".1".
            L = AM.ArrayOf(x => new Sig2D(id + "." + (x + 1).ToString(), x, 0, null, this, proc), 4);
        }
        public static void addDev() => addDev(DTYPE, typeof(CenIoRy104_), (id, name, dType, regType, regID, proc) => new CenIoRy104_(id, name, regID, proc));
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }
}
