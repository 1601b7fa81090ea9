/*
 * Holds the functions of one scanner, either its house set or its door set, builds a CFun for each
 * configured name and passes every finger scan to each of them. Names come from SetNames or
 * SetNamesFromArr, and UpdateFunctions must follow to rebuild Funs from the database records for
 * those names.
 */
using TalraTix;
using DoorMatrix.Common;
using System;


namespace mellaZa {
	public class CFunList {
		public readonly EScanner Scanner;
		public readonly bool IsHouse;
		public readonly string ID;

		public Action<int> MatchAction;

		public override string ToString() {
			return GetType().Name + "[" + ID + "]";
		}

		public CFun[] Funs = new CFun[] { };

		public string[] Names = new string[] { };

		public CFunList(EScanner owner, bool isHouse) {
			Scanner = owner;
			IsHouse = isHouse;
			ID = Scanner.Name + (IsHouse ? ".House" : ".Door");

			MatchAction = AM.DefaultAction<int>(IsHouse ? "MatchHouseAction" : "MatchDoorAction");
		}

		public void SetNamesFromArr(string[] arr, int len) {
			Names = new string[len];
			if(len > 0) {
				Array.Copy(arr, Names, len);
			}
		}

		public void SetNames(string str) {
			if(string.IsNullOrEmpty(str)) {
				Names = new string[] { };
				return;
			}
			Names = str.Split(',');
			// At most 20 names are kept; later ones are dropped.
			if(Names.Length > 20) {
				Array.Resize(ref Names, 20);
			}
		}

		public bool DoMatch(string userid, int fingerId) {
			bool ret = false;
			var fingerM = 0b1 << fingerId;
			for(int i = 0; i < Funs.Length; i++) {
				// The |= still evaluates every function, so all matching functions fire, not only
				// the first one.
				ret |= Funs[i].DoMatch(userid, fingerM);
			}
			return ret;
		}


		internal void UpdateFunctions(Func<string, string[], DB_.Fun_[]> getDbFuns) {
			try {
				var funs = getDbFuns(IsHouse ? "House" : Scanner.Name, Names);
				Funs = new CFun[Names.Length];
				for(int i = 0; i < Funs.Length; i++) {
					Funs[i] = new CFun(this, funs[i]);
				}
			} catch(Exception ex) { AM.Ex(ex, this + ".UpdateFunctions()"); }
		}

		internal void ResetUIRules() {
			foreach(var f in Funs) {
				f.ResetUIRules();
			}
		}
	}
}
