using System;
using System.Linq;
using TalraTix;

namespace mellaZa {
	/// <summary>
	/// A Bionyx door scanner: its door functions with their rules, the matching of a scan with fail
	/// counting, and the door events. The gateway is the first scanner and holds the registry of all.
	/// </summary>
	public class EScanner {
		public const string GATEWAY_ID = "Gateway";
		public readonly bool IsGateway;
		public bool Debug;
		public string Name = "";
		public string Serial = "";
		public EGateway Gateway { get; protected internal set; }
		public DB_ DB => Gateway._DB;
		/// <summary>Made on first use, after the scanner has its name (the list's ID).</summary>
		public CFunList DoorFunctions => _doorFunctions ??= new CFunList(this, false);
		CFunList _doorFunctions;
		public CFun CurFun { get; private set; }
		protected bool hasInit;
		int FailCount;

		/// <summary>Panel finger button n (1..10) toggles finger bit UI2Finger[n-1]: buttons go in
		/// left/right pairs from the thumbs out; Finger2UI is the inverse.</summary>
		public readonly int[] UI2Finger = { 4, 5, 3, 6, 2, 7, 1, 8, 0, 9 };
		public readonly int[] Finger2UI = new int[10];

		public Action RaiseDoorOpenEvent = AM.DefaultAction("RaiseDoorOpenEvent");
		public Action RaiseDoorFailedMatchEvent = AM.DefaultAction("RaiseDoorFailedMatchEvent");
		public Action RaiseDoorFailedMatchMultiEvent = AM.DefaultAction("RaiseDoorFailedMatchMultiEvent");
		public event Action<ScanOKArgs> ScanOK;
		public event Action InitCompleted;

		public static Registry2<EGateway> GatewayReg => Registry2.GetRegistry2<EGateway>();

		public EScanner(bool isGateway) {
			IsGateway = isGateway;
			for(int i = 0; i < UI2Finger.Length; i++)
				Finger2UI[UI2Finger[i]] = i;
		}

		public string LogName => ToString() + " ";
		public override string ToString() => GetType().Name + "[" + Name + "]";

		/// <summary>
		/// Loads the door functions of this scanner (by serial) from the gateway's DB; a plain
		/// scanner then registers itself with the gateway, which does so at the end of its own Init.
		/// </summary>
		public virtual void Init() {
			if(hasInit) { AM.Error(this + ".Init() Already initialized!"); return; }
			hasInit = true;
			Gateway ??= GatewayReg.Engines[GATEWAY_ID];	// a door scanner after the first one: the one gateway
			DB.Sync.DoCatch(() => DoorFunctions.UpdateFunctions(DB.GetScanner(this).GetDoorFuns));
			if(!IsGateway)
				RegScanner(this);
		}

		/// <summary>The scanner is found by its serial (the controller's acqDevId); it is then initialised.</summary>
		protected void RegScanner(EScanner sc) {
			Gateway.Scanners[sc.Serial] = sc;
			AM.Notice(this + ".RegScanner " + sc.Name + " " + sc.Serial);
			AM.Task(() => sc.InitCompleted?.Invoke(), sc + ".InitCompleted");
		}

		public void SetEvent(ref Action field, string name, Func<Action> getAction) {
			if(Debug) AM.Notice(this + ".SetEvent " + name);
			field = getAction();
		}

		public void SetRaiseEvent(ref Action<int> field, string name, Func<int, Func<Action>> getAction) {
			if(Debug) AM.Notice(this + ".SetRaiseEvent " + name);
			field = ix => getAction(ix)()();
		}

		public void SetCurDoorFun(params string[] prms) => SetCurFun(DoorFunctions, prms);

		/// <summary>prms[0] is the function's index in the list.</summary>
		public void SetCurFun(CFunList funs, string[] prms) {
			CurFun = funs.Funs.Get(prms.Length > 0 ? prms[0] : "", this, "SetCurFun " + funs);
			OnCurFunChanged();
		}

		/// <summary>A function or rule of this scanner was chosen or saved: the console's current function is
		/// shown with its rules, numbered as the EditRule command takes them.</summary>
		public virtual void OnCurFunChanged() {
			if(CurFun != null) AM.Notice(CurFun.Breadcrump + " rules: " + string.Join(", ", CurFun.UIRules.Select(r => r.IX + ":" + r.ListLabel)));
		}
		public virtual void OnCurRuleChanged() { if(CurFun != null) AM.Notice(CurFun.BreadcrumpEditRule); }

		/// <summary>
		/// A match (result 10) opens the door, resets the fail count and runs the door functions
		/// whose rules allow this user's finger; anything else is a failed scan, and every
		/// MaxFailsForMulti-th failure in a row also raises the multi-fail event. Nothing is raised
		/// once the gateway's licence grace time is over.
		/// </summary>
		internal void DoMatch(int result, string userId, int fingerIx, LogRec logrec) {
			if(Gateway.HasLicExpired) {
				logrec.F7_MatchText += "Licence expired!";
				AM.Error(this + ".DoMatch licence expired, no door action");
				return;
			}
			if(result == 10) {
				FailCount = 0;
				RaiseDoorOpenEvent();
				if(DoorFunctions.DoMatch(userId, fingerIx)) {
					logrec.F6_MatchId |= 2;
					logrec.F7_MatchText += "Door, ";
				}
				return;
			}
			RaiseDoorFailedMatchEvent();
			if(++FailCount >= Gateway.MaxFailsForMulti) {
				FailCount = 0;
				logrec.F7_MatchText += " Multi";
				RaiseDoorFailedMatchMultiEvent();
			}
		}

		internal void OnScanOK(DB_.User_ user, int fingerIx) => ScanOK?.Invoke(new ScanOKArgs(user, (short)fingerIx));
	}

	public class ScanOKArgs {
		public readonly DB_.User_ User;
		public readonly short FingerIx;
		public ScanOKArgs(DB_.User_ user, short fingerIx) { User = user; FingerIx = fingerIx; }
	}
}
