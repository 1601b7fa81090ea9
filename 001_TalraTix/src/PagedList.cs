/*
 * Pages through an in-memory list, with slot creation and updating supplied as delegates. With
 * checkNext off, HasNext is true whenever a page comes back full.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using System.Text.Json.Serialization;

namespace TalraTix
{
	public class PagedList<TItem, TUi> : PagedItems<TItem, TUi>
	{
		public PagedList(string name, int itemsPerPage, Func<int, string, TUi> createUi, UpdateUi_del updateUi = null,
			List<TItem> sourceList = null) : base(name, itemsPerPage, false)
		{
			try
			{
				// A given list is kept as is, so SetItems clears and refills the caller's list.
				_SourceList = sourceList ?? new List<TItem>(itemsPerPage);
				UpdateUi = updateUi;
				_createUi = createUi;

				// Nothing can follow until items are set and the first page is loaded.
				HasNext = false;
			}
			catch (Exception e)
			{
				AM.Ex(e, ToString() + "()");
			}
		}

		public readonly List<TItem> _SourceList;
		private readonly Func<int, string, TUi> _createUi;

		public IReadOnlyList<TItem> SourceList => _SourceList;

		public void SetItems(IEnumerable<TItem> items)
		{
			_SourceList.Clear();
			_SourceList.AddRange(items);

			// The view goes back to the first page after each replacement.
			SetIx0(0);
		}

		protected override IEnumerable<TItem> GetItems(int ix0, int count) => _SourceList.Skip(ix0).Take(count);

		protected override TUi CreateUi(int ix, string itemIxStr) => _createUi.Invoke(ix, itemIxStr);
	}
}
