/*
 * Acts as the gateway scanner. The constructor loads the database, builds the house function list
 * and the sorted user list, and registers text commands that act on a selected command scanner.
 * Init works out the license once, syncs house functions, registers an HTTP CWS server at CWS_PATH
 * and enters itself in GatewayReg. Request bodies pass through an optional bearer-token check,
 * XContent parsing and RX, which resolves the user and scanner, evaluates house and scanner rules
 * and writes a CSV log record. Adding or deleting a user resets UI rules everywhere and rebuilds
 * the indexed user list.
 */
#undef DEBUG

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Crestron.SimplSharp;
using Crestron.SimplSharp.WebScripting;
using Crestron.SimplSharp.Cryptography;
using TalraTix;
using static TalraTix.AM;

namespace mellaZa
{
    public class EGateway : EScanner, IDisposable, IReg
    {
        public const string AssemblyVersion = "1.2.2.0";

        public string _lic;
        /// <summary>
        /// The getter returns an empty string when unset. The setter only assigns while _lic is
        /// null, so the first value written wins and later writes are ignored.
        /// </summary>
        public string Lic { get { return _lic ?? ""; } set { if (_lic == null) _lic = value; } }
        /// <summary>
        /// LicExpires starts at DateTime.MinValue, so this reads true until Init has evaluated the
        /// license.
        /// </summary>
        internal bool HasLicExpired { get { return DateTime.Now > LicExpires; } }
        public string _mlic { get { return Lic; } }

        /// <summary>
        /// Always returns GATEWAY_ID and ignores assignments. This value is the key Init and
        /// Dispose use in GatewayReg.
        /// </summary>
        public string ID { get { return GATEWAY_ID; } set { } }
        public string Token = "";
        internal const string CWS_PATH = "/callerioX";
        internal DB_ _DB;
        private DateTime LicExpires = DateTime.MinValue;
        public readonly CmdList Cmds = new CmdList("pro");
        public const int MaxFailsForMulti_default = 5;
        public int MaxFailsForMulti = MaxFailsForMulti_default;
        public readonly AMLog0 Log = new AMLog0("callerio", "BionyxLog", AMLog0.FileFrequency_e.daily);
        public readonly CFunList HouseFunctions;
        private List<EScanner> _scannersList;
        private EScanner _cmdScanner;
        public bool CWS_Connected;
        internal HttpCwsServer cws;

        /// <summary>
        /// The steps run in order and share one try block, so an exception logged here leaves every
        /// later step of the constructor undone.
        /// </summary>
        public EGateway()
            : base(true)
        {
            try
            {
                AM.Init(this);
                Gateway = this;
                _DB = DB_.Load();// init the database
                HouseFunctions = new CFunList(this, true);

                RefreshUserList();

                #region Commands

                Cmds.Add("Debug", "0|1", s =>
                    {
                        // With an empty argument it only reports the current state. Otherwise the
                        // value is stored in Cmds.Debug, and Debug becomes true for any nonzero
                        // number, e.g. "2". A non-numeric value throws from ushort.Parse.
                        if (string.IsNullOrEmpty(s))
                            Notice("Debug " + Debug);
                        else
                            Debug = (Cmds.Debug = ushort.Parse(s)) != 0;
                    });
                Cmds.Add("CurScan", "[ix]", s =>
                    {
                        int ix;
                        // Any argument that is not an integer becomes -1, which prints the scanner
                        // list and clears the selection.
                        if (int.TryParse(s, out ix)) SetCmdScanner(ix); else SetCmdScanner(-1);
                    });
                Cmds.Add("DeleteUser", "id", s => DeleteUser(s));
                // The argument is split on commas, so "12345678, Ann" gives the id "12345678" and
                // the name " Ann" with its leading space. Fewer than two parts makes AddUpdateUser
                // fail and return null.
                Cmds.Add("SaveUserName", "id, name", s => AddUpdateUser(s.Split(',')));
                Cmds.Add("AddUser", "id, name", s => AddUpdateUser(s.Split(',')));
                Cmds.Add("CurH", "currentHousefun ix", s =>
                {
                    // CurH always makes the gateway itself the command scanner before selecting a
                    // house function.
                    CmdScanner = this;
                    SetCurHouseFun(s);
                });
                // The argument is formatted as two digits, so "3" toggles "Finger03". The edit
                // rule's label is then echoed.
                Cmds.Add("TogF", "toggle fingerUi, 0 for all", s => { CmdScanner.CurFun.TogCurRuleFinger("Finger" + int.Parse(s).ToString("00")); Notice(CmdScanner.CurFun.EditRule.TitleLabel); });
                Cmds.Add("CurD", "currentDoorfun ix", s => CmdScanner.SetCurDoorFun(s));
                Cmds.Add("AddRule", "", s => CmdScanner.CurFun.SetEditRule(null));
                Cmds.Add("EditRule", "rule ix", s => CmdScanner.CurFun.SetEditRuleStr(s));
                Cmds.Add("SaveRule", "", s => CmdScanner.CurFun.SaveEditRule(false));
                Cmds.Add("DeleteRule", "", s => CmdScanner.CurFun.SaveEditRule(true));
                // The user is resolved from the sorted _UserList by the given argument.
                Cmds.Add("SetRuleUser", "user ix", s => CmdScanner.CurFun.SetEditRuleUser(_UserList.Get(s, this, "SetRuleUser")));

                #endregion Commands
            }
            catch (Exception ex) { AM.Ex(ex, this + "()"); }
        }
        /// <summary>
        /// The cached snapshot is rebuilt only when it is null or Scanners holds more entries than
        /// it does. A change that keeps the count the same keeps the old snapshot.
        /// </summary>
        internal List<EScanner> ScannersList { get { return (_scannersList == null || _scannersList.Count < Scanners.Values.Count) ? _scannersList = Scanners.Values.ToList() : _scannersList; } }
        /// <summary>
        /// The first read with nothing selected selects index 0. When no scanners exist, that
        /// returns null, so each later read tries again. The setter logs only when the value
        /// changes.
        /// </summary>
        private EScanner CmdScanner { get { return _cmdScanner ?? SetCmdScanner(0); } set { if (_cmdScanner != value) Notice("Setting CmdScanner to " + (value?.Name ?? "null")); _cmdScanner = value; } }
        private EScanner SetCmdScanner(int ix)
        {
            // Valid indexes run from 0 to Count-1. Out of range, the list is printed, the
            // selection is cleared and null is returned.
            if (ix < 0 | ix >= ScannersList.Count)
            {
                ScannersList.PrintList("Scanners", sc => sc.Name + " " + sc.Serial);
                EScanner sc = null;
                CmdScanner = null;
                return sc;
            }
            return CmdScanner = ScannersList[ix];
        }

        public void SetCurHouseFun(params string[] prms)
        {
            SetCurFun(HouseFunctions, prms);
        }

        public override void Init()
        {
            try
            {
                // A second call only logs an error, so the CWS server and the registry entry are
                // not created twice.
                if (hasInit) { Error(this + ".Init() Already initialized!"); return; } 
                base.Init();

                // The license is evaluated once. A valid license never expires. Otherwise the
                // 2-hour window is measured from the first Init.
                if (LicExpires == DateTime.MinValue)
                {
                    LicExpires = GetLic() ? DateTime.MaxValue : DateTime.Now.AddHours(2); // pt 2 ore
                    Notice(Serial + " Lic " + (LicExpires == DateTime.MaxValue ? "" : "N") + "OK");
                }

                DB.Sync.DoCatch(() => HouseFunctions.UpdateFunctions(DB.GetHouseFuns));
                // create the cws server
                cws = new HttpCwsServer(CWS_PATH);
                cws.ReceivedRequestEvent += cwsRX;
                // The result of Register is kept in CWS_Connected.
                CWS_Connected = cws.Register();
                if (CWS_Connected)
                    Notice(this + " CWS server registered succesfully!");
                else
                    Error(this + " Could not register CWS server!");

                // If registration fails because an engine with the same ID exists, that engine is
                // disposed and registration is retried. A second failure throws and is logged by
                // the catch below.
                if (!GatewayReg.RegEngine(this))
                {
                    Warn(this + ".Connect duplicate engine found");
                    GatewayReg.Engines[ID].Dispose();
                    if (!GatewayReg.RegEngine(this)) throw new Exception(this + ".Connect Cannot unregister duplicate");
                }
                // The gateway registers itself as a scanner only after the server and registry
                // steps.
                RegScanner(Gateway);
            }
            catch (Exception ex) { AM.Ex(ex, this + ".Init()"); }
        }

        public void Dispose()
        {
            try
            {
                Warn(this + "Dispose()");
                GatewayReg.RegRemove(ID);
                // GatewayReg.RegRemove runs even when no server exists.
                if (cws == null) return;
                CWS_Connected = false;
                cws.Unregister();
                cws.ReceivedRequestEvent -= cwsRX;
                cws.Dispose();
                cws = null;
            }
            catch (Exception ex) { AM.Ex(ex, this + ".Dispose()"); }
        }

        private void cwsRX(object sender, HttpCwsRequestEventArgs args)
        {
            var req = args.Context.Request;
            var resp = args.Context.Response;

            try
            {
                // A request without a body gets 400. Otherwise up to ContentLength bytes are read
                // and only the bytes actually read are decoded. Headers are collected only when a
                // Token is configured, because only then does the inner handler look at them.
                if (req.ContentLength > 0)
                {
                    var raw = new byte[req.ContentLength];
                    int len = req.InputStream.Read(raw, 0, raw.Length);
                    string content = req.ContentEncoding.GetString(raw, 0, len);
                    var headers = new List<KeyValuePair<string, string[]>>();
                    if (!string.IsNullOrEmpty(Token))
                        headers.AddRange(req.Headers.AllKeys.Select(k => new KeyValuePair<string, string[]>(k, req.Headers.GetValues(k))));
                    resp.StatusCode = cwsRX(content, headers);
                }
                else resp.StatusCode = AMHttp.HttpCodes.BadRequest_400.Key;

                resp.Flush();
                return;
            }
            catch (Exception ex) { AM.Ex(ex, this + ".cwsRX0()"); }

            // Reached only when the block above threw.
            resp.StatusCode = AMHttp.HttpCodes.InternalServerError.Key;
            resp.Flush();
        }
        /// <summary>
        /// (local user OR house) user authentication
        /// </summary>
        /// <param name="headers">might be required, if the scanner side configured it</param>
        private int cwsRX(string content, List<KeyValuePair<string, string[]>> headers)
        {
            try
            {
                if (!string.IsNullOrEmpty(Token))
                {
                // When the header is absent, FirstOrDefault yields a default pair with a null Key,
                // which the Key check rejects. The header must carry exactly one value of the form
                // "Bearer <token>". work stays null unless the Bearer prefix matched, and that
                // picks which error is logged.
                var auth = headers.FirstOrDefault(x => x.Key == "Authorization");
                var k = auth.Key;
                var v = auth.Value;
                    string work = null;
                if (k != "Authorization" || v.Length != 1 || !v[0].StartsWith("Bearer ") || Token != (work = v[0].Substring("Bearer ".Length)))
                {
                        if (work != null) Error(this + "RX token not equal with required token. Ignoring RX message!!!");
                        else Error(this + "RX invalid forma, no authorization token found. Ignoring RX message!!!");
                        return AMHttp.HttpCodes.BadRequest_400.Key;
                    }
                }
                var rx = XContent.GetXContent(content);
                // An unknown type is only logged here. RX then answers 400 because the type is not
                // 10.
                if (!rx.ctype.HasValue) Error("unknown type:" + content);
                return RX(rx);
            }
            catch (Exception ex) { AM.Ex(ex, this + " cwsRX()"); }

            return AMHttp.HttpCodes.InternalServerError.Key;
        }
        private int RX(XContent rx)
        {
            return RX(rx.ctype, rx.result, rx.acqDevId, rx.parms?.userId, rx.parms?.fingerIndex);
        }

        /// <summary>
        /// Only content type 10 with a device id and a result code is accepted. Anything else gets
        /// 400.
        /// </summary>
        private int RX(int? ctype, int? result, string acqDevId, string userid, int? fingerIx)
        {
            // rxresult, acqDeviceId, userId, fingerIdx

            if (ctype != 10 | string.IsNullOrEmpty(acqDevId) | result == null)
            {
                Error(ctype == 10 ? (string.IsNullOrEmpty(acqDevId) ? "null acqDevId" : "empty result code") : "Unknown rx type: " + ctype);
                return AMHttp.HttpCodes.BadRequest_400.Key;
            }

            var scanResult = result.Value;
            DB_.User_ user = null;
            // An unknown user id is added with the name "SCANNEDUSER". Ids that are not 8
            // characters make AddUpdateUser return null, so user stays null.
            if (!string.IsNullOrEmpty(userid) && !DB.Users.TryGetValue(userid, out user))
                user = AddUpdateUser(userid, "SCANNEDUSER");
            string eventStr = $"EGateway.RX(rxResult:{scanResult}, acqDevId:{acqDevId}, userID:{user?.TitleLabel ?? userid}, fingerIx:{fingerIx})";
            Notice(eventStr);
            try
            {
                var logrec = new LogRec();
                logrec.F3_UserId = userid;
                logrec.F4_UserName = user?.ListLabel ?? "";
                logrec.F1_ScanId = acqDevId ?? throw new ArgumentException("null acquiring device ID");
                // A device id equal to the gateway's own Serial means the gateway. Otherwise the
                // id is looked up in Scanners, and an unknown device gets a null scanner and the
                // name "Unknown".
                EScanner scanner = acqDevId == Serial ? this : null;
                if (scanner == null) Scanners.TryGetValue(acqDevId, out scanner);
                logrec.F2_ScanName = scanner?.Name ?? "Unknown";
                logrec.F5_FingerIx = fingerIx ?? 0;

                // A missing finger index gives -1.
                int fix = fingerIx != null ? fingerIx.Value.FingerID2IX() : -1;
                // A result code of 10 is treated as a successful scan.
                if (scanResult == 10) // OK
                {
                    logrec.F7_MatchText = "Scan OK, Match: ";

                    // A successful scan needs a user id and an index that passes Between(0, 9).
                    // The throw is caught below and returns 500 without writing a log record.
                    if (string.IsNullOrEmpty(userid) | !fix.Between(0, 9))
                        throw new ArgumentException(!string.IsNullOrEmpty(userid) ? "invalid fingerIx:" + fingerIx : "null userid");

                    if (scanner == null) Error($"Scanner {acqDevId} not registered! Only House functions will be evaluated");

                    // A house match sets F6_MatchId to 1 and adds "House" to the match text.
                    if (HouseFunctions.DoMatch(userid, fix))
                    {
                        logrec.F6_MatchId = 1;
                        logrec.F7_MatchText += "House, ";
                    }
                }
                else
                {
                    logrec.F7_MatchText = "Scan Failed!";
                }

                // The scanner sees every result, including failures. OnScanOK runs only for result
                // 10, where fingerIx is known to be non-null because the check above rejected -1.
                scanner?.DoMatch(scanResult, userid, fix, logrec);
                if (scanResult == 10 & scanner != null) scanner.OnScanOK(user, fingerIx.Value);
                // The log record is written only when every step succeeded.
                Log.AddRec(CsvRec.GetCsv(logrec));
                return AMHttp.HttpCodes.OK_200.Key;
            }
            catch (Exception ex) { AM.Ex(ex, eventStr); }
            return AMHttp.HttpCodes.InternalServerError.Key;
        }

        /// <summary>
        /// Resets the house rules and each registered scanner's door function rules.
        /// </summary>
        public void ResetUIRules()
        {
            HouseFunctions.ResetUIRules();
            foreach (var sc in Scanners.Values)
                sc.DoorFunctions.ResetUIRules();
        }

        public event Action UserListUpdated;
        public IReadOnlyList<DB_.User_> UserList { get { return _UserList; } }
        private readonly List<DB_.User_> _UserList = new List<DB_.User_>();
        private void OnUserListUpdated()
        {
            // Handlers are handed to AM.Task rather than invoked on the caller's path.
            AM.Task(() => UserListUpdated?.Invoke(), "OnUserListUpdated");
        }
        private void RefreshUserList()
        {
            _UserList.Clear();
            // Users are sorted by Name and IX is numbered in that order. For example, "Bob" and
            // "Ann" become Ann at IX 0 and Bob at IX 1.
            _UserList.AddRange(DB.Users.Values.OrderBy(x => x.Name));
            int ix = 0;
            _UserList.ForEach(user => user.IX = ix++); 
            OnUserListUpdated();
        }
        public bool DeleteUser(params string [] paramsId)
        {
            try
            {
                Notice(LogName + "DeleteUser(" + paramsId.ToCSV() + ")");
                // Exactly one id is accepted. On success the UI rules are reset and the list is
                // rebuilt, matching AddUpdateUser.
                if (paramsId.Length != 1) throw new ArgumentException("wrong parameter length " + paramsId.Length);
                var userid = paramsId[0];
                DB.DeleteUser(userid);
                ResetUIRules();
                RefreshUserList();
                return true;
            }
            catch (Exception ex) { AM.Ex(ex, this + ".DeleteUser(" + paramsId.ToCSV() + ")"); }
            return false;
        }
        public DB_.User_ AddUpdateUser(params string[] paramsIdName)
        {
            try
            {
                Notice(LogName + " AddUser(" + paramsIdName.ToCSV() + ")");
                string userid = paramsIdName[0];
                string name = paramsIdName[1];
                // The id must be exactly 8 characters. A null id also fails, because null?.Length
                // is not 8.
                if (userid?.Length != 8) throw new ArgumentException(userid + " user id should be 8 characters");
                var user = DB.AddUpdateUser(userid, name);
                ResetUIRules();
                RefreshUserList();
                return user;
            }
            catch (Exception ex) { AM.Ex(ex, this + ".AddUser(" + paramsIdName.ToCSV() + ")"); }
            return null;
        }
        /// <summary>
        /// Fixed licenses keyed by the normalized 12-character MAC. A match replaces the stored
        /// license before verification.
        /// </summary>
        private readonly SortedDictionary<string, string> labLics = new SortedDictionary<string, string>
        {
            {"00107FD9EC20", "LAB_LICENSE_0001"},
            {"00107FEFB2C2", "LAB_LICENSE_0002"},
            {"E0D55E876F07", "LAB_LICENSE_0003"}
        };
        public readonly ConcurrentDictionary<string, EScanner> Scanners = new ConcurrentDictionary<string, EScanner>();

        private readonly byte[] maxArray = Encoding.ASCII.GetBytes("PRIVATE_KEY_BLOB_PLACEHOLDER");

        private readonly byte[] CC = new byte[4] {140, 195, 196, 173};
        /// <summary>
        /// Returns true only when the expected signature code for this device's MAC equals the
        /// license. Any exception yields false.
        /// </summary>
        private bool GetLic()
        {
            try
            {
                var mac = AM.MAC;
                char[] chArray = new char[12];
                int index = 0;
                for (int ix = 0; ix < mac.Length; ++ix)
                {
                    // Each character is mapped through hexBytes. Values above 15, such as
                    // separators, are skipped, so "0a:1b:2c:3d:4e:5f" becomes "0A1B2C3D4E5F".
                    // Fewer than 12 digits returns false, and more than 12 overruns the array and
                    // is caught as false.
                    byte num = String_ext.hexBytes[mac[ix]];
                    if (num <= 15)
                        chArray[index++] = "0123456789ABCDEF"[num];
                }

                if (index != chArray.Length)
                    return false;

                mac = new string(chArray);
                var lic = _mlic?.Trim() ?? "";

                if (labLics.TryGetValue(mac, out string fixedLic))
                    lic = fixedLic;

                // The license must be 16 characters long.
                if (lic.Length != 16)
                    return false;

                var base32 = new Base32();
                byte[] signature;

                // The ASCII MAC is signed with SHA1 using the imported key. The first 10 signature
                // bytes (80 bits) encode to 16 base32 characters, which matches the length checked
                // above.
                using (RSACryptoServiceProvider signer = new RSACryptoServiceProvider(1024))
                {
                    signer.ImportCspBlob(maxArray);
                    signature = signer.SignData(Encoding.ASCII.GetBytes(mac), "SHA1");
                }
                return base32.ToString(signature, 0, 10) == lic;
            }
            catch (Exception ex) { AM.Ex(ex, this + ".GetLic"); }
            return false;
        }

        public static void TEST()
        {
 
        }

    }
}
