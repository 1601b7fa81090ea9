/*
 * Models a device with two sets of eight signals created at construction.
 */
namespace TalraTix
{
	/// <summary>
	/// https://pro.control4.com/device/cresnet-8-channel-dry-contact-input-module-din-8sw8
	/// </summary>
	public class Din8Sw8i_ : Device2
	{
		public const string DTYPE = "DIN-8SW8";

		public readonly ISig2[] L, I;

		public Din8Sw8i_(string id, string name,
			uint regID,
			IProcIXF proc)
			: base(id, name, DTYPE,
				RegisterType_e.Cresnet, regID, proc)
		{
			L = AM.ArrayOf(x => new Sig2D(id + "." + (x + 1).ToString(), x, 0, null, this, proc), 8);
			I = AM.ArrayOf(x => new Sig2D(id + ".I." + (x + 1).ToString(), x, 0, null, this, proc) { SetValBind = null }, 8);
		}

		public override string ToString()
		{
			return GetType().Name + "[" + ID + "]";
		}
	}
}
