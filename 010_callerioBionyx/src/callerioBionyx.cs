/*
 * Connects panel modules to one shared scanner gateway. EBEngine owns the gateway and builds the
 * user, scanner, function, rule, finger and log views the panel reads. Each EBScan.Init registers
 * a callback under EngineID. When that callback runs, it asks the engine's CreateScanner for a
 * scanner: the first call returns the new gateway and later calls return plain scanners, all under
 * the engine's Sync. Panel list numbers are 1-based, so each getter subtracts one before indexing.
 * Gateway and scanner events become ushort action codes, which SPBase queues and GetAction hands
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TalraTix;

using Crestron.SimplSharp;

using mellaZa;
using static mellaZa.DB_;

namespace callerioBionyx;

/// <summary>
/// Labelled list rebuilt on demand by the supplied refresh action; Refresh and Click run under Sync
/// with a label built from ToString for error context.
/// </summary>
internal class EActionList_<T>{
	public int CurItemIx;
	internal readonly string ID;
	internal readonly List<Item> Items = new();
	public readonly AMSafeBase Sync = new("");
	private readonly Action _refreshAction;
	private readonly Action<int> _clickAction;

	public EActionList_(string id, Action refreshAction, Action<int> clickAction){
		ID=id;
		_refreshAction=refreshAction;
		_clickAction=clickAction;
	}

	/// <summary>
	/// IX is the item's position in Items, because it is taken from Count just before the append;
	/// refresh actions clear Items first so numbering restarts at 0.
	/// </summary>
	public Item Add(string label, T userObject){
		var item=new Item(Items.Count, label, userObject);
		Items.Add(item);
		return item;
	}

	public void Refresh() => Sync.DoCatch(() => {
		CurItemIx=0;
		_refreshAction.Invoke();
	}, ToString()+"Refresh");

	/// <summary>
	/// The value is boxed as int? so it travels through DoCatch's argument overload; both lists in
	/// EBEngine pass a no-op click action.
	/// </summary>
	public void Click(int v) => Sync.DoCatch((int? x) => _clickAction.Invoke(x.Value), ToString()+"Click "+v, (int?)v);

	public override string ToString() => GetType().Name+"["+ID+"]";

	internal class Item{
		public readonly int IX;
		public readonly string Label;
		public readonly T UserObject;

		public Item(int iX, string label, T userObject){
			IX=iX; Label=label; UserObject=userObject;
		}
	}
}
public class EBEngine: SPBase{
	public const int MAX_FUNCTIONS=100;
	public override string ID{ get; set; }="";
	public string TokenID="";
	public ushort HouseFunNames_Len;
	/// <summary>
	/// Fixed 100 slots filled from the panel; only the first HouseFunNames_Len entries are passed
	/// on to the gateway's house functions.
	/// </summary>
	public string[] HouseFunNames=AM.ArrayOf(()=>string.Empty, MAX_FUNCTIONS);
	public string Lic="";
	public ushort MaxFailScans=5;
	public ushort LogMsgPageItems=10;
	public string LogMsgFormat="{2}->{7} {4} {5}";
	/// <summary>
	/// Count of LogRec fields, which are the arguments that LogMsgFormat placeholders can index.
	/// </summary>
	public ushort LogMsgFormatItems=(ushort)LogRec._Fields.Length;
	/// <summary>
	/// Not stored here; reads and writes go straight to AMLog0.LineDateFmtIx.
	/// </summary>
	public ushort LogDateFmt{
		get =>AMLog0.LineDateFmtIx;
		set=>AMLog0.LineDateFmtIx=value;
	}
	internal AMLogPaged LogUi;
	internal readonly EActionList_<User_> UserList;
	internal readonly EActionList_<EScanner> ScannerList;
	public string EditUserId="";
	public string EditUserName="";
	public string EditUserCreate="";
	public ushort EditUserIsAdd;
	public string CurFun_lbl{ get; private set; }="";
	internal readonly TP_ TP;
	#region Ui Pages
	const ushort PAGE_MAIN=0, PAGE_RULE=1, PAGE_USER=2, PAGE_FINGER=3,PAGE_LOG=4;
	ushort _page_fb;
	public ushort SelectDoor_fb;
	/// <summary>
	/// ushort 0 and 1 used as panel feedback values.
	/// </summary>
	const ushort u0=0, u1=1;
	#endregion

	#region Initialized
	public override EBSP Initialized{ get; set; }
	#endregion
	#region ActionTriggered
	public override EBSP ActionTriggered{
		get=>base.ActionTriggered;
		set=>base.ActionTriggered=value;
	}
	public override ushort GetAction(){ return base.GetAction(); }
	#endregion
	#region UserListChanged
	public EBSP UserListChanged{ get; set; }
	internal void OnUserListChanged(){
		try{
			UserList.Refresh();
		} catch(Exception ex){ AM.Ex(ex, ToString()+".OnUserListChanged()"); }
		AM.Task(()=> UserListChanged?.Invoke(), "OnUserListChanged");
	}
	public ushort GetUserListLen() => (ushort)UserList.Items.Count;
	/// <summary>
	/// Item 1 is the "Add User" entry with a null user, so it falls back to its label; real users
	/// show the name, then "&lt;br&gt;" and the creation time.
	/// </summary>
	public string GetUserListItem(ushort num){
		try{
			var item=UserList.Items.Get(num-1, this, "GetUserListItem");
			var user=item?.UserObject;
			if(user!=null)
				return user.Name+"<br>"+user.Created.ToString("MMM dd, yy HH:mm:ss");
			return item?.Label??"";
		} catch(Exception ex){ AM.Ex(ex, ToString()+".GetUserListItem "+num); }
		return "";
	}
	#endregion
	#region LogChanged
	/// <summary>
	/// Fills one visible log slot. Hidden slots are blanked. Scanner and user IDs are replaced with
	/// current names when still known, and field 5 becomes a short finger name.
	/// </summary>
	void UpdateUi(int ix, AMLog0.FileRec_ item, string ui, bool visible){
		if(!visible){ LogUi.UiArr[ix]=""; return; }
		var rec=new LogRec(item);
		if(Gateway.Scanners.TryGetValue(rec.F1_ScanId, out var scanner))
			rec.F2_ScanName=scanner.Name;
		if(Gateway.DB.Users.TryGetValue(rec.F3_UserId, out var user))
			rec.F4_UserName=user.Name;
		var fields=rec.GetObjects();
		// Positive and negative finger numbers map to opposite ends of FingerShort: 2 gives index
		// 1, -2 gives -2+5=3. Any value whose magnitude is outside 1..5 is shown as e.g. "F[7]".
		if(Math.Abs(rec.F5_FingerIx).Between(1, 5))
			fields[5]=Rule_.FingerShort[rec.F5_FingerIx<0 ? rec.F5_FingerIx+5 : rec.F5_FingerIx-1];
		else
			fields[5]=$"F[{rec.F5_FingerIx}]";
		// The formatted date prefixes the line; LogMsgFormat picks fields by position, so {5} is
		// the finger text set above.
		LogUi.UiArr[ix]=item.DateFormatted+string.Format(LogMsgFormat, fields);
	}

	public ushort Log_len=>(ushort)LogUi.Count;
	public ushort LogPrev_en=>LogUi.HasPrev.ToCres();
	public ushort LogNext_en=>LogUi.HasNext.ToCres();
	public void LogPrev(){ LogUi.PagePrev(); OnLogChanged(); }
	public void LogNext(){ LogUi.PageNext(); OnLogChanged(); }
	public string GetLogLine(int ix) => LogUi.UiArr[ix];
	public EBSP LogChanged{ get; set; }
	internal void OnLogChanged(){ AM.Task(()=> LogChanged?.Invoke(), "OnLogChanged"); }
	#endregion
	#region Scanners
	/// <summary>
	/// Rebuilds the scanner list on every length query, so names and order reflect the gateway's
	/// current scanners.
	/// </summary>
	public ushort GetScannerListLen(){
		ScannerList.Refresh();
		return (ushort)ScannerList.Items.Count;
	}
	public string GetScannerListItem(ushort num)
		=>ScannerList.Items.Get(num-1, this, "ScannerList.Items")?.Label??"";
	#endregion
	public ushort Page_fb=> _page_fb;
	public ushort SetPage_fb(ushort page_fb) => _page_fb=page_fb;

	/// <summary>
	/// Number 1 is the "Add User" entry and opens an empty form in add mode. Other numbers load
	/// that user for editing. Any exception drops back to the main page.
	/// </summary>
	public ushort EditUsers_clicked(ushort num){
		try{
			if(num==1){
				EditUserIsAdd=1;
				EditUserId="";
				EditUserName="";
				EditUserCreate="";
			} else{
				var user=UserList.Items.Get(num-1, this, "EditUsers_clicked.UserList").UserObject;
				EditUserIsAdd=0;
				EditUserId=user.ID;
				EditUserName=user.Name;
				EditUserCreate=user.GetCreated();
			}
			return SetPage_fb(PAGE_USER);
		} catch(Exception ex){ AM.Ex(ex, ToString()+".EditUsers_clicked "+num); }
		return SetPage_fb(PAGE_MAIN);
	}
	public ushort Edit_cancel() => SetPage_fb(PAGE_MAIN);
	/// <summary>
	/// The current page decides what is saved: the user form or the finger rule being edited.
	/// Either way the panel returns to the main page.
	/// </summary>
	public ushort Edit_save(){
		switch(Page_fb){
			case PAGE_USER: Gateway.AddUpdateUser(EditUserId, EditUserName); break;
			case PAGE_FINGER: _curFun.SaveEditRule(false); break;
			default: AM.Error(ToString()+"Edit_save invalid Page_fb "+Page_fb); break;
		}
		return SetPage_fb(PAGE_MAIN);
	}
	public ushort Edit_delete(){
		switch(Page_fb){
			case PAGE_USER: Gateway.DeleteUser(EditUserId); break;
			// SaveEditRule(true) is the delete path for the rule being edited.
			case PAGE_FINGER: _curFun.SaveEditRule(true); break;
			default: AM.Error(ToString()+"Edit_delete invalid Page_fb "+Page_fb); break;
		}
		return SetPage_fb(PAGE_MAIN);
	}
	#region curScanner 
	EScanner _curDoor;
	CFunList _curFunList;
	CFun _curFun;
	int _lastFingerM;
	int _lastFingerR;
	/// <summary>
	/// Pressing the already selected door returns 0, which deselects it; any other number becomes
	/// the selection.
	/// </summary>
	public ushort SelectDoor_tog(ushort num){
		return num==SelectDoor_fb ? (ushort)0 : num;
	}
	/// <summary>
	/// 0 clears the list and 1 selects house functions. Any higher number picks ScannerList item
	/// num-1, whose item 0 is the gateway entry, so 2 maps to the first scanner's door functions.
	/// </summary>
	public ushort GetFunctionListLen(ushort num){
		try{
			SelectDoor_fb=num;
			_curDoor=null;    // Sanity
			switch(num){
				case 0: _curFunList=null; break;
				case 1: _curFunList=Gateway.HouseFunctions; break;
				default: _curFunList=(_curDoor=ScannerList.Items.Get(num-1, this, "GetFunctionListLen.ScannerList.Items")?.UserObject)?.DoorFunctions; break;
			}
		} catch(Exception ex){ AM.Ex(ex, ToString()+".GetFunctionListLen "+num); }
		return (ushort)(_curFunList?.Funs.Length??0);
	}
	public string GetFunctionListItem(ushort num)=>_curFunList.Funs.Get(num-1, this, "GetFunctionListItem._curFunList.Funs")?.ListLabel??"";

	public ushort UIRuleUsers_len=>(ushort)(_curFun?.UIRuleUsers.Count??0);
	public string GetUIRuleUsers(ushort num)=>_curFun?.UIRuleUsers.GetR(num-1, this, "GetUIRuleUsers")?.ListLabel??"";

	public ushort UIRules_len=>(ushort)(_curFun?.UIRules.Count??0);
	public string GetUIRules(ushort num)=>_curFun?.UIRules.GetR(num-1, this, "GetUIRules")?.ListLabel??"";
	public ushort UIRuleUsers_clicked(ushort num){
		try{
			var rule=_curFun.UIRuleUsers.GetR(num-1, this, "UIRuleUsers_clicked");
			_curFun.AddRule(rule.ID);
			return SetPage_fb(PAGE_RULE);
		} catch(Exception ex){ AM.Ex(ex, ToString()+".UIRuleUsers_clicked("+num); }
		return SetPage_fb(PAGE_MAIN);
	}
	#region CurFunction
	/// <summary>
	/// The rule being edited within the current function; null when no function or rule is chosen.
	/// </summary>
	Rule_ _curRule=>_curFun?.EditRule;
	public string CurRule_lbl=>CurFun_lbl+"->"+_curRule?.ListLabel;
	public ushort FingerAll_fb=>(_curRule?.IsFingerAll()??false) ? u1 : u0;
	/// <summary>
	/// Converts the rule's 10-bit finger mask into panel bits, recomputing only when the mask
	/// changes. 0 gives 0, and all ten bits (1023) gives 1023&lt;&lt;6 = 65472. Otherwise finger i
	/// sets bit 15-Finger2UI[i]. For example, mask 0b101 sets the bits for fingers 0 and 2.
	/// </summary>
	public ushort GetFingerR(){
		try{
			int fingerM=_curRule?.FingerM??0;
			if(_lastFingerM!=fingerM){
				_lastFingerM=fingerM;    // Clears or Sets
				if(fingerM==0 || fingerM==(1<<10)-1)
					return (ushort)(_lastFingerR=fingerM==0 ? 0 : (1<<10)-1<<6);
				_lastFingerR=0;    // Clear old bits
				// The loop stops early once no set bits remain; shifting the local copy leaves the
				// cached mask intact.
				for(int i=0;i<10 && fingerM!=0;i++,fingerM>>=1)
					_lastFingerR|=(fingerM&1)<<15-Gateway.Finger2UI[i];
			}
		} catch(Exception ex){ AM.Ex(ex, ToString()+".function"+"()"); }
		return (ushort)_lastFingerR;
	}
	/// <summary>
	/// Returns the all-fingers feedback because a toggle can complete or break the full set.
	/// </summary>
	public ushort Finger_tog(ushort fingerUI){
		_curFun?.TogCurRuleFinger(fingerUI);
		return FingerAll_fb;
	}
	public ushort UIRules_clicked(ushort num){
		try{
			var rule=_curFun.UIRules.GetR(num-1, this, "UIRules_clicked");
			if(rule!=null){
				_curFun.SetEditRule(rule);
				return SetPage_fb(PAGE_FINGER);
			}
		} catch(Exception ex){ AM.Ex(ex, ToString()+".UIRules_clicked("+num); }
		return SetPage_fb(PAGE_MAIN);
	}
	public ushort EditFunctions_clicked(ushort num){
		try{
			_curFun=_curFunList.Funs.Get(num-1, this, "EditFunctions_clicked._curFunList");
			if(_curFun!=null){
				// Reference comparison with the gateway's list tells house functions apart from a
				// door's functions for the title prefix.
				CurFun_lbl=(_curFunList==Gateway.HouseFunctions ? "House " : "Door ")+_curFun.TitleLabel;
				return SetPage_fb(PAGE_RULE);
			}
		} catch(Exception ex){ AM.Ex(ex, ToString()+".EditFunctions_clicked "+num); }
		CurFun_lbl="";
		return SetPage_fb(PAGE_MAIN);
	}
	#endregion
	#endregion //############
  public EBEngine(){ TP=new(this);
		// The first entry is always the gateway as "House Functions", followed by scanners sorted
		// by name; GetFunctionListLen depends on this order.
		ScannerList=new("ScannerList", ()=>{
			ScannerList.Items.Clear();
			ScannerList.Add("House Functions", Gateway);
			foreach(var scanner in Gateway.Scanners.Values.OrderBy(x=> x.Name)){
				ScannerList.Add("Scanner "+scanner.Name, scanner);
			}
		}, v=>{});

		// "Add User" is kept at position 0 so panel number 1 means add in EditUsers_clicked.
		UserList=new("UserList", ()=>{
			UserList.Items.Clear();
			UserList.Add("Add User", null);
			foreach(var user in Gateway.UserList){
				UserList.Add(user.ListLabel, user);
			}
		}, v=>{});

		UserListChanged=new(()=>AM.DefaultAction(()=>ToString()+"UserListChanged"));
	}
	public void Init() => Registry.RegEngine(this);
	/// <summary>
	/// The first caller creates and configures the gateway and gets it back as its scanner; every
	/// later caller gets a new EScanner(false) that shares it.
	/// </summary>
	internal EScanner CreateScanner()=> Sync.GetCatch(()=>{	// If created from Scanner, then reuse Gateway already created
		if(Gateway!=null)
			return new EScanner(false);	// Singleton Gateway, New Scanner
		Gateway=new EGateway();
		Gateway.HouseFunctions.SetNamesFromArr(HouseFunNames, HouseFunNames_Len);
		Gateway.Token=TokenID;
		Gateway.Lic=Lic;
		Gateway.MaxFailsForMulti=MaxFailScans;
		// House function matches are raised as action codes shifted by one, so function index 0
		// becomes action 1.
		Gateway.SetRaiseEvent(ref Gateway.HouseFunctions.MatchAction, "RaiseHouseEvent", x=>RaiseEvent(x+1));
		Gateway.InitCompleted+=OnInitialized;
		Gateway.UserListUpdated+=OnUserListChanged;
		// Fills the user list once now; later changes arrive through UserListUpdated.
		OnUserListChanged();	// Refresh
		LogUi=new AMLogPaged(Gateway.Log, LogMsgFormat, LogRec._Fields.Length, "CallerioLog", LogMsgPageItems){ UpdateUi=UpdateUi };
		LogUi.RecordAdded+=OnLogChanged;
		// Called once so the first log page is built and the panel is told to redraw.
		LogPrev();    // Paging
		return Gateway;
	}, ToString()+"CreateScanner");

	public static void TEST(){
	}
}
public class EBScan: SPBase{
	public const ushort
			ACTION_DOOR_OPEN=1,
			ACTION_DOOR_FAIL=2,
			ACTION_DOOR_FAILMULTI=3,
			ACTION_DOOR_FUNCTION1=4;
	public override string ID{ get; set; }="";
	public string EngineID="";
	public string Serial="";
	public ushort DoorFunNames_Len;
	public string[] DoorFunNames=AM.ArrayOf(()=>string.Empty, EBEngine.MAX_FUNCTIONS);
	internal EBEngine eng;
	internal EScanner Scanner;
	#region Initialized
	public override EBSP Initialized{ get; set; }
	#endregion	// Initialized
	#region ActionTriggered
	public override EBSP ActionTriggered{
		get=>base.ActionTriggered;
		set=>base.ActionTriggered=value;
	}
	public LastScan_del LastScanTriggered{ get; set; }
	#endregion	// ActionTriggered
	#region	Get Actions
	public override ushort GetAction(){ return base.GetAction(); }
	#endregion// Get Actions

	public EBScan() => LastScanTriggered=(x1, x2, x3)=> AM.DefaultAction(this, nameof(LastScanTriggered));

	/// <summary>
	/// Setup waits until the engine with EngineID is registered, because the scanner and gateway
	/// come from it.
	/// </summary>
	public void Init() => Registry.RegCallBack(EngineID, InitEngine);    // initialization delayed until Engine is initialized
	void InitEngine(EBEngine eng)=>AM.Catch(()=>{	// engine gotten from registry
		this.eng=eng;
		Scanner=eng.CreateScanner();
		// Read after CreateScanner because that call sets the engine's gateway on first use.
		Gateway=eng.Gateway;
		Scanner.Name=ID;
		Scanner.Serial=Serial;
		Scanner.DoorFunctions.SetNamesFromArr(DoorFunNames, DoorFunNames_Len);
		Scanner.SetEvent(ref Scanner.RaiseDoorOpenEvent, "RaiseDoorOpenEvent", RaiseEvent(ACTION_DOOR_OPEN));
		Scanner.SetEvent(ref Scanner.RaiseDoorFailedMatchEvent, "RaiseDoorFailedMatchEvent", RaiseEvent(ACTION_DOOR_FAIL));
		Scanner.SetEvent(ref Scanner.RaiseDoorFailedMatchMultiEvent, "RaiseDoorFailedMatchMultiEvent", RaiseEvent(ACTION_DOOR_FAILMULTI));
		// Door function matches start at ACTION_DOOR_FUNCTION1, so door function index 0 becomes
		// action 4.
		Scanner.SetRaiseEvent(ref Scanner.DoorFunctions.MatchAction, "RaiseDoorEvent", x=>RaiseEvent(x+ACTION_DOOR_FUNCTION1));
		Scanner.InitCompleted+=OnInitialized;
		Scanner.ScanOK+=Scanner_ScanOK;
		// When this module received the gateway itself, the gateway's own Init runs; other
		// scanners use the scanner Init.
		if(Scanner is EGateway gateway)
			gateway.Init();    // shared Init
		else
			Scanner.Init();
		AM.Task(()=> Initialized?.Invoke(), ToString()+".Initialized");
	}, ToString()+"."+nameof(InitEngine)+"()");

	/// <summary>
	/// A match with no user reports empty name and ID strings alongside the finger index.
	/// </summary>
	void Scanner_ScanOK(ScanOKArgs obj) => AM.Task(obj, (o)=> LastScanTriggered?.Invoke(o.User?.Name??"", o.User?.ID??"", o.FingerIx), "LastScanTriggered");
}
public abstract class SPBase: IReg{
	internal EGateway Gateway{ get; set; }
	/// <summary>
	/// Pending action codes. Before ActionTriggered is assigned, new items only trigger the default
	/// log action.
	/// </summary>
	internal readonly AConsumer_<ushort> QActions=new();
	internal bool HasInitialized;
	internal readonly AMSafeBase Sync=new("");
	public abstract string ID{ get; set; }
	public abstract EBSP Initialized{ get; set; }
	EBSP _ActionTriggered;

	public SPBase(){
		Initialized=new(()=> AM.DefaultAction(ToString()+".Initialized"));
		QActions.NewItem=(()=>AM.DefaultAction(()=> ToString()+".ActionTriggered"));
	}
	public override string ToString() => GetType().Name+"["+ID+"]";

	public virtual EBSP ActionTriggered{
		get=>_ActionTriggered;
		set{
			_ActionTriggered=value;
			// Rewires the queue so each new item fires the newly assigned delegate.
			QActions.NewItem=(()=>_ActionTriggered.Invoke());
		}
	}
	public virtual ushort GetAction(){ return QActions.GetItem(); }
	/// <summary>
	/// Returns a factory for handlers that enqueue act as a ushort. act is read only when a handler
	/// runs, so a null act fails at that point.
	/// </summary>
	internal Func<Action> RaiseEvent(int? act)=> ()=> ()=>QActions.EnqueueItem((ushort)act!.Value);
	/// <summary>
	/// Marks the module initialized before the Initialized callback is raised on a task.
	/// </summary>
	internal virtual void OnInitialized() { HasInitialized=true; AM.Task(()=> Initialized?.Invoke(), ToString()+".Initialized"); }

	protected Registry2<EBEngine> Registry=> Registry2.GetRegistry2<EBEngine>();
}
