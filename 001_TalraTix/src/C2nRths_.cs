/*
 * Models a room temperature and humidity sensor device as three signals: a temperature signal
 * built without the processor reference, and signals T and H. Bind connects T and H to a climate
 * UI and pushes their values into it.
 */
namespace TalraTix
{
    public class C2nRths_ : Device2
    {
        public const string DTYPE = "C2N-RTHS";
        public readonly Sig2D TempInDegreesC;
        public readonly Sig2AI T, H;
        public C2nRths_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc)
        {
            TempInDegreesC = new Sig2D(id + ".TempInDegreesC", 0, 0, null, this, null);
            T = new Sig2AI(id + ".T", 0, 0, null, this, proc);
            H = new Sig2AI(id + ".H", 0, 0, null, this, proc);
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";
        /// <summary>
        /// Connects T and H as the climate UI's regulation temperature and humidity feedback, then
        /// refreshes both at once so the UI shows values from before it was bound.
        /// </summary>
        public void Bind(IClimaUI cl)
        {
            cl.RegulationTemp_FBC10 = T;
            cl.RegulationHumidity_FB = H;
            T.Refresh(false);
            H.Refresh(false);
        }
    }
}
