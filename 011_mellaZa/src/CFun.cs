/*
 * Wraps one stored function record, decides whether a scan by a user and finger triggers it, and
 * drives the UI editing of its per-user finger rules. DoMatch tests a one-bit finger mask against
 * the all-users mask and against the user's own rule. On a hit it queues the owning list's
 * MatchAction with this function's index. Rule editing works on a detached EditRule: SetEditRule
 * or AddRule fill it, TogCurRuleFinger and SetEditRuleUser change it, and SaveEditRule writes it
 * through Fun_.AddOrEditRule. RefreshUIRules builds the UIRules and UIRuleUsers lists lazily, and
 * ResetUIRules drops them after a save.
 */
using TalraTix;
using TalraTix.Helpers;
using Crestron.SimplSharp.Cryptography;
using DoorMatrix.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;


namespace mellaZa {
	public class CFun : IListItem {
		//serializable
		public readonly DB_.Fun_ M;

		/// <summary>
		/// Working copy for the UI, kept apart from M.Rules until SaveEditRule stores it; it is set
		/// to null when setting it up or saving it fails.
		/// </summary>
		public DB_.Rule_ EditRule;
		/// <summary>
		/// True when EditRule is a new rule rather than a copy of an existing one; while true,
		/// deleting is refused and the rule's user may be changed.
		/// </summary>
		public bool IsEditRuleAdd;

		//service vars
		private readonly CFunList FunList;

		//interface elements
		public int IX => M?.IX ?? 0;
		public string ListLabel => M?.ListLabel ?? "";
		public string TitleLabel => M?.TitleLabel ?? "";

		public int AllUsersFingerM { get => M.AllUsersFingerM; 
			// Writes both the record and the synthetic all-users rule, so the two masks stay
			// equal.
			set => M.AllUsersFingerM = AllUserRule.FingerM = value; }

		readonly DB_.Rule_ AllUserRule = new DB_.Rule_() { UserID = "*" };

		List<DB_.User_> _RuleUsers;
		public IReadOnlyList<DB_.User_> UIRuleUsers {
			get {
				if(_RuleUsers == null) {
					RefreshUIRules();
				}
				return _RuleUsers;
			}
		}

		private DB_ DB => FunList.Scanner.DB;

		/// <summary>
		/// For example, list ID "X.Door" and function "Open" give "X.Door Functions-&gt;Open".
		/// </summary>
		public string Breadcrump => FunList.ID + " Functions->" + ListLabel;

		public string BreadcrumpEditRule => Breadcrump + (IsEditRuleAdd ?
			"->Add Rule" :
			"->Edit Rule " + EditRule?.ListLabel);


		//  funcitons
		public CFun(CFunList owner, DB_.Fun_ m) {
			FunList = owner;
			M = m;
			AllUserRule.FingerM = M.AllUsersFingerM;
		}

		public bool DoMatch(string userId, int fingerM) {
			try {
				if(string.IsNullOrEmpty(userId))
					throw new ArgumentException("userId:" + userId);
				// fingerM carries one bit per finger. Finger 2 gives 0b100, which matches if the
				// all-users mask is 0b101 or the user's rule has bit 2 set. An empty userId is
				// thrown, logged and gives false.
				if(((M.AllUsersFingerM & fingerM) != 0) ||
					(M.Rules.TryGetValue(userId, out var usrRule) &&
					(usrRule.FingerM & fingerM) != 0)) {
					AM.Notice("Function " + M.Name + " matched!!!");
					// The action runs as a task, so DoMatch returns before the action completes.
					AM.Task(() => FunList.MatchAction(IX), this + ".MatchAction");
					return true;
				}
			} catch(Exception ex) { AM.Ex(ex, this + string.Format(".DoMatch(userId:{0}, fingerM:{1})", userId, fingerM)); }
			return false;
		}

		internal void ResetUIRules() {
			_Rules = null;
			_RuleUsers = null;
		}

		void RefreshUIRules() {
			try {
				var db = DB;
				var rules = _Rules ?? (_Rules = new List<DB_.Rule_>());
				rules.Clear();
				// A synthetic all-users row comes first when its mask is non-zero. Stored rules
				// then get IX from 1, otherwise from 0, matching their list positions.
				if(M.AllUsersFingerM != 0) {
					rules.Add(new DB_.Rule_() { Fun = M, UserID = "*", FingerM = M.AllUsersFingerM });
				}
				var toDelete = new Queue<DB_.Rule_>();
				foreach(var r in M.Rules.Values.OrderBy(x => x.ListLabel)) {
					// Rules whose user no longer exists are not shown; they are removed from
					// M.Rules under db.Sync.
					if(!db.Users.ContainsKey(r.UserID)) {
						toDelete.Enqueue(r);
					} else {
						r.IX = rules.Count;
						rules.Add(r);
					}
				}
				if(toDelete.Count > 0) {
					db.Sync.DoCatch(() => {
						while(toDelete.Count > 0) {
							var d = toDelete.Dequeue();
							M.Rules.Remove(d.UserID);	//sync
						}
					}, "RefreshRules.M.Rules.Remove");
				}
				var users = _RuleUsers ?? (_RuleUsers = new List<DB_.User_>());
				users.Clear();
				// The user picker offers All Users only while no all-users mask is set, followed
				// by each gateway user that has no rule yet.
				if(M.AllUsersFingerM == 0) {
					users.Add(DB_.User_.AllUsers);
				}
				users.AddRange(FunList.Scanner.Gateway.UserList.Where(x => !M.Rules.ContainsKey(x.ID)));
			} catch(Exception ex) { AM.Ex(ex, this + ".function()"); }
		}

		private List<DB_.Rule_> _Rules = null;
		public IReadOnlyList<DB_.Rule_> UIRules {
			get {
				if(_Rules == null) {
					RefreshUIRules();
				}
				return _Rules;
			}
		}

		public bool IsAllUsers(string userID) => string.IsNullOrEmpty(userID) | userID == "*";
		public void AddRule(string userId) {
			try {
				if(!UIRuleUsers.Any(x => x.ID == userId)) {
					AM.Error(this + ".AddRule userId " + userId + " not available!");
					return;
				}
				IsEditRuleAdd = true;
				// A new rule starts with all ten finger bits set and is saved at once.
				EditRule = new DB_.Rule_() { UserID = userId, FingerM = 0b11_1111_1111 };
				SaveEditRule(false);
			} catch(Exception ex) { AM.Ex(ex, this + ".AddRule(" + userId); }
		}

		public void SetEditRuleStr(string rulStr) {
			var rul = _Rules.Get(rulStr, this, "UIRules");
			if(rul != null)
				SetEditRule(rul);
		}
		public void SetEditRule(DB_.Rule_ edit) {
			try {
				IsEditRuleAdd = (edit == null);
				if(IsEditRuleAdd) {
					if(UIRuleUsers.Count == 0)
						throw new Exception(this + "no users available!");
					// Adding picks the first available user by default. Editing copies the mask
					// into a fresh rule, so changes reach the stored rule only on save.
					EditRule = new DB_.Rule_() { UserID = "", FingerM = 0b11_1111_1111 };
					EditRule.SetUser(UIRuleUsers[0]);
				} else {
					EditRule = new DB_.Rule_() { UserID = "", FingerM = edit.FingerM };
					EditRule.SetUser(edit.GetUser(FunList.Scanner.DB));
				}
				FunList.Scanner.OnCurRuleChanged();
			} catch(Exception ex) { AM.Ex(ex, this + ".SetCurRule()"); EditRule = null; throw ex; }
		}

		public void TogCurRuleFinger(string command) {
			try {
				if(command.StartsWith("Finger")) {
					TogCurRuleFinger(int.Parse(command.Substring("Finger".Length)));
				} else
					throw new ArgumentException("invalid format");
			} catch(Exception ex) { AM.Ex(ex, this + ".TogCurRuleFinger(" + command + ")"); throw ex; }
		}
		public void TogCurRuleFinger(int ix) {
			try {
				if(ix == 0) {
					// Index 0 switches between all ten fingers and none. Any other index flips the
					// bit that UI2Finger maps it to; for example, "Finger3" flips bit
					// UI2Finger[2].
					EditRule.FingerM = EditRule.FingerM == 0b11_1111_1111 ? 0 : 0b11_1111_1111;
				} else {
					EditRule.FingerM ^= 1 << FunList.Scanner.UI2Finger[ix - 1];
				}
			} catch(Exception ex) { AM.Ex(ex, this + string.Format(".TogCurRuleFinger({0})", ix)); throw ex; }
		}

		public void SetEditRuleUser(DB_.User_ usr) {
			try {
				if(EditRule == null | !IsEditRuleAdd)
					throw new InvalidOperationException(EditRule == null ? "EditRule is null" : "IsEditRuleAdd");
				EditRule.SetUser(usr);
			} catch(Exception ex) { AM.Ex(ex, this + ".SetCurRuleUser " + usr); throw ex; }
		}

		public void SaveEditRule(bool delete = false) {
			try {
				// Deleting a rule that is still being added is rejected.
				if((EditRule == null) || (delete & IsEditRuleAdd)) {
					throw new InvalidOperationException("Rule " + (EditRule == null ? "EditRule is null" : EditRule.GetUser(DB)?.ToString() + " IsRuleUserAdd"));
				}
				// add is true only for a new rule that is not being deleted.
				M.AddOrEditRule(DB, EditRule, IsEditRuleAdd & (!delete), delete);
				// Dropping the cached UI lists makes the next read rebuild them from M.
				ResetUIRules();
				FunList.Scanner.OnCurFunChanged();
			} catch(Exception ex) { AM.Ex(ex, this + string.Format(".SaveEditRule(delete:{0})", delete)); EditRule = null; throw ex; }

		}

		public override string ToString() => GetType().Name + string.Format("[{0}]", M.IX);

	}
}
