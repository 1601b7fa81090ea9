namespace TalraTix
{
    public class SigIO
    {
        public readonly SigDas I;

        public readonly SigDas O;

        readonly SigDas[] IO;

        public SigDas this[bool isInput] => isInput ? I : O;

		public SigDas this[int ioIX] => IO[ioIX];

		public SigArr this[string ioDAS] => ioDAS.Length < 2 ? null : IO["IO".IndexOf(ioDAS[0])]["DAS".IndexOf(ioDAS[1])];

		/// <summary>DI+DO</summary>
		public int Count => I.Count + O.Count;


		public ITriListConsumer TriListBounded { get; set; }

		public SigIO()
		{
			I = new SigDas(true);
			O = new SigDas(false);
			IO = [I, O];
		}

		public Sig2D TryAddDWithFB<T>(T sig, bool fbIsOut = true)
			where T : Sig2D => _TryAddWithFB(sig, new Sig2D(sig.ID + "_fb"), fbIsOut);

		public Sig2A TryAddAWithFB<T>(T sig, bool fbIsOut = true)
			where T : Sig2A => _TryAddWithFB(sig, new Sig2A(sig.ID + "_fb"), fbIsOut);

		private T _TryAddWithFB<T>(ISig2 sig, T sigFB, bool fbIsOut = true) where T : class, ISig2
		{
			try
			{
				sig.SetValChanged += (s, e) => sigFB.SetVal(sig.Val);
				sigFB.SetSetValBind(v => sig.SetVal(v));
				ISig2 o, s;
				if (fbIsOut)
				{
					o = sig;
					s = sigFB;
				}
				else
				{
					s = sig;
					o = sigFB;
				}
				// Throws, which is logged and returns null, when exactly one of the pair is
				// already registered. If both are registered, the adds fail as duplicates and null
				// is returned as well.
				if (I.Contains(o) ^ O.Contains(s))
					throw new System.NotImplementedException("Partially in");

				// O.TryAdd runs only if I.TryAdd succeeded.
				if (I.TryAdd(o) && O.TryAdd(s))
					return sigFB;
			}
			catch (System.Exception e) { AM.Ex(e, this + $"TryAddWithFB({sig})"); }
			return null;
		}

		/// <summary>
		/// Applies the same rules as _TryAddWithFB to a signal that already owns its FB, without
		/// adding new links; returns true only when both adds succeed.
		/// </summary>
		public bool TryAdd(ISig2FB sig, bool fbIsOut = true)
		{
			try
			{
				ISig2 o, s;
				if (fbIsOut)
				{
					o = sig;
					s = sig.FB;
				}
				else
				{
					s = sig;
					o = sig.FB;
				}
				if (I.Contains(o) ^ O.Contains(s))
					throw new System.NotImplementedException("Partially in");

				return I.TryAdd(o) && O.TryAdd(s);
			}
			catch (System.Exception e) { AM.Ex(e, this + $"TryAdd({sig})"); }
			return false;
		}


		/// <summary>
		/// The sides are crossed: the object's input lists go to O, and the values of its output
		/// dictionaries go to I.
		/// </summary>
		public void Add(TPSmart_base0 so)
		{
			try
			{

				for (int i = 0; i < 3; i++)
				{
					O.DAS[i].AddRange(so.Sigs_I[i]);
					I.DAS[i].AddRange(so.Sigs_O[i].Values);

				}
			}
			catch (System.Exception e) { AM.Ex(e, this + $"Add({so})"); }
		}

		public void ExportSimplRsd(string fin)
		{

		}
	}
}
