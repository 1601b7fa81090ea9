/*
 * Ordered list of distinct signals, each wrapped in an Item numbered from 1 in the order added.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
	public class SigArr
	{
		public readonly List<Item> Items = [];

		private readonly HashSet<ISig2> REG = [];

		public int Count => Items.Count;

		public bool Contains(ISig2 sig) => REG.Contains(sig);

		public bool TryAdd(ISig2 sig)
		{
			// Duplicates are detected by the HashSet, so the same signal is logged and rejected
			// instead of getting a second number.
			if (!REG.Add(sig))
			{
				AM.Error("duplicate signal ID " + sig.ID);
				return false;
			}
			// The first signal gets Num 1, the second gets 2, and so on.
			var o = new Item((uint)(Items.Count + 1), sig);
			Items.Add(o);
			return true;
		}

		public class Item
		{
			public readonly uint Num;
			public readonly ISig2 Sig;

			public Item(uint num, ISig2 sig)
			{
				Num = num;
				Sig = sig;
			}
            public override string ToString() => String.Format("Arr[{0}]: {1}", Num, Sig.GetIDVal(false));
        }

		public void AddRange(IEnumerable<ISig2> sigs)
		{
			foreach (var x in sigs) TryAdd(x);
		}
	}
}
