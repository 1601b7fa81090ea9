/*
 * Shows a list one page at a time through a fixed set of UI slots, with ItemsPerPage equal to the
 * slot count. Init builds every slot with CreateUi; UiPrefix must be set before Init and SetIx0
 * after it. SetIx0 fetches the items from GetItems, sets HasNext and fills L with the page. It
 * then calls UpdateUi for each slot, marking slots past the end as not visible. Indexing and
 * enumeration return the UI slots, with enumeration limited to the filled ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix
{
	public abstract class PagedItems<TItem, TUi> : IReadOnlyList<TUi>
	{
		public PagedItems(string name, int itemsPerPage, bool checkNext = true)
		{
			try
			{
				Name = name;
				UiArr = new TUi[itemsPerPage];

				ItemClicked = AM.DefaultAction<int, TItem, TUi>(() => ToString() + ".ItemClickedFun");

				// When enabled, one extra item is requested per page so HasNext can tell whether
				// more items follow.
				this.checkNext = checkNext ? 1 : 0;

			}
			catch (Exception e)
			{
				AM.Ex(e, ToString() + "()");
			}
		}

		public override string ToString()
		{
			return GetType().Name + "[" + Name + "]";
		}

		public readonly string Name;
		public readonly TUi[] UiArr;

		public delegate void UpdateUi_del(int ix, TItem item, TUi ui, bool visible);

		public UpdateUi_del UpdateUi { get; set; }

		public int Ix0 { get; private set; }
		public void OnClicked(int ix)
		{
			try
			{
				// ix is the slot index, while the handler receives the absolute item index ix +
				// Ix0.
				ItemClicked.Invoke(ix + Ix0, L[ix], UiArr[ix]);
			}
			catch (Exception e)
			{
				AM.Ex(e, ToString() + $"OnClicked({ix})");
			}
		}

		public int ItemsPerPage => UiArr.Length;
		public Action<int, TItem, TUi> ItemClicked = (x, t, ui) => { };

		public virtual bool HasNext { get; protected set; } = true; // some implementations will set it to true until it returns less items than asked
		private readonly int checkNext;
		protected readonly List<TItem> L = new List<TItem>();

		protected abstract IEnumerable<TItem> GetItems(int ix0, int count);



		protected abstract TUi CreateUi(int ix, string itemIxStr);

		private string _uiPrefix = "";
		public string UiPrefix
		{
			get => _uiPrefix;
			set
			{
				// The setter is refused after Init, because by then UiArr[0] already holds a slot
				// built with the old prefix.
				if (UiArr[0] != null) throw new Exception("has already init");
				_uiPrefix = value;
			}
		}

		public virtual void Init()
		{
			for (int i = 0; i < UiArr.Length; i++)
			{
				// For example, an empty prefix and slot 3 give "Item03".
				UiArr[i] = CreateUi(i, UiPrefix + $"Item" + i.ToString("00"));
			}
		}


		#region IReadOnlyList
		public TUi this[int index]
		{
			get
			{
				return UiArr[index];
			}
		}
		public int Count => L.Count;
		public IEnumerator<TUi> GetEnumerator()
		{
			// Only slots holding an item on the current page are enumerated.
			var xx = UiArr.Take(Count);
			return xx.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			var xx = UiArr.Take(Count);
			return xx.GetEnumerator();
		}
		#endregion

		public virtual void SetIx0(int ix0)
		{
			try
			{
				ix0 = ix0 <= 0 ? 0 : ix0;

				// With 5 slots and checkNext on, 6 items are requested: 6 returned sets HasNext
				// true, 5 returned sets it false. With checkNext off, a full page of 5 sets it
				// true.
				var items = GetItems(ix0, ItemsPerPage + checkNext).ToList();

				HasNext = items.Count >= ItemsPerPage + checkNext;
				// An empty result leaves Ix0, L and the slots unchanged; only HasNext is updated.
				if (items.Count == 0) return;

				Ix0 = ix0;

				L.Clear();
				L.AddRange(items.Take(ItemsPerPage));

				// UpdateUi must be set. Unused slots get a default item and visible false so they
				// can be hidden.
				for (int i = 0; i < UiArr.Length; i++)
				{
					if (i < L.Count)
						UpdateUi(i, L[i], UiArr[i], true);
					else
						UpdateUi(i, default, UiArr[i], false);
				}
			}
			catch (Exception e)
			{
				AM.Ex(e, this + $".SetIx0({ix0})");
			}
		}

		public virtual bool HasPrev => Ix0 > 0;
		/// <summary>
		/// For example, Ix0 3 with 5 per page gives 0, because the result never goes below zero.
		/// </summary>
		public int PrevIx => Math.Max(0, Ix0 - ItemsPerPage);
		public int NextIx => Ix0 + ItemsPerPage;

		public void PagePrev() => SetIx0(PrevIx);
		public void PageNext() => SetIx0(NextIx);


	}


}
