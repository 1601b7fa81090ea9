/*
 * Models an eight-port IO device: each VersiPort_ gets index 0..7 and so IDs ending V1..V8.
 */
namespace TalraTix
{
    public class DinIO8_ : Device2
    {
        public const string DTYPE = "DIN-IO8";
        public readonly VersiPort_[] VersiPorts;
        public DinIO8_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            VersiPorts = AM.ArrayOf<VersiPort_>(x => new VersiPort_(this, x), 8);
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";

    }
}
