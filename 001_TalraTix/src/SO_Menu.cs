/*
 * Keeps a numbered menu list. Each added item takes the next index, is made visible, and has its
 * mode and label sent when those steps are on. A click highlights the one chosen item and runs its
 * action. Page-bound items also move the highlight when their page is pressed.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
	public class SO_Menu : TPSmart_base
	{
		public SO_Menu(TPBase tp, uint id, int maxItems, char listType, uint stepD = 1, uint stepA = 1, uint stepS = 1)
			: base(tp, id, maxItems, listType, stepD, stepA, stepS)
		{
		}

		public int SelectedNum;

		public void DoClicked(int num)
		{
			try
			{
				SelectedNum = num;
				// Clicks are 1-based: num 3 highlights and runs Items[2]. Num 0 runs nothing and,
				// with stepD, clears every highlight.
				--num;

				if (stepD > 0)
					for (int n = 0; n < Items.Count; ++n)
						SetD(n == num, n);

				if (num >= 0)
					Items[num].Act();
			}
			catch (Exception e) { AM.Ex(e, $"{this}.DoClicked({num + 1})"); }
		}

		public Dat AddCheckCap(int capNum, string label, int mode, ISig2FB page, Action act = null, object userItem = null)
		{
			var item = page == null ? Add(label, mode, act, userItem) : Add(label, mode, page, act, userItem);
			// Items must be added in capability order, so capNum 4 must land at IX 3. On a
			// mismatch it throws, but the item is already in the list.
			if (item.IX != capNum - 1)
				throw new Exception($"{this}.AddCheckCap {label} capability:{capNum} not same as item no:{item.IX + 1}");
			return item;
		}
		public Dat Add(string label, int mode, ISig2FB page, Action act = null, object userItem = null)
		{
			// The item action pulses the page's feedback before the caller's action. With
			// highlighting on, any press of the page highlights this item.
			var ret = Add(label, mode, () => { page.FB.DoOS(1); act?.Invoke(); }, userItem);
			if (stepD > 0)
				page.OnPressSubscribe((_) => SetFB(ret.IX));
			return ret;
		}

		public void SetFB(int ix)
		{
			for (int n = 0; n < Items.Count; ++n)
				SetD(n == ix, n);
		}

		public Dat Add(string label, int mode, Action act, object userItem = null)
		{
			try
			{
				int ix = Items.Count;
				var ret = new Dat(ix, label, mode, act, userItem);
				Items.Add(ret);
				vis[ix].SetVal(true);
				if (stepA > 0)
					SetA(Items[ix].Mode, ix);
				if (stepS > 0)
					SetS(Items[ix].Label, ix);
				return ret;
			}
			catch (Exception e) { AM.Ex(e, $"{this}.BindComplete()"); }
			// Returns null when adding fails, after the exception is logged.
			return null;
		}
		public readonly List<Dat> Items = new List<Dat>();

		public class Dat
		{
			public readonly int IX;
			public object UserItem;
			public readonly string Label;
			public readonly int Mode;
			public readonly Action Act;
			public Dat(int ix, string label, int mode, Action act, object userItem = null)
			{
				IX = ix;
				Label = label;
				Mode = mode;
				Act = act;
				UserItem = userItem;
			}
		}
	}
}
