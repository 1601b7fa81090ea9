/*
 * Keeps the persisted JSON data: users, house functions and per-scanner door functions. Each
 * function holds a per-user finger-mask rule map plus an all-users mask. Load reads the file and
 * runs CheckDB, which renumbers functions and drops rules whose users are gone, saving when
 * anything changed. User and scanner changes run under Sync and end with Save, and rule changes go
 * through Fun_.AddOrEditRule, which also saves. GetHouseFuns and Scan_.GetDoorFuns resize and
 * relabel the stored function arrays to match the configured names.
 */
using TalraTix;
using DoorMatrix.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace mellaZa {
	public class DB_ : DB_base<DB_> {
		public const string DIR = "callerio";
		public static readonly string Name = AM.PathCombine(DIR, "callerioXDB.json");

		public class Fun_ : IListItem {
			internal string OwnerName = "House";
			public string Name = "";
			public Dictionary<string, Rule_> Rules = new Dictionary<string, Rule_>();
			public int AllUsersFingerM;

			[JsonIgnore]
			public string ListLabel => Name;

			[JsonIgnore]
			public string TitleLabel => OwnerName + "->" + ListLabel;

			public int IX { get; set; }

			/// <summary>
			/// A non-zero all-users mask counts as one extra rule.
			/// </summary>
			[JsonIgnore]
			public int RulesCount => Rules.Count + (AllUsersFingerM != 0 ? 1 : 0);


			public void AddOrEditRule(DB_ db, Rule_ editRule, bool add, bool delete = false) {
				AM.Notice(this + string.Format(".AddOrEditRule({0}, add:{1}, delete:{2})",
					editRule, add, delete));
				// An all-users rule only sets or clears AllUsersFingerM. Adding stores editRule
				// itself through Dictionary.Add, which throws if the user already has a rule.
				// Editing throws if the user has none.
				if(editRule.IsAllUsers()) {
					AllUsersFingerM = delete ? 0b00_0000_0000 : editRule.FingerM;
				} else if(add) {
					Rules.Add(editRule.UserID, editRule);
				} else if(delete) {
					Rules.Remove(editRule.UserID);
				} else {
					Rules[editRule.UserID].FingerM = editRule.FingerM;
				}
				db.Save(false);
			}

			public override string ToString() => $"{OwnerName} {Name}[{IX}]";

		}

		public class Scan_ {
			public string Name = "";
			public string DeviceID = "";
			public Fun_[] DoorFuns = new Fun_[] { };
			[JsonIgnore]
			internal EScanner Device;

			public bool CheckDev(DB_ db) => db.CheckFuns(DoorFuns);

			public Fun_[] GetDoorFuns(string ownerName, string[] names) {
				// With three stored functions, two names truncate the array to two, and five names
				// append two new ones. Each slot is then renumbered and renamed from names.
				if(DoorFuns.Length != names.Length)
					System.Array.Resize(ref DoorFuns, names.Length);
				for(int i = 0; i < names.Length; i++) {
					var fn = DoorFuns[i] ?? (DoorFuns[i] = new Fun_());
					fn.OwnerName = ownerName;
					fn.IX = i;
					fn.Name = names[i];
				}
				return DoorFuns;
			}
		}
		public class User_ : IListItem {
			public string Name = "";
			public string ID = "";
			public DateTime Created = DateTime.Now;

			[JsonIgnore]
			public object User_ui;

			public static readonly User_ Zero = new User_();

			public static readonly User_ AllUsers = new User_() {
				Name = "All Users",
				ID = "*"
			};

			public User_() { }

			public int IX { get; set; }
			[JsonIgnore]
			public string ListLabel => Name + "/" + (Name == ID ? " " : ID + " ") + GetCreated();
			[JsonIgnore]
			public string TitleLabel => "Users->" + ListLabel;

			public string GetCreated() {
				return IsAllUsers ? "" : Created.ToString("MMM dd, yy HH:mm:ss");
			}
			[JsonIgnore]
			public bool IsAllUsers => (string.IsNullOrEmpty(ID) | ID == "*");

			public override string ToString() {
				return TitleLabel;
			}

			public static bool IsIdAllUsers(string userId) => string.IsNullOrEmpty(userId) || userId == User_.AllUsers.ID;
		}

		public class Rule_ : IListItem {
			internal Fun_ Fun;
			public string UserID = "";
			public int FingerM = 0;

			private User_ _user = null;

			public const string AllUserID = "*";
			public const int AllFingerM = 0b11_1111_1111;

			[JsonIgnore]
			public static readonly Rule_ AllUserFingers = new Rule_() { UserID = AllUserID, FingerM = AllFingerM };

			public User_ GetUser(DB_ db) {
				// The cached user is reused only while its ID still equals UserID. Otherwise it is
				// looked up again, which throws for an unknown ID.
				if(_user?.ID == UserID)
					return _user;
				return _user = db.GetUser(UserID);
			}

			public User_ SetUser(User_ usr) {
				UserID = usr.ID;	//sync
				return _user = usr;
			}

			public string GetUserID() => string.IsNullOrEmpty(UserID) ? AllUserID : UserID;

			public string GetFingerLbl() {
				if(FingerM != 0 & FingerM != AllFingerM) {
					// A mask other than none or all uses each value from Bit_.GetBits as an index
					// into the short finger names, joined with commas.
					return Bit_.GetBits((uint)FingerM, 0).Select(x => FingerShort[x]).ToCSV(",");
				}
				return (FingerM == AllFingerM ? "All" : "None");
			}

			public bool IsAllUsers() => string.IsNullOrEmpty(UserID) | UserID == AllUserID;

			public bool IsFingerAll() => FingerM == AllFingerM;

			[JsonIgnore]
			public static readonly string[] FingerShort;
			[JsonIgnore]
			public static readonly string[] FingerLong;
			/// <summary>
			/// Indexes 0-4 run from left little to left thumb, and 5-9 from right thumb to right
			/// little. Short names join the first letters, so index 0 is "LL" and index 5 is "RT".
			/// </summary>
			static Rule_() {
				var fnames = new string[] { "Little", "Ring", "Middle", "Index", "Thumb" };
				var ix = 0;
				FingerShort = new string[10];
				FingerLong = new string[10];
				Action<string, string> fill = (x, f) => {
					FingerLong[ix] = x + f;
					FingerShort[ix] = new string(new []{x[0],f[0]});
					ix++;
				};
				foreach(var f in fnames)
					fill("Left ", f);
				foreach(var f in fnames.Reverse())
					fill("Right ", f);
			}


			[JsonIgnore]
			public int IX { get; set; }
			[JsonIgnore]
			public string ListLabel => GetUserID() + " " + GetFingerLbl();
			[JsonIgnore]
			public string TitleLabel => Fun?.TitleLabel + "->" + ListLabel;

			public override string ToString() => Fun?.ToString() + $" user[{GetUserID()}] {GetFingerLbl()}";

		}

		public Fun_[] HouseFuns = new Fun_[] { };
		/// <summary>
		/// Kept sorted by user ID; Users exposes it as a read-only view.
		/// </summary>
		public SortedDictionary<string, User_> _Users = new SortedDictionary<string, User_>();
		[JsonIgnore]
		public IReadOnlyDictionary<string, User_> Users => _Users;


		/// <summary>
		/// Keyed by device serial number, as GetScanner stores it.
		/// </summary>
		public SortedDictionary<string, Scan_> Scanners = new SortedDictionary<string, Scan_>();


		public DB_() {
			ID = Name;
		}

		public bool CheckDB() {
			Changed = false;
			try {
				// Changed is reset first so that it reflects only this check; CheckFuns also ORs
				// into it.
				Changed = CheckFuns(HouseFuns);

				foreach(var sc in Scanners.Values) {
					Changed |= sc.CheckDev(this);
				}
				if(Changed) {
					Save(false);
				}
			} catch(Exception ex) { AM.Ex(ex, this + "CheckDB()"); }
			return Changed;
		}

		public bool CheckFuns(Fun_[] funs) {
			var fixedup = false;
			for(int i = 0; i < funs.Length; i++) {
				var f = funs[i];
				if(f.IX != i) {
					f.IX = i;
					fixedup = true;
				}
				var rules = f.Rules;
				// A rule stored under an empty key is moved to "*", or dropped if a "*" rule
				// already exists.
				if(rules.TryGetValue("", out var r)) {
					AM.Warn(this + ".CheckDB.UFs fixing blank userid ");
					fixedup = true;
					rules.Remove("");
					if(!rules.ContainsKey("*")) {
						r.UserID = "*";
						rules.Add(r.UserID, r);
					}
				}
				// Rules for all users or for known users stay; the rest are removed.
				var userrulesToRemove = rules.Values
					.Where(fm => !(fm.IsAllUsers() || Users.ContainsKey(fm.UserID)))
					.ToList();
				if(userrulesToRemove.Count > 0) {
					fixedup = true;
					foreach(var rtr in userrulesToRemove) {
						AM.Warn(this + ".CheckDB.UFs removing unkown userid " + rtr.UserID);
						rules.Remove(rtr.UserID);
					}
				}
			}
			Changed |= fixedup;
			return fixedup;
		}

		public User_ GetUser(string userID) {
			// Blank or "*" map to the shared AllUsers entry; any other unknown ID throws.
			if(string.IsNullOrEmpty(userID) || userID == User_.AllUsers.ID)
				return User_.AllUsers;
			if(Users.TryGetValue(userID, out var usr))
				return usr;
			throw new ArgumentException("userid " + userID + " not found");
		}

		public Fun_[] GetHouseFuns(string ownerName, string[] names) {
			if(HouseFuns.Length != names.Length)
				System.Array.Resize(ref HouseFuns, names.Length);
			for(int i = 0; i < names.Length; i++) {
				var fn = HouseFuns[i] ?? (HouseFuns[i] = new Fun_());
				fn.OwnerName = ownerName;
				fn.IX = i;
				fn.Name = names[i];
			}
			return HouseFuns;
		}

		public void DeleteUser(string userId) {
			Sync.DoCatch(() => {
				if(!_Users.Remove(userId))
					throw new Exception("userid " + userId + " not found!");
				// The user's rules are removed from every house and door function before saving.
				foreach(var f in HouseFuns) {
					if(f.Rules.ContainsKey(userId))
						f.Rules.Remove(userId);
				}
				foreach(var sc in Scanners.Values) {
					foreach(var f in sc.DoorFuns) {
						if(f.Rules.ContainsKey(userId))
							f.Rules.Remove(userId);
					}
				}
				Save(false);
			}, "DeleteUser");
		}

		public User_ AddUpdateUser(string userId, string userName) {
			return Sync.GetCatch<User_>(() => {
				// The all-users ID is refused, and the shared AllUsers entry is returned
				// unchanged.
				if(string.IsNullOrEmpty(userId) || userId == User_.AllUsers.ID) {
					AM.Error("DB_.AddUpdateUser all user id cannot be updated");
					return User_.AllUsers;
				}
				// An existing ID only gets a new name; Created keeps its first value.
				if(_Users.TryGetValue(userId, out var usr)) {
					usr.Name = userName;
				} else {
					usr = new User_() { ID = userId, Name = userName };
					_Users.Add(userId, usr);
				}
				Save(false);
				return usr;
			}, "AddUser");
		}

		public Scan_ GetScanner(EScanner dev1) {
			return Sync.GetCatch(dev1, (EScanner dev) => {
				try {
					AM.Notice("SetScanner " + dev?.Serial);
					Changed = false;
					// A missing entry, or one stored as null, is replaced by a new record bound to
					// dev.
					if(!Scanners.TryGetValue(dev.Serial, out var sd) || sd == null) {
						Changed = true;
						sd = new Scan_() { Device = dev };
						if(Scanners.ContainsKey(dev.Serial))
							Scanners[dev.Serial] = sd;
						else
							Scanners.Add(dev.Serial, sd);
					} else {
						if(sd.Device != dev) {
							// A different device already bound to this serial is logged and
							// replaced.
							if(sd.Device != null)
								AM.Error(this + ".Existing serial number!!! " + sd.Device?.ToString());
							sd.Device = dev;
						}
					}

					// The single | runs both updates, so DeviceID and Name are each refreshed.
					Changed |= dev.Serial.SetIfDifferent(ref sd.DeviceID) |
						dev.Name.SetIfDifferent(ref sd.Name);
					if(Changed) {
						Save(false);
					}
					return sd;
				} catch(Exception ex) { AM.Ex(ex, this + ".SetScanner()"); }
				// Any failure is logged and gives null.
				return null;
			}, "");
		}


		public static DB_ Load() {
			try {
				// CheckDB repairs the loaded data; if loading throws, an empty data set is
				// returned instead.
				var nu = Load(Name, true);
				nu.CheckDB();
				return nu;
			} catch(Exception ex) { AM.Ex(ex, "DB_.Load " + Name); }
			return new DB_();
		}
	}
}
