/*
 * Drives three groups of loads from one scene signal and mirrors them back. Setting a local scene
 * nonzero sets On_Off loads to that value and turns Off_NA loads off. Setting it to zero turns
 * On_Off and NA_Off loads off. Changes of On_Off loads in turn update the scene's value and UI.
 * DoAddLoad files each load into one group, each group builds its set-all and any-on delegates
 * lazily, and TOG or DIM commands toggle against the On_Off feedback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraTix.Net;

namespace TalraTix
{
	/// <summary>
	/// Scene with Log UI mapping of 16-bit UI to 0..100%, SetVal(int, 0..255) maps  inverse Log to 16-bit
	/// Scene is a short cut to 3 sets of AddLoad()
	/// </summary>
	public class Scene_ : Dim2
	{
		/// <summary>
		/// Reads the backing fields so that counting does not create empty groups.
		/// </summary>
		public int LoadsCount => (_Loads_Off_NA?.Loads.Count ?? 0) + (_Loads_On_Off?.Loads.Count ?? 0) + (_Loads_NA_Off?.Loads.Count ?? 0);

		/// <summary>
		/// Turned off when scene turns on
		/// </summary>
		public Loads_ Loads_Off_NA => _Loads_Off_NA ?? (_Loads_Off_NA = new Loads_(this));
		private Loads_ _Loads_Off_NA;

		/// <summary>
		/// Follows the scene on and off
		/// </summary>
		public Loads_ Loads_On_Off => _Loads_On_Off ?? (_Loads_On_Off = new Loads_(this));
		private Loads_ _Loads_On_Off;

		/// <summary>
		/// Turned off when scene turns off
		/// </summary>
		public Loads_ Loads_NA_Off => _Loads_NA_Off ?? (_Loads_NA_Off = new Loads_(this));
		private Loads_ _Loads_NA_Off;

		public enum loadType_e : int { Off_NA = 0, On_Off = 1, NA_Off = 2, len = 3 };

		/// <summary>
		/// Records each load's group, so a load sits in one group and a re-add can be ignored or
		/// moved.
		/// </summary>
		private readonly Dictionary<ISig2, loadType_e> loads = new Dictionary<ISig2, loadType_e>();

		/// <summary>
		/// Caches the toggle feedback: the OR of On_Off loads whose IsSceneFB is true. DoAddLoad
		/// resets it after each change.
		/// </summary>
		private readonly LazyBind<Func<int>> GetFBTOG;

		public Scene_(string id, string name, bool isDimmable, IProcIX proc)
			: base(proc, isDimmable, id, name: name)
		{
			try
			{
				// A non-local scene returns here, leaving SetValBind, GetFBTOG and the TOG command
				// unset.
				if (!IsLocal) return;
				SetValBind = (ISig2 s) =>
				{
					if (Val == 0)
					{
						// Uses the backing fields with ?. so that a group never added to is not
						// created just to be set.
						_Loads_On_Off?.SetAll(0);
						_Loads_NA_Off?.SetAll(0);
					}
					else
					{
						_Loads_On_Off?.SetAll(Val);
						_Loads_Off_NA?.SetAll(0);
					}
				};
				GetFBTOG = new LazyBind<Func<int>>(() => Loads_On_Off.Loads.Where(x => x.IsSceneFB()).ToList().GetOR());

				// A dimmable scene toggles its UI between 100 and 0 with Min100 at 0. Others bind
				// TOG and DIM to switch the raw value between 65535 and 0. In both cases p of 0
				// does nothing.
				if (IsDimmable)
				{
					UI2Dev.Min100 = 0;
					DoCmds["TOG"] = (p) => { if (p != 0) CmdSetUI(GetFBTOG.Val() == 0 ? 100 : 0); };
				}
				else
					DoCmds["TOG"] = DoCmds["DIM"] = (p) => { if (p != 0) SetVal(GetFBTOG.Val() == 0 ? 65535 : 0); };
			}
			catch (Exception e) { AM.Ex(e, $"{this}()"); }
		}

		public void DoAddLoad(ISig2 ld, loadType_e lt, bool overrideExisting)
		{
			try
			{
				// The scene and the load must both be local; otherwise the thrown exception is
				// only logged.
				if (!(IsLocal & ld.IsLocal))
					throw new Exception();
				if (loads.TryGetValue(ld, out var was))
				{
					// A load already present moves only when its group differs and
					// overrideExisting is set. Otherwise a group conflict is logged as an error,
					// and a same-group re-add is ignored.
					if ((was != lt) & overrideExisting)
					{
						loads[ld] = lt;
						switch (was)
						{
							case (loadType_e.Off_NA): Loads_Off_NA.RemoveLoad(ld); break;
							case (loadType_e.On_Off): Loads_On_Off.RemoveLoad(ld); break;
							case (loadType_e.NA_Off): Loads_NA_Off.RemoveLoad(ld); break;
						}
						AM.Notice($"*** load[{ld}] {was} override with {lt}  *** ");
					}
					else
					{
						if (was != lt) 
							AM.Error($"*** load[{ld}] {was} trying to add with {lt}  *** ");
						return;
					}
				}
				else
					loads.Add(ld, lt);

				switch (lt)
				{
					case (loadType_e.Off_NA): Loads_Off_NA.AddLoad(ld); break;
					case (loadType_e.On_Off):
						Loads_On_Off.AddLoad(ld);
						// Only On_Off loads feed back into the scene; for a Dim2 it is the UI
						// change that is watched.
						if (ld is Dim2 d) d.UI.SigChanged += LoadsSigChanged; 
						else ld.SigChanged += LoadsSigChanged;
						break;
					case (loadType_e.NA_Off): Loads_NA_Off.AddLoad(ld); break;
				}
				GetFBTOG.Reset();
			}
			catch (Exception e) { AM.Ex(e, $"{this}addLoad " + ld); }
		}

		private void LoadsSigChanged(object sender, EventArgs e)
		{
			Sync.Invoke(() =>
			{
				// While ramping is set, load changes are ignored.
				if (ramping)
					return;
				// The scene takes the first nonzero On_Off value, or 0 when all are off; e.g.
				// loads at 0 and 30000 give 30000. A dimmable scene copies a dimmable load's UI,
				// else uses 100 or 0.
				var ss = Loads_On_Off.Loads.FirstOrDefault(x => x.Val != 0);
				var v = ss?.Val ?? 0;
				this.SetVal(v, false);
				if (IsDimmable)
					if (ss is IDim2 s && s.IsDimmable) this.UI.SetVal(s.UI.Val, false);
					else this.UI.SetVal(v == 0 ? 0 : 100, false);
			}, "LoadsSigChanged");
		}

		/// <summary>
		/// Set for scenes with two loads where one if On_Off and the other is delay off
		/// </summary>
		public void SetFanDelayOffScene()
		{
			try
			{
				if (Loads_On_Off.Loads.Count < 2)
					throw new Exception("_Loads_On_Off.Loads.Count < 2");
				// The resulting command ignores p of 0. It sets 0 when anyIsOn reports a load on,
				// and 65535 otherwise.
				var anyIsOn = Loads_On_Off.Loads.GetOR(x => x.Val != 0, 0, Loads_On_Off.Loads.Count-1);
				Action<int> act = (p) =>
				{
					if (p == 0) return;
					SetVal(anyIsOn() ? 0 : 65535);
				};
				DoCmds["DIM"] = DoCmds[ "TOG" ] = act;
			}
			catch (Exception e) { AM.Ex(e, $"{this}.SetFanDelayOffScene()"); }
		}

		/// <summary>
		/// All loads for a Load_type_x group of loads
		/// </summary>
		public class Loads_
		{
			private readonly Scene_ sc;

			/// <summary>
			/// Both delegates are built on first use from the current Loads list. AddLoad and
			/// RemoveLoad drop them through Reset on each change.
			/// </summary>
			private LazyBind<Func<int>> _Any;
			private LazyBind<Action<int>> _Act;

			public Action<int> SetAll => _Act.Val;

			/// <summary>
			/// Function that returns true if ANY of set has val not 0
			/// </summary>
			public Func<int> AnyIsOn => _Any.Val;

			public readonly List<ISig2> Loads = new List<ISig2>();

			public Loads_(Scene_ sc)
			{
				this.sc = sc;

				_Act = new LazyBind<Action<int>>(() => Loads.GetDoAction<ISig2, int>((l, v) =>
					{
						switch (l)
						{
							// A dimmable child scene at a level strictly between 0 and 65535 gets
							// SET with this scene's UI when this scene is dimmable and its UI is
							// nonzero. Otherwise the level is converted by GetUI10. Other levels
							// send OFF or ON.
							case (Scene_ s):
								if ((v > 0) & (v < 65535) & s.IsDimmable)
								{
									var x = sc.IsDimmable & sc.UI.Val != 0 ? sc.UI.Val : s.UI2Dev.GetUI10(v);
									s.DoCmdOS("SET " + x, 0.1);
								}
								else
									s.DoCmdOS((v == 0) ? "OFF" : "ON", 0.1);
								break;

							case (IDim2 d):
								int vv;
								// Levels at or below 0, at or above 65535, or on non-dimmables map
								// to UI 0 or 100. Partial levels take the scene's nonzero UI, else
								// GetUI10 of v.
								if ((v <= 0) | (v >= 65535) | (!d.IsDimmable))
									vv = (v <= 0) ? 0 : 100;
								else
									vv = sc.UI.Val != 0 ? sc.UI.Val : d.UI2Dev.GetUI10(v);
								d.UI.SetVal(vv);
								break;
							default:
								l.SetVal(v);
								break;
						}
					}
					));

				_Any = new LazyBind<Func<int>>(() =>
				{
					// Delay-off loads are left out of the any-on test, unless one is the only
					// load, whose value is then returned directly.
					bool existsDelayOffSig = Loads.Any(x => x is Sig2DelayOff);
					if (!existsDelayOffSig)
						return Loads.GetOR();
					else
						if (Loads.Count == 1)
						return () => Loads[0].Val;
					else
						return Loads.Where(x => !(x is Sig2DelayOff)).ToList().GetOR();
				});
			}

			public void Reset()
			{
				_Act.Reset();
				_Any.Reset();
			}

			public void AddLoad(ISig2 sig)
			{
				Reset();
				Loads.Add(sig);
			}

			public void RemoveLoad(ISig2 sig)
			{
				Reset();
				Loads.Remove(sig);
			}
		}
	}
}
