/*
 * Creates a signal that carries another signal's value under the ID suffix ".Transit", with the
 * input flag inverted. Only when the transit is local and the source is not does it link the two:
 * source changes are copied in, and its feedback writes back to the source.
 */
using System;

namespace TalraTix
{
	public partial class ProcList_
	{
		public class TransitSig : Sig2FB
		{
			public TransitSig(ISig2 mSig, IProcIXF proc)
				 : base(null, mSig.SigType, !mSig.IsInput, mSig.ID + ".Transit", 0, 0, null, proc)
			{
				try
				{
					if (IsLocal)
					{
						if (mSig.IsLocal)
							throw new ArgumentException("both local");
						mSig.SigChanged += (s, e) => SetVal(mSig.Val, mSig.ValS);
						if (mSig is ISig2FB mfb)
							FB.SetValBind = (s) => mfb.SetVal(Val, ValS);
						else
							FB.SetValBind = (s) => mSig.SetVal(Val, ValS);
					}
				}
				catch (Exception e) { AM.Ex(e, $"{this}()"); }
			}

			public override string ToString() => GetType().Name + "[" + ID + "]";
		}
	}
}
