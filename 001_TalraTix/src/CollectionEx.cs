/*
 * Three key-to-value collections that add lookup rules on top of a plain Dictionary. DictionaryIx
 * numbers its entries by insertion order. DictionaryMultiWord splits each key into words and
 * stores them in a word trie, so a lookup falls back to the longest stored word prefix of the key.
 * DictionaryStartsWith keeps string keys in a character trie, so a lookup succeeds when the
 * searched text begins with a stored key; exact-key operations go to a parallel plain dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix
{
	public class DictionaryIx<TKey, TVal> : IReadOnlyDictionary<TKey, DictionaryIx<TKey, TVal>.IxKeyValue> where TKey : System.IComparable<TKey>
	{
		public IReadOnlyDictionary<TKey, IxKeyValue> Dictionary => _Dic;
		public IEnumerable<TKey> Keys => _Dic.Keys;
		public IEnumerable<IxKeyValue> Values => _Dic.Values;
		public int Count => _Dic.Count;
		public IxKeyValue this[TKey key] => _Dic[key];

		private readonly Dictionary<TKey, IxKeyValue> _Dic = new Dictionary<TKey, IxKeyValue>();
		public class IxKeyValue
		{
			public readonly int IX;
			public readonly TKey Key;
			public TVal Value;

			public IxKeyValue(int iX, TKey key, TVal value)
			{
				IX = iX;
				Key = key;
				Value = value;
			}
		}

		public IxKeyValue Add(TKey key, TVal value)
		{
			// IX is the count before insertion, so entries are numbered 0, 1, 2... in the order
			// added; a duplicate key throws from _Dic.Add and is not caught here.
			var rc = new IxKeyValue(_Dic.Count, key, value);
			_Dic.Add(key, rc);
			return rc;
		}

		public bool ContainsKey(TKey key)
		{
			return _Dic.ContainsKey(key);
		}

		public bool TryGetValue(TKey key, out IxKeyValue value)
		{
			return _Dic.TryGetValue(key, out value);
		}

		public IEnumerator<KeyValuePair<TKey, IxKeyValue>> GetEnumerator()
		{
			return _Dic.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)_Dic).GetEnumerator();
		}
	}

	public class DictionaryMultiWord<TValue> : DictionaryMultiWord<string, TValue>
	{
		/// <summary>
		/// Words are the pieces between splitChar, trimmed, with empty pieces dropped: with ',' the
		/// key "a, b ,,c" gives ["a","b","c"].
		/// </summary>
		public DictionaryMultiWord(char splitChar) :
			base(s => s.Split(splitChar).Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)).ToArray())
		{
		}
	}

	public class DictionaryMultiWord<TKey, TValue> : IDictionary<TKey, TValue>
	{
		public readonly Dictionary<TKey, TValue> D = new Dictionary<TKey, TValue>();

		#region words

		readonly Func<TKey, string[]> GetWords;
		/// <summary>
		/// Root of the word trie: each word leads to a WItem whose own W holds the next words, and
		/// a WItem has a value only where a stored key ends.
		/// </summary>
		readonly Dictionary<string, WItem> W = new Dictionary<string, WItem>();
		private class WItem
		{
			readonly public Dictionary<string, WItem> W = new Dictionary<string, WItem>();

			private TValue _value;

			public TValue Value
			{
				get => _value;
				set
				{
					_value = value;
					HasValue = true;
				}
			}

			public bool HasValue { get; private set; }
		}
		public DictionaryMultiWord(Func<TKey, string[]> getWords)
		{
			// Wraps the splitter so that an empty word list or a blank word is rejected with
			// ArgumentException before any insert or lookup uses it.
			GetWords = key =>
			{
				var rc = getWords(key);
				if (rc.Length == 0 || rc.Any(x => string.IsNullOrWhiteSpace(x)))
					throw new ArgumentException("invalid key " + key);
				return rc;
			};
		}

		public void Add(TKey key, TValue value)
		{
			Add(new KeyValuePair<TKey, TValue>(key, value));
		}
		public void Add(KeyValuePair<TKey, TValue> item)
		{
			try
			{
				var wds = GetWords(item.Key);
				// Added to D before the trie walk, so a duplicate exact key throws here and leaves
				// the trie unchanged.
				D.Add(item.Key, item.Value);

				var wx = W;
				string w;
				for (var i = 0; i < wds.Length - 1; i++)
				{
					w = wds[i];
					if (wx.TryGetValue(w, out var wi))
					{
						wx = wi.W;
					}
					else
					{
						wi = new WItem();
						wx.Add(w, wi);
						wx = wi.W;
					}
				}
				w = wds.Last();
				if (wx.TryGetValue(w, out var wi2))
				{
					// A different key that splits into the same words, such as "a,b" and "a, b",
					// ends at this same node; the exception is caught below and logged, not
					// rethrown.
					if (wi2.HasValue)
						throw new Exception("has already value " + wi2.Value);
					wi2.Value = item.Value;
				}
				else
				{
					wx.Add(w, new WItem { Value = item.Value });
				}
			}
			catch (Exception ex)
			{
				AM.Ex(ex, $"{this}.Add({item.Key}, {item.Value})");
			}
		}

		#endregion

		#region IDictionary<string, TValue>

		public ICollection<TKey> Keys => D.Keys;

		public ICollection<TValue> Values => D.Values;

		public int Count => D.Count;

		public bool IsReadOnly => ((ICollection<KeyValuePair<TKey, TValue>>)D).IsReadOnly;

		public TValue this[TKey key] { get => D[key]; set => D[key] = value; }

		public bool ContainsKey(TKey key)
		{
			// Uses the trie fallback, so this is also true when only a word prefix of key is
			// stored.
			return TryGetValue(key, out _);
		}

		public bool Remove(TKey key)
		{
			throw new NotImplementedException();
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return TryGetValue(key, out value, true);
		}
		public bool TryGetValue(TKey key, out TValue value, bool checkD)
		{
			if (checkD && D.TryGetValue(key, out value))
				return true;

			value = default;
			try
			{
				var rc = false;

				var wds = GetWords(key);
				var wx = W;
				// Walks the key's words, keeps the value of the deepest node passed that has one,
				// and stops at the first word missing from the trie. With "a" and "a,b,c" stored,
				// "a,b,x" returns the value of "a" and "a,b,c,d" returns that of "a,b,c".
				for (var i = 0; i < wds.Length; i++)
				{
					var w = wds[i];
					if (wx.TryGetValue(w, out var wi))
					{
						wx = wi.W;
						if (wi.HasValue)
						{
							value = wi.Value;
							rc = true;
						}
					}
					else
					{
						return rc;
					}
				}

				return rc;
			}
			catch (Exception ex)
			{
				// An invalid key, one with no words or a blank word, ends up here, is logged, and
				// the lookup reports false.
				AM.Ex(ex, $"{this}.TryGetValue {key}");
			}
			return false;
		}

		public void Clear()
		{
			D.Clear();
			W.Clear();
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey, TValue>>)D).Contains(item);
		}
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<TKey, TValue>>)D).CopyTo(array, arrayIndex);
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey, TValue>>)D).Remove(item);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return D.GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)D).GetEnumerator();
		}

		#endregion
	}

	public class DictionaryStartsWith<T> : IDictionary<string, T>
	{
		readonly Dictionary<string, T> D0 = new Dictionary<string, T>(); //to have dictionary behaviour, keys are repeated in D
		/// <summary>
		/// Character trie: each char maps either to a nested Dictionary&lt;char, object&gt; for
		/// longer keys or to the stored KeyValuePair where a key ends.
		/// </summary>
		readonly Dictionary<char, object> D = new Dictionary<char, object>();

		public DictionaryStartsWith() { }

		public void Add(string key, T value)
		{
			Add(new KeyValuePair<string, T>(key, value));
		}
		public void Add(KeyValuePair<string, T> item)
		{
			var d = D;

			var key = item.Key;
			// A key ends where its last char would branch, so no stored key may be a prefix of
			// another. An earlier key met on the way throws here, and a clash at the last char
			// makes d.Add throw, as an exact duplicate does; an empty key throws from key.Last().
			for (var i = 0; i < key.Length - 1; i++)
			{
				if (d.TryGetValue(key[i], out var oi))
				{
					if (oi is KeyValuePair<string, T> ki)
						throw new Exception("duplicate key " + ki.Key);
					else if (oi is Dictionary<char, object> di)
						d = di;
					else
						throw new Exception("invalid object type " + oi.GetType().Name);
				}
				else
				{
					var di = new Dictionary<char, object>();
					d.Add(key[i], di);
					d = di;
				}
			}
			d.Add(key.Last(), item);

			D0.Add(item.Key, item.Value);
		}

		public bool TryGetValue(string key, out T value)
		{
			var d = D;
			// Returns the first stored key met while walking the chars, so the text only has to
			// start with a stored key: with "ab" stored, "abcd" finds it, while "a" stops at a
			// branch and gives false.
			foreach (var ki in key.ToCharArray())
			{
				if (d.TryGetValue(ki, out var o) == false)
					break;
				if (o is KeyValuePair<string, T> k)
				{
					value = k.Value;
					return true;
				}
				else if (o is Dictionary<char, object> di)
					d = di;
				else
					throw new Exception("invalid object type " + o.GetType().Name);
			}

			value = default;
			return false;
		}

		public ICollection<string> Keys => D0.Keys;

		public ICollection<T> Values => D0.Values;

		public int Count => D0.Count;

		public bool IsReadOnly => ((IDictionary<string, T>)D0).IsReadOnly;

		/// <summary>
		/// The indexer, ContainsKey and Remove work on exact keys through D0 only.
		/// </summary>
		public T this[string key] { get => D0[key]; set => D0[key] = value; }

		public bool ContainsKey(string key)
		{
			return D0.ContainsKey(key);
		}

		public bool Remove(string key)
		{
			return D0.Remove(key);
		}

		public void Clear()
		{
			D0.Clear();
			D.Clear();
		}

		public bool Contains(KeyValuePair<string, T> item)
		{
			return D0.Contains(item);
		}
		public void CopyTo(KeyValuePair<string, T>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<string, T>>)D0).CopyTo(array, arrayIndex);
		}

		public bool Remove(KeyValuePair<string, T> item)
		{
			return ((IDictionary<string, T>)D0).Remove(item);
		}

		public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
		{
			return D0.GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)D0).GetEnumerator();
		}
	}
}
