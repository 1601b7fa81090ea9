/*
 * Digital input set to the OR of a list of source signals. A change in any source calls CheckSigs,
 * which evaluates a cached check delegate and writes the result through SetValIfDiff.
 */
using System.Collections.Generic;

namespace TalraTix
{
	public class Sig2OR : Sig2DI
	{
		public const string SUFFIX = ".OR";

		public IReadOnlyList<ISig2> Sigs => InSigs;
		private readonly List<ISig2> InSigs = [];

		/// <summary>
		/// Cached evaluator; null means it must be rebuilt for the current count, which Add forces
		/// after appending a source.
		/// </summary>
		System.Func<bool> _check;

		public Sig2OR(object userObject, string id, IProcIX proc, params ISig2[] sigs) : base(userObject, id, proc)
		{
			InSigs.AddRange(sigs);
			foreach (var x in sigs)
			{
				x.Subscribe(v => CheckSigs(), false);
			}
			_check = null;
		}

		public void Add(ISig2 sig)
			=> Sync.DoCatch(() =>
			{
				sig.Subscribe(v => CheckSigs(), false);
				InSigs.Add(sig);
				_check = null;
			}, $"{this}Add");

		public void CheckSigs() => Sync.DoCatch(() =>
		{
			if (_check == null)
			{
				// Fixed forms cover up to three sources without a loop; with no sources the result
				// is always false.
				switch (InSigs.Count)
				{
					case 0: _check = () => false; break;
					case 1: _check = () => InSigs[0].Val != 0; break;
					case 2: _check = () => InSigs[0].Val != 0 | InSigs[1].Val != 0; break;
					case 3: _check = () => InSigs[0].Val != 0 | InSigs[1].Val != 0 | InSigs[2].Val != 0; break;
					default:
						{
							_check = () =>
							{
								// Tests the first four sources together, then the rest in order;
								// any nonzero source makes the result true.
								if (InSigs[0].Val != 0 | InSigs[1].Val != 0 | InSigs[2].Val != 0 | InSigs[3].Val != 0)
									return true;
								for (int i = 4; i < InSigs.Count; i++) if (InSigs[i].Val != 0)
										return true;
								return false;
							};
						}
						break;
				}
			}
			this.SetValIfDiff(_check());
		}, $"{this}CheckSigs");

		public override string ToString() => GetType().Name + "[" + ID + "]";

	}
}
