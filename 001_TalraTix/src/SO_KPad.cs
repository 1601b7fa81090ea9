/*
 * Defines a twelve-key keypad whose signal fields carry ids 1 to 12. Key_0 takes id 10, after
 * Key_9, and the two misc keys take 11 and 12. The constructor passes the tagged fields and the
 * base's signal collections to IDAS_e.SetSigFields.
 */
using System;
using System.Collections.Generic;

namespace TalraTix



{
	public class SO_KPad : TPSmart_base0
	{
		[SigAttr(1)] public Sig2DI Key_1;
		[SigAttr(2)] public Sig2DI Key_2;
		[SigAttr(3)] public Sig2DI Key_3;
		[SigAttr(4)] public Sig2DI Key_4;
		[SigAttr(5)] public Sig2DI Key_5;
		[SigAttr(6)] public Sig2DI Key_6;
		[SigAttr(7)] public Sig2DI Key_7;
		[SigAttr(8)] public Sig2DI Key_8;
		[SigAttr(9)] public Sig2DI Key_9;
		[SigAttr(10)] public Sig2DI Key_0;
		[SigAttr(11)] public Sig2DI Key_Misc1;
		[SigAttr(12)] public Sig2DI Key_Misc2;

		public SO_KPad(TPBase tp, uint id, params object[] a) : base(tp, id)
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
