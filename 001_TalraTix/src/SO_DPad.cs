/*
 * Defines a five-button direction pad whose signal fields carry ids 1 to 5. The constructor passes
 * the tagged fields and the base's signal collections to IDAS_e.SetSigFields.
 */
using System;
using System.Collections.Generic;

namespace TalraTix



{
	public class SO_DPad : TPSmart_base0
	{
		[SigAttr(1)] public Sig2DI Up;
		[SigAttr(2)] public Sig2DI Dn;
		[SigAttr(3)] public Sig2DI Left;
		[SigAttr(4)] public Sig2DI Right;
		[SigAttr(5)] public Sig2DI OK;


		public SO_DPad(TPBase tp, uint id, params object[] a) : base(tp, id)
		{
			try
			{
				IDAS_e.SetSigFields(this, SigFields, Sigs_I, Sigs_O);

			}
			catch (Exception e)
			{
				AM.Ex(e, ToString() + "()");
			}
		}
		/// <summary>
		/// The cache is static, so it is built on first use and shared by every instance.
		/// </summary>
		private static KeyValuePair<int, System.Reflection.FieldInfo>[] _SigFields;

		public KeyValuePair<int, System.Reflection.FieldInfo>[] SigFields => _SigFields ?? (_SigFields = IDAS_e.GetSigFields(this));

		public override string ToString() => GetType().Name + " " + ID;

	}

}
