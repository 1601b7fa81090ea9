/*
 * Media-player object whose SigAttr fields are filled by SetSigFields in the constructor. The
 * three Sig2D fields and Player_Name land in the input lists, while the two Sig2SFB fields go to
 * slot-2 outputs with their feedback in the inputs. Bind then registers chosen signals with a
 * SigIO.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TalraTix
{
	public class SO_MediaPlayer : TPSmart_base0
	{
		public readonly Sig2AI Media_Select;

		[SigAttr(1)]
		public Sig2D Refresh;

		[SigAttr(2)]
		public Sig2D Offline;

		[SigAttr(3)]
		public Sig2D Use_Message;

		[SigAttr(1)]
		public Sig2SFB Crpc;

		[SigAttr(2)]
		public Sig2S Player_Name;

		[SigAttr(3)]
		public Sig2SFB Message;

		public SO_MediaPlayer(TPBase tp, uint id, params object[] a) : base(tp, id)
		{
			try
			{
				// Media_Select has no SigAttr, so it is built here rather than by SetSigFields.
				Media_Select = new Sig2AI(this.ID + "Media_Select");
				this.SetSigFields(SigFields, Sigs_I, Sigs_O);
			}
			catch (Exception e) { AM.Ex(e, this + "()"); }
		}

		public void Bind(SigIO io)
		{
			io.I.A.TryAdd(Media_Select);
			io.TryAdd(Message);
			io.TryAdd(Crpc);
			io.O.D.TryAdd(Refresh);
			io.O.D.TryAdd(Use_Message);
			io.O.D.TryAdd(Offline);
		}

		/// <summary>
		/// Static cache shared by all instances; the first access fills it through GetSigFields.
		/// </summary>
		static KeyValuePair<int, FieldInfo>[] _SigFields;

		public KeyValuePair<int, FieldInfo>[] SigFields => _SigFields ?? (_SigFields = this.GetSigFields());

		public override string ToString() => GetType().Name + " " + ID;
    }
}
