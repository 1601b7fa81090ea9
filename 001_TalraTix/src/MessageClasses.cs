/*
 * Reflection helpers here pair public fields with their custom attributes and collect a type's
 * public int constants, tracking the highest id kept. Registry2<T> holds engines keyed by string
 * id and queues callbacks for ids not yet registered. RegEngine adds an engine through the shared
 * sync object, then drains any callbacks waiting on that id. RegCallBack runs a callback at once
 * if the engine exists, or queues it. The static Registry2 hands out one shared Registry2<T> per
 * engine type.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace TalraTix
{
	public static class Reflection_
	{
		/// <summary>
		/// Each public field is paired with its T attribute, and fields without one are dropped.
		/// </summary>
		public static IEnumerable<Tuple<System.Reflection.FieldInfo, T>> GetCustomAttributeFields<T>(this Type t)
			where T : Attribute => t.GetFields()
				.Select(x => new Tuple<System.Reflection.FieldInfo, T>(x, x.GetCustomAttribute<T>()))
				.Where(x => x.Item2 != null);

		/// <summary>
		/// A field is kept if it carries either attribute; the missing one is null in the tuple.
		/// </summary>
		public static IEnumerable<Tuple<System.Reflection.FieldInfo, T1, T2>> GetCustomAttributeFields<T1, T2>(this Type t)
			where T1 : Attribute where T2 : Attribute => t.GetFields()
				.Select(x => new Tuple<System.Reflection.FieldInfo, T1, T2>(x, x.GetCustomAttribute<T1>(), x.GetCustomAttribute<T2>()))
				.Where(x => x.Item2 != null || x.Item3 != null);

		public static List<Tuple<int, String>> GetEventIds(this Type type, out int maxID)
		{
			return GetEventIds(type, (k, v) => new Tuple<int, string>(k, v), out maxID);
		}

		/// <summary>
		/// Only const int fields are read, and the factory may return null to skip one. maxID comes
		/// only from kept entries and is 0 if none is kept. For example, constants 3 and 7, both
		/// kept, give maxID 7.
		/// </summary>
		public static List<T> GetEventIds<T>(this Type type, Func<int, string, T> factory, out int maxID)
			where T : class
		{
			int max = 0;
			var l = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
				.Where(x => x.IsLiteral && x.FieldType == typeof(int))
				.Select(x =>
				{
					int k = (int)x.GetRawConstantValue();
					var v = factory(k, x.Name);
					if (v != null && k > max) max = k;
					return v;
				})
				.Where(x => x != null).ToList();
			// max is updated inside Select, so it is final only after ToList has run the query.
			maxID = max;
			return l;
		}




	}

	public class Registry2<T>
		where T : class
	{


		public IReadOnlyDictionary<string, T> Engines => _Engines;

		readonly SortedDictionary<string, T> _Engines = new SortedDictionary<string, T>();
		readonly SortedDictionary<string, Queue<Action<T>>> _CallBacks = new SortedDictionary<string, Queue<Action<T>>>();

		public IReadOnlyDictionary<string, Queue<Action<T>>> CallBacks => _CallBacks;

		public readonly AMSafeBase sync = new AMSafeBase();

		public bool RegRemove(string id) => sync.GetCatch(id, (o) => _Engines.Remove(o), "RegRemove");
		public bool RegEngine(T eng, string id = null)
		{
			return sync.GetCatch(new { eng, id }, (o) =>
			{

				var id = o.id;
				var eng = o.eng;
				// if name not given then use ID
				id ??= o.eng is IReg reg ? reg.ID : "0";

				// is engine name valid, if not it already exists so don't register again.

				if (!_Engines.TryAddWithErrorMessage(id, eng, $"Engine {eng} already exists")) return false;


				// Callbacks queued before this engine existed run now, in the order they were
				// queued, and the queue is then dropped so none runs twice.
				if (CallBacks.TryGetValue(id, out Queue<Action<T>> _cbDic))
				{
					while (_cbDic.Count > 0)
						_cbDic.Dequeue().Invoke(eng);

					_CallBacks.Remove(id);  // this name already has callbacks so remove and complete callbacks.
				}

				return true;
			}, "RegEngine");

		}

		public void RegCallBack(Action<T> cb, string id = null) => RegCallBack(id ?? "0", cb);
		public void RegCallBack(string engineID, Action<T> cb)
		{
			sync.DoAsync(new { engineID, cb }, (o) =>
			 {
				 // A null id is keyed as "0", the same fallback RegEngine uses.
				 engineID = engineID ?? "0";

				 if (_Engines.TryGetValue(engineID, out var _eng))
				 {
					 cb(_eng);
				 }
				 else
				 {
					 if (!_CallBacks.TryGetValue(engineID, out Queue<Action<T>> _cbDic))
					 {
						 _cbDic = new Queue<Action<T>>();
						 _CallBacks.Add(engineID, _cbDic);
					 }

					 _cbDic.Enqueue(o.cb);
				 }
			 }, "RegCallBack ", engineID);
		}
	}
	public static class Registry2
	{
		public const string DEFAULT_ID = "0";
		static readonly ConcurrentDictionary<Type, object> R = new ConcurrentDictionary<Type, object>();
		public static Registry2<T> GetRegistry2<T>() where T : class, IReg
		{
			// GetOrAdd gives every caller the same registry instance for T.
			return (Registry2<T>)R.GetOrAdd(typeof(T), (t) => new Registry2<T>());
		}


		public static Registry2<T> RegCallBack<T>(string engineID, Action<T> cb) where T : class, IReg
		{
			var reg = GetRegistry2<T>();
			reg.RegCallBack(engineID, cb);
			return reg;
		}
		public static Registry2<T> RegEngine<T>(T eng) where T : class, IReg
		{
			var reg = GetRegistry2<T>();
			// No id is passed, so the engine is keyed by its IReg.ID.
			reg.RegEngine(eng);
			return reg;
		}


	}
}
