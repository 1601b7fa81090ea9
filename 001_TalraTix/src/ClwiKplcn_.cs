/*
 * Models a keypad device with six input and six feedback signals, named with one-based suffixes.
 */
namespace TalraTix
{
    public class ClwiKplcn_ : Device2
    {
        public const string DTYPE = "CLWI-KPLCN";
        public readonly ISig2[] I, FB;
        public ClwiKplcn_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            // Each input clears SetValBind after construction, so setting an input value is not
            // routed to a bind action; x runs 0..5 and names run ".I.1" to ".I.6".
            I = AM.ArrayOf<Sig2D>(x => new Sig2D(id + ".I." + (x + 1).ToString(), x, 0, null, this, proc) { SetValBind = null }, 6);
            FB = AM.ArrayOf<Sig2D>(x => new Sig2D(id + ".FB." + (x + 1).ToString(), x, 0, null, this, proc), 6);
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }
}
