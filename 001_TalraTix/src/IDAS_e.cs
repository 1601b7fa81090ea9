/*
 * Builds and registers signal objects for classes whose fields carry SigAttr. GetSigFields
 * reflects once per runtime type and gives each marked field a key from 0 to 8 based on the suffix
 * of its type name. SetSigFields then uses those keys to create each signal through the SetFields
 * factory table, store it in the field, and file it into per-slot input lists or output
 * dictionaries. The Set2* and GetOrNew* helpers add single signals to the same slot arrays, where
 * index 0, 1 and 2 hold D, A and S signals.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalraTix
{

	public static class IDAS_e
	{
		readonly static string[] DAS_str = { "OD", "OA", "OS", "ID", "IA", "IS" };

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0009:Member access should be qualified.")]
		public static IEnumerable<FieldInfo> GetSigAttrFieldInfoSorted(this Type t)
			=> Reflection_.GetCustomAttributeFields<SigAttr>(t).OrderBy(x => x.Item2.Num)
				.Select(x => x.Item1);

		/// <summary>
		/// Caches the classified fields per runtime type; GetOrAdd may run the factory more than
		/// once for the same type if calls race.
		/// </summary>
		private readonly static ConcurrentDictionary<Type, KeyValuePair<int, FieldInfo>[]> SigFields = [];

		public static KeyValuePair<int, FieldInfo>[] GetSigFields(this IDAS obj)
		{
			return SigFields.GetOrAdd(obj.GetType(),
				t => t.GetFields()
					.Where(f => f.CustomAttributes.Any(c => c.AttributeType == typeof(SigAttr)))
					.Select(ff =>
					{
						var tn = ff.FieldType.Name;
						return new KeyValuePair<int, FieldInfo>(
							tn[tn.Length - 1] == 'I' ? "DAS".IndexOf(tn[tn.Length - 2]) + 3
								: tn[tn.Length - 1] == 'B' ? "DAS".IndexOf(tn[tn.Length - 3]) + 6
									: "DAS".IndexOf(tn[tn.Length - 1])
							, ff);
					}).ToArray());
		}

		/// <summary>
		/// Maps a field type name to a constructor call; each call passes num - 1 as the index, num
		/// itself, null, and the owner last.
		/// </summary>
		private readonly static SortedDictionary<string, Func<string, uint, object, ISig2>> SetFields;

		static IDAS_e()
		{
			try
			{
				SetFields = new() {
					{ typeof(Sig2D).Name, (id, num, master) => new Sig2D(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2A).Name, (id, num, master) => new Sig2A(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2S).Name, (id, num, master) => new Sig2S(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2DI).Name, (id, num, master) => new Sig2DI(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2AI).Name, (id, num, master) => new Sig2AI(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2SI).Name, (id, num, master) => new Sig2SI(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2DFB).Name, (id, num, master) => new Sig2DFB(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2AFB).Name, (id, num, master) => new Sig2AFB(id, (int)num - 1, num, null, master) },
					{ typeof(Sig2SFB).Name, (id, num, master) => new Sig2SFB(id, (int)num - 1, num, null, master) },
				};
			}
			catch (Exception ex) { AM.Ex(ex, "IDAS_e()"); }
		}


		/// <summary>
		/// Expects fields from GetSigFields, sig_i and sig_o arrays of three slots, and optional
		/// per-slot offsets in ix0s. An exception, such as a duplicate output number, is logged and
		/// leaves the remaining fields unset.
		/// </summary>
		public static void SetSigFields(this IDAS obj, KeyValuePair<int, FieldInfo>[] fields, IList<ISig2>[] sig_i, IDictionary<uint, ISig2>[] sig_o, params uint[] ix0s)
		{
			try
			{
				foreach (var kvp in fields)
				{
					var i = kvp.Key % 3;
					var ix0 = i < ix0s.Length ? (int)ix0s[i] : 0;
					var F = kvp.Value;
					// Joins the owner ID and the field name with a dot unless the owner ID already
					// ends in ']', '_' or '.'; owner "TP5" and field Refresh give "TP5.Refresh".
					var id = obj.ID + (@"]_.".IndexOf(obj.ID[obj.ID.Length - 1]) == -1 ? "." : "") + F.Name;
					// The signal number is the slot offset plus the SigAttr constructor argument.
					// With ix0s = {10}, a D field marked SigAttr(3) gets 13, while A and S fields
					// get no offset.
					var num = (uint)ix0 + (uint)F.CustomAttributes.First(a0 => a0.AttributeType == typeof(SigAttr)).ConstructorArguments[0].Value;
					if (SetFields.TryGetValue(F.FieldType.Name, out var fn))
					{
						var s = fn(id, num, obj);
						F.SetValue(obj, s);
						// Keys 0 to 2 are plain signals and go to the input list; higher keys go
						// to the output dictionary keyed by Num.
						if (kvp.Key < 3)
						{//in
							sig_i[i].Add(s);
						}
						else
						{
							s.SetValBind = null;
							if (sig_o[i].ContainsKey(s.Num))
							{
								throw new Exception("already contains key " + s.Num);
							}
							sig_o[i].Add(s.Num, s);

							// Feedback types (keys 6 to 8) also add their FB signal as an input in
							// the same slot.
							if (kvp.Key >= 6)
							{
								var fb = ((ISig2FB)s).FB;
								sig_i[i].Add(fb);
							}
						}
					}
					else
					{
						AM.Error($"IDAS_e.SetSigFields {F}, Type {F.FieldType} not implemented!");
					}
				}
			}
			catch (Exception ex) { AM.Ex(ex, obj?.ToString() + "SetSigFields()"); }
		}


		/// <summary>
		/// Set2D, Set2A and Set2S build a signal at index ix, with 0 as the third argument, and
		/// append it to slot 0, 1 or 2.
		/// </summary>
		public static Sig2D Set2D(this IList<ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2D(id, ix, 0, null, own);
			arr[0].Add(s);
			return s;
		}

		public static Sig2A Set2A(this IList<ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2A(id, ix, 0, null, own);
			arr[1].Add(s);
			return s;
		}

		public static Sig2S Set2S(this IList<ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2S(id, ix, 0, null, own);
			arr[2].Add(s);
			return s;
		}
		/// <summary>
		/// Set2DI stores ix - 1 as the index, while Set2AI and Set2SI store ix as given. All three
		/// key the dictionary by the new signal's Num, so Add throws if that number is already
		/// taken.
		/// </summary>
		public static Sig2DI Set2DI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2DI(id, ix - 1, 0, null, own);
			arr[0].Add(s.Num, s);
			return s;
		}

		public static Sig2AI Set2AI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2AI(id, ix, 0, null, own);
			arr[1].Add(s.Num, s);
			return s;
		}

		public static Sig2SI Set2SI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			var s = new Sig2SI(id, ix, 0, null, own);
			arr[2].Add(s.Num, s);
			return s;
		}


		/// <summary>
		/// Looks up ix as the key and creates a signal only when it is absent. Through Set2DI's own
		/// subtraction, and the ix - 1 that GetOrNewAI and GetOrNewSI pass, each of the three
		/// builds its new signal with index ix - 1.
		/// </summary>
		public static ISig2 GetOrNewDI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			if (!arr[0].TryGetValue((uint)ix, out var s))
			{
				var s1 = Set2DI(arr, id, ix, own);
				return s1;
			}
			return s;
		}

		public static ISig2 GetOrNewAI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			if (!arr[1].TryGetValue((uint)ix, out var s))
			{
				var s1 = Set2AI(arr, id, ix - 1, own);
				return s1;
			}
			return s;
		}

		public static ISig2 GetOrNewSI(this IDictionary<uint, ISig2>[] arr, string id, int ix, object own)
		{
			if (!arr[2].TryGetValue((uint)ix, out var s))
			{
				var s1 = Set2SI(arr, id, ix - 1, own);
				return s1;
			}
			return s;
		}
	}

	/// <summary>
	/// Holds three sorted maps of D, A and S signals keyed by number.
	/// </summary>
	public class DAS_sigs
	{
		public readonly SortedDictionary<uint, Sig2D> SigsD = [];
		public readonly SortedDictionary<uint, Sig2A> SigsA = [];
		public readonly SortedDictionary<uint, Sig2S> SigsS = [];
	}
}
