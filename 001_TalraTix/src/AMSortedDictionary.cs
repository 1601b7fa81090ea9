/*
 * Keeps values sorted by key while tagging each one with the position at which it was added, so
 * callers can look up by key, enumerate in key order and still recover insertion order through IX.
 * Add(key, val) is the working way to insert. The sorted Dictionary and the insertion-ordered List
 * are filled together and cleared together, which keeps each IX equal to its entry's List
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix
{
	/// <summary>
	/// Immutable entry: IX is the insertion index that AMSortedDictionary.Add assigns, and Key and
	/// Value are what was added.
	/// </summary>
	public class IXKVal<TKey, TValue>
	{
		public readonly int IX;
		public readonly TKey Key;
		public readonly TValue Value;

		public IXKVal(int iX, TKey key, TValue value)
		{
			IX = iX;
			Key = key;
			Value = value;
		}

		public override string ToString()
		{
			return GetType().Name + string.Format("[IX:{0}, Key:{1}, Val:{2}]", IX, Key, Value);
		}
	}

	public class AMSortedDictionary<TKey, TVal> : IDictionary<TKey, IXKVal<TKey, TVal>>
	{
		public readonly string ID;
		public override string ToString()
		{
			return GetType().Name + "[" + ID + "]";
		}

		private readonly SortedDictionary<TKey, IXKVal<TKey, TVal>> Dictionary = new SortedDictionary<TKey, IXKVal<TKey, TVal>>();
		private readonly List<IXKVal<TKey, TVal>> List = new List<IXKVal<TKey, TVal>>();

		public AMSortedDictionary(string id)
		{
			ID = id;
		}

		public IXKVal<TKey, TVal> this[TKey key]
		{
			get => Dictionary[key];
			set => throw new NotImplementedException();
		}

		public ICollection<TKey> Keys => Dictionary.Keys;

		public ICollection<IXKVal<TKey, TVal>> Values => Dictionary.Values;

		public int Count => Dictionary.Count;

		public bool IsReadOnly => false;

		public IXKVal<TKey, TVal> Add(TKey key, TVal val)
		{
			try
			{

				// IX is List.Count before the add, so entries get 0, 1, 2... in insertion order;
				// adding "b" then "a" gives b IX 0 and a IX 1, yet enumeration yields a first.
				var kv = new IXKVal<TKey, TVal>(List.Count, key, val);
				// A duplicate key throws here before List.Add runs, so the List never gains an
				// entry the Dictionary lacks; the exception is logged and null is returned.
				Dictionary.Add(key, kv);
				List.Add(kv);
				return kv;
			}
			catch (Exception ex)
			{
				AM.Ex(ex, $"{this}Add({key}, {val})");
			}
			return null;
		}

		public void Add(TKey key, IXKVal<TKey, TVal> value)
		{
			throw new NotImplementedException();
		}

		public void Add(KeyValuePair<TKey, IXKVal<TKey, TVal>> item)
		{
			throw new NotImplementedException();
		}

		public void Clear()
		{
			Dictionary.Clear();
			// Both are cleared so the next Add starts again at IX 0.
			List.Clear();
		}

		public bool Contains(KeyValuePair<TKey, IXKVal<TKey, TVal>> item)
		{
			return Dictionary.Contains(item);
		}

		public bool ContainsKey(TKey key)
		{
			return Dictionary.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<TKey, IXKVal<TKey, TVal>>[] array, int arrayIndex)
		{
			Dictionary.CopyTo(array, arrayIndex);
		}

		public IEnumerator<KeyValuePair<TKey, IXKVal<TKey, TVal>>> GetEnumerator()
		{
			return Dictionary.GetEnumerator();
		}

		public bool Remove(TKey key)
		{
			throw new NotImplementedException();
		}

		public bool Remove(KeyValuePair<TKey, IXKVal<TKey, TVal>> item)
		{
			throw new NotImplementedException();
		}

		public bool TryGetValue(TKey key, out IXKVal<TKey, TVal> value)
		{
			return Dictionary.TryGetValue(key, out value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Dictionary.GetEnumerator();
		}
	}
}
