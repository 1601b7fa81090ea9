namespace TalraTix{
	public class GlsOirlcl_ : Device2, IGlsOccupancySensorBase {
		public const string DTYPE = "GLS-OIRLCL";
		public readonly Sig2D EnableRawStates, ForceOccupied, ForceVacant;
		public readonly Sig2AFB RemoteTimeout;
		public readonly ISig2[] I;
		public Sig2DI Raw_Occupancy => (Sig2DI)I[0];
		public Sig2DI Room_Occupied => (Sig2DI)I[1];
		public Sig2DI Room_Vacant => (Sig2DI)I[2];
		public GlsOirlcl_(string id, string name, uint regID, IProcIXF proc) : base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc) {
			// Input IDs are numbered from 1, so I[0] has the ID id.I.1; SetValBind is cleared on
			// the inputs, while the other digital signals get SetDefaultBind.
			var I = AM.ArrayOf(x => new Sig2DI(id + ".I." + (x + 1), x, 0, null, this, proc) { SetValBind = null }, 3);
			this.I = I;
			RemoteTimeout = new Sig2AFB(id + ".RemoteTimeout", 0, 0, null, this, proc);
			ForceOccupied = new Sig2D(id + ".ForceOccupied", 0, 0, null, this, proc).SetDefaultBind();
			ForceVacant = new Sig2D(id + ".ForceVacant", 0, 0, null, this, proc).SetDefaultBind();
			EnableRawStates = new Sig2D(id + ".EnableRawStates", 0, 0, null, this, proc).SetDefaultBind();
			// Raw states start enabled.
			EnableRawStates.Val = 1;
		}
		public override string ToString() => GetType().Name + $"[{ID}]";

	}
}
