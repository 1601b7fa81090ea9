/*
 * Builds XML UI definitions for two kinds of view and checks a caller's bound property names
 * against what each definition expects. A gateway instance uses one shared definition whose
 * bindings are fixed under the prefix A00. Every other instance takes the next number from a
 * shared counter as its prefix and gets its own copy of a scan template, with two digits rewritten
 * at listed positions. The first constructor of each kind builds the static templates, position
 * table and name lists, and later instances share them. CheckUI runs at most once per instance,
 * marks matched names in the caller's dictionary and warns about names missing on either side.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraTix;

namespace mellaZa {
	public class UILays {

		/// <summary>
		/// Scan template shared by all non-gateway instances; each constructor copies it before
		/// patching, so it stays unchanged for later instances. It is null until the first
		/// non-gateway constructor runs InitScan.
		/// </summary>
		public static char[] UI_Scan0;
		/// <summary>
		/// Positions in the scan template: for each position p, chars p and p+1 receive the two
		/// digits of the instance prefix. Every p+1 must lie inside the template, or the
		/// constructor throws IndexOutOfRangeException.
		/// </summary>
		public static int[] UI_Scan_ixs;
		/// <summary>
		/// Binding names without a prefix; CheckUI prepends the instance prefix to each, so with
		/// prefix A03 the entry DoorList is looked up as A03DoorList.
		/// </summary>
		public static String[] UI_Scan_Properties;
		/// <summary>
		/// Gateway definition, used as is by every gateway instance and never patched; a non-null
		/// value also signals that InitGateway has run.
		/// </summary>
		public static string UI_Gateway;
		/// <summary>
		/// Binding names that already carry A00, which is why CheckUI looks them up with an empty
		/// prefix. Repeated names just mark the same key again.
		/// </summary>
		public static String[] UI_Gateway_Properties;

		/// <summary>
		/// Patched per-instance scan definition; it stays null for gateway instances, which use
		/// UI_Gateway instead.
		/// </summary>
		public readonly string UI_Scan;
		/// <summary>
		/// Shared counter behind scan prefixes, advanced with Interlocked so each new scan instance
		/// gets a distinct number starting from 1.
		/// </summary>
		private static int UI_Scan_ix;

		public readonly string Prefix;
		public readonly bool IsGateway;

		/// <summary>
		/// Set by the first CheckUI call that gets past the Debug test, so later calls return at
		/// once.
		/// </summary>
		private bool HasCheckedUI = false;

		/// <summary>
		/// Yields for example UILays[A03]; CheckUI puts this at the front of every message it
		/// emits.
		/// </summary>
		public override string ToString() {
			return GetType().Name + "[" + Prefix + "]";
		}

		/// <summary>
		/// When false, CheckUI returns without setting HasCheckedUI, so the check can still run
		/// later if this is turned back on.
		/// </summary>
		public bool Debug = true;

		/// <summary>
		/// The isGateway flag picks the prefix and the definition; each lazy Init method runs only
		/// while its matching static template is still null.
		/// </summary>
		public UILays(bool isGateway) {
			IsGateway = isGateway;
			if (isGateway) {
				if (UI_Gateway == null)
					InitGateway();
				// The gateway prefix is constant, so all gateway instances share the same binding
				// names.
				Prefix = "A00";
			} else {
				if (UI_Scan0 == null)
					InitScan();
				// Increment returns the new count, so the first scan instance gets A01 and the
				// second A02. Past 99 the format gives three digits, e.g. A100, and only the
				// characters at index 1 and 2 ('1' and '0') are copied below.
				Prefix = "A" + System.Threading.Interlocked.Increment(ref UI_Scan_ix).ToString("00");
				// Patch a private copy so the shared template is left untouched.
				var chars = new char[UI_Scan0.Length];
				UI_Scan0.CopyTo(chars, 0);
				var c1 = Prefix[1];
				var c2 = Prefix[2];
				// Worked example: with prefix A07, at position 288 chars 288 and 289 become '0'
				// and '7', and the same happens at every listed position.
				foreach (var ix in UI_Scan_ixs) {
					chars[ix] = c1;
					chars[ix + 1] = c2;
				}
				UI_Scan = new string(chars);
			}
		}

		/// <summary>
		/// PropertiesUI maps prefixed binding names to a used flag and is changed in place. Each
		/// name the definition expects is set to true, and afterwards every entry still false is
		/// reported. Entries the caller has already set to true are never reported as unused.
		/// </summary>
		public void CheckUI(IDictionary<string, bool> PropertiesUI) {
			if (HasCheckedUI | (!Debug))
				return;
			// The flag is set before the delegate goes to AM.Task, so a second call made before
			// the check finishes still returns early.
			HasCheckedUI = true;
			AM.Task(() => {
				// Gateway names already hold A00 and get no extra prefix; scan names are bare and
				// get this instance's prefix.
				var xui = IsGateway ? UI_Gateway_Properties : UI_Scan_Properties;
				var ppref = IsGateway ? "" : Prefix;
				AM.Notice(this + String.Format(".CheckUI {0} {1} ui_properties", Prefix, xui.Length));

				foreach (var conf in xui) {
					var key = ppref + conf;
					// Repeated list entries such as FingerAllNot set the same key to true again; a
					// name absent from the dictionary is only warned about, never added.
					if (PropertiesUI.ContainsKey(key))
						PropertiesUI[key] = true;
					else
						AM.Warn(this + "*** UI Property " + key + " not found!!!");
				}
				// This pass runs after the marking pass, so any entry still false is one this
				// definition never binds.
				foreach (var prop in PropertiesUI) {
					if (!prop.Value)
						AM.Warn(this + "*** UI Property " + prop.Key + " not used!!!");
				}

			}, this + "CheckUI");
		}

		public static void TEST() {
		}

		/// <summary>
		/// Fills the name list first and the definition string last, so once UI_Gateway is non-null
		/// the list is ready too.
		/// </summary>
		private static void InitGateway() {
			// Names used in brace bindings of the definition below; several, such as A00DoorList
			// and A00FingerAllNot, appear more than once.
			UI_Gateway_Properties = new string[] {
				 "A00HouseList",
				 "A00HouseListEnabled", 
				 "A00DoorList", 
				 "A00DoorListEnabled", 
				 "A00UserListEnabled", 
				 "A00UserList", 
				 "A00DoorList", 
				 "A00DoorListEnabled", 
				 "A00Breadcrump", 
				 "A00RulesListEnabled", 
				 "A00RulesList", 
				 "A00RuleUserListEnabled", 
				 "A00Breadcrump", 
				 "A00RuleUserAdd", 
				 "A00RuleUserList", 
				 "A00RuleUser", 
				 "A00Finger00Lbl", 
				 "A00Finger00Ic", 
				 "A00Finger01Lbl", 
				 "A00Finger01Ic", 
				 "A00FingerAllNot", 
				 "A00Finger02Lbl", 
				 "A00Finger02Ic", 
				 "A00FingerAllNot", 
				 "A00Finger03Lbl", 
				 "A00Finger03Ic", 
				 "A00FingerAllNot", 
				 "A00Finger04Lbl", 
				 "A00Finger04Ic", 
				 "A00FingerAllNot", 
				 "A00Finger05Lbl", 
				 "A00Finger05Ic", 
				 "A00FingerAllNot", 
				 "A00Finger06Lbl", 
				 "A00Finger06Ic", 
				 "A00FingerAllNot", 
				 "A00Finger07Lbl", 
				 "A00Finger07Ic", 
				 "A00FingerAllNot", 
				 "A00Finger08Lbl", 
				 "A00Finger08Ic", 
				 "A00FingerAllNot", 
				 "A00Finger09Lbl", 
				 "A00Finger09Ic", 
				 "A00FingerAllNot", 
				 "A00Finger10Lbl", 
				 "A00Finger10Ic", 
				 "A00FingerAllNot",  
				"A00RuleUserEdit"
			};
			// Gateway definition: a default main layout with house, door and user lists, an add
			// layout with only the door list, and function and rule settings pages with eleven
			// finger buttons, Finger0 to Finger10. It also has pages to add and edit users and two
			// delete confirmations. Names in braces are the bindings listed above.
			UI_Gateway = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<uidefinition xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:noNamespaceSchemaLocation=""https://prd-use-rad-assets.azurewebsites.net/ExtensionsSchemaDefinition.xsd"">
	<version ver=""2.0"" />
	<tile icon=""#icSecurityOn"" navigation=""show:A00main"" showinhomepage=""#true"" showinroompage=""#true"" />
	<layouts>
		<layout id=""A00main"" isdefaultlayout=""#true"" title=""^MainTitle"">
			<controls>
				<listbutton id=""A00HouseListButton"" label=""^HouseListLbl"" source=""{A00HouseList}"" enabled=""{A00HouseListEnabled}"" itemlabel=""{.Name}"" action=""command:CurHouseFun"" actionparameters=""{.IX}"" navigation=""show:A00FunSettingsPage"" />
				<listbutton id=""A00DoorListButton"" label=""^DoorListLbl"" source=""{A00DoorList}"" enabled=""{A00DoorListEnabled}"" itemlabel=""{.Name}"" action=""command:CurDoorFun"" actionparameters=""{.IX}"" navigation=""show:A00FunSettingsPage"" />
				<controlgroup>
					<listbutton id=""A00UserListButton"" label=""^UserListLbl"" enabled=""{A00UserListEnabled}"" source=""{A00UserList}"" itemlabel=""{.UserTitle}"" navigation=""show:A00UserSettingsPage"" navigationparameters=""{.}"" />
					<button id=""A00AddUserNavigationButton"" label=""^AddUserLabel"" navigation=""show:A00AddUserPage"" icon=""#icAvatar"" />
				</controlgroup>
			</controls>
		</layout>
		<layout id=""A00mainAdd"" isdefaultlayout=""#true"" title=""^MainTitle"">
			<controls>
				<listbutton id=""A00DoorListButton2"" label=""^DoorListLbl"" source=""{A00DoorList}"" enabled=""{A00DoorListEnabled}"" itemlabel=""{.Name}"" action=""command:CurDoorFun"" actionparameters=""{.IX}"" navigation=""show:A00FunSettingsPage"" />
			</controls>
		</layout>
		<layout id=""A00FunSettingsPage"" title=""{A00Breadcrump}"" subtitle=""^FunSettingsLbl"">
			<controls>
				<listbutton id=""A00RulesListButton"" label=""^RulesListLbl"" enabled=""{A00RulesListEnabled}"" source=""{A00RulesList}"" itemlabel=""{.Name}"" navigation=""show:A00RuleSettingsPage"" action=""command:EditRule"" actionparameters=""{.IX}""/>
				<button id=""A00AddRuleNavigationButton"" label=""^AddRuleLbl"" enabled=""{A00RuleUserListEnabled}"" navigation=""show:A00RuleSettingsPage"" action=""command:AddRule"" />
			</controls>
		</layout>
		<layout id=""A00RuleSettingsPage"" title=""{A00Breadcrump}"" subtitle=""^RuleSettingsLbl"">
			<controls>
				<controlgroup>
					<listbutton id=""A00RuleUserListButton"" label=""^RuleUserListLbl"" visible=""{A00RuleUserAdd}"" source=""{A00RuleUserList}"" itemlabel=""{.Name}"" action=""command:SetRuleUser"" actionparameters=""{.IX}""/>
					<textdisplay id=""A00RuleUserId"" title=""^RuleUserLbl"" line1label=""{A00RuleUser}"" />
				</controlgroup>
				<controlgroup>
					<button id=""A00Finger00Id"" label=""{A00Finger00Lbl}"" icon=""{A00Finger00Ic}"" action=""command:Finger0"" />
					<buttongroup>
						<button id=""A00Finger01Id"" label=""{A00Finger01Lbl}"" icon=""{A00Finger01Ic}"" action=""command:Finger1"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger02Id"" label=""{A00Finger02Lbl}"" icon=""{A00Finger02Ic}"" action=""command:Finger2"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger03Id"" label=""{A00Finger03Lbl}"" icon=""{A00Finger03Ic}"" action=""command:Finger3"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger04Id"" label=""{A00Finger04Lbl}"" icon=""{A00Finger04Ic}"" action=""command:Finger4"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger05Id"" label=""{A00Finger05Lbl}"" icon=""{A00Finger05Ic}"" action=""command:Finger5"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger06Id"" label=""{A00Finger06Lbl}"" icon=""{A00Finger06Ic}"" action=""command:Finger6"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger07Id"" label=""{A00Finger07Lbl}"" icon=""{A00Finger07Ic}"" action=""command:Finger7"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger08Id"" label=""{A00Finger08Lbl}"" icon=""{A00Finger08Ic}"" action=""command:Finger8"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger09Id"" label=""{A00Finger09Lbl}"" icon=""{A00Finger09Ic}"" action=""command:Finger9"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger10Id"" label=""{A00Finger10Lbl}"" icon=""{A00Finger10Ic}"" action=""command:Finger10"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
				</controlgroup>
				<buttongroup>
					<button id=""A00CancelRuleID"" label=""^CancelButton""  icon=""#icClose"" navigation=""back"" />
					<button id=""A00SaveRuleID"" label=""^SaveButton"" icon=""#icBookmarkOn"" action=""command:SaveRule"" navigation=""back"" />
					<button id=""A00DeleteRuleButton"" label=""^DeleteRuleLbl"" navigation=""showalert:A00DeleteRuleConfirmation"" icon=""#icAlertRegular"" enabled=""{A00RuleUserEdit}"" />
				</buttongroup>
			</controls>
		</layout>
		<layout id=""A00AddUserPage"" title=""^AddUserLabel"">
			<controls>
				<textentry id=""A00AddUserNameEntry"" label=""^UserNameLbl"" value=""$UserName"" />
				<textentry id=""A00AddUserIdEntry"" label=""^UserIdLbl"" value=""$UserId"" />
				<button id=""A00SaveUserButton"" label=""^SaveButton"" action=""command:AddUser"" actionparameters=""$UserId, $UserName"" navigation=""back"" />
			</controls>
		</layout>
		<layout id=""A00UserSettingsPage"" inputparameters=""$User"" title=""$User.UserName"" subtitle=""^UserSettingsLbl"">
			<controls>
				<textdisplay id=""A00TxtUserIdEntry"" title=""^UserIdLbl"" line1label=""$User.UserId"" line2label=""$User.UserCreated"" />
				<textentry id=""A00NewUserNameEntry"" label=""^UserNewNameLbl"" value=""$UserNewName"" />
				<buttongroup>
					<button id=""A00CancelUserNameID"" label=""^CancelButton""  icon=""#icClose"" navigation=""back"" />
					<button id=""A00SaveUserNameID"" label=""^SaveButton"" icon=""#icBookmarkOn"" action=""command:SaveUserName"" actionparameters=""$User.UserId, $UserNewName"" navigation=""back"" />
					<button id=""A00DeleteUserButton"" label=""^DeleteUserLbl"" navigation=""showalert:A00DeleteUserConfirmation"" navigationparameters=""$User.UserId"" icon=""#icAlertRegular"" />
				</buttongroup>
			</controls>
		</layout>
	</layouts>
	<alerts>
		<confirmation id=""A00DeleteUserConfirmation"" inputparameters=""$UserId"" messagelabel=""^DeleteUserConfirmationLbl"" cancelbuttonlabel=""^CancelButton"" proceedbuttonlabel=""^YesLabel"" proceedaction=""command:DeleteUser"" actionparameters=""$UserId"" navigation=""back"" />
		<confirmation id=""A00DeleteRuleConfirmation"" messagelabel=""^DeleteRuleConfirmationLbl"" cancelbuttonlabel=""^CancelButton"" proceedbuttonlabel=""^YesLabel"" proceedaction=""command:DeleteRule"" navigation=""back"" />
	</alerts>
</uidefinition>";
		}

		/// <summary>
		/// Fills the position table and name list before UI_Scan0, which the constructor tests for
		/// null, so a non-null template means the other two are set.
		/// </summary>
		private static void InitScan() {
			UI_Scan_ixs = new int[] {
				 288, 377, 469, 519, 543, 654, 721, 749, 829, 881, 912, 964, 1055,
				 1113, 1155, 1248, 1277, 1379, 1437, 1463, 1580, 1629, 1705, 1728,
				 1752, 1835, 1858, 1882, 1933, 1973, 1996, 2020, 2071, 2152, 2175,
				 2199, 2250, 2290, 2313, 2337, 2388, 2469, 2492, 2516, 2567, 2607,
				 2630, 2654, 2705, 2786, 2809, 2833, 2884, 2924, 2947, 2971, 3022,
				 3103, 3126, 3150, 3201, 3241, 3264, 3288, 3340, 3440, 3535, 3656,
				 3722, 3782, 3897, 4161
			};
			// Mirrors the gateway list from its second DoorList entry onward, without the A00
			// prefix.
			UI_Scan_Properties = new string[] {
				"DoorList", 
				"DoorListEnabled", 
				"Breadcrump", 
				"RulesListEnabled", 
				"RulesList", 
				"RuleUserListEnabled", 
				"Breadcrump", 
				"RuleUserAdd", 
				"RuleUserList", 
				"RuleUser", 
				"Finger00Lbl", 
				"Finger00Ic", 
				"Finger01Lbl", 
				"Finger01Ic", 
				"FingerAllNot", 
				"Finger02Lbl", 
				"Finger02Ic", 
				"FingerAllNot", 
				"Finger03Lbl", 
				"Finger03Ic", 
				"FingerAllNot", 
				"Finger04Lbl", 
				"Finger04Ic", 
				"FingerAllNot", 
				"Finger05Lbl", 
				"Finger05Ic", 
				"FingerAllNot", 
				"Finger06Lbl", 
				"Finger06Ic", 
				"FingerAllNot", 
				"Finger07Lbl", 
				"Finger07Ic", 
				"FingerAllNot", 
				"Finger08Lbl", 
				"Finger08Ic", 
				"FingerAllNot", 
				"Finger09Lbl", 
				"Finger09Ic", 
				"FingerAllNot", 
				"Finger10Lbl", 
				"Finger10Ic", 
				"FingerAllNot",
				"RuleUserEdit"
			};
			// Scan definition: its tile opens A00mainAdd and is hidden from the home page. It
			// holds the door list, the function and rule settings pages and the confirmations, but
			// no house or user pages. It is kept as a char array so the constructor can copy it
			// and patch it by position.
			UI_Scan0 = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<uidefinition xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:noNamespaceSchemaLocation=""https://prd-use-rad-assets.azurewebsites.net/ExtensionsSchemaDefinition.xsd"">
	<version ver=""2.0"" />
	<tile icon=""#icSecurityOn"" navigation=""show:A00mainAdd"" showinhomepage=""#false"" showinroompage=""#true"" />
	<layouts>
		<layout id=""A00mainAdd"" isdefaultlayout=""#true"" title=""^MainTitle"">
			<controls>
				<listbutton id=""A00DoorListButton2"" label=""^DoorListLbl"" source=""{A00DoorList}"" enabled=""{A00DoorListEnabled}"" itemlabel=""{.Name}"" action=""command:CurDoorFun"" actionparameters=""{.IX}"" navigation=""show:A00FunSettingsPage"" />
			</controls>
		</layout>
		<layout id=""A00FunSettingsPage"" title=""{A00Breadcrump}"" subtitle=""^FunSettingsLbl"">
			<controls>
				<listbutton id=""A00RulesListButton"" label=""^RulesListLbl"" enabled=""{A00RulesListEnabled}"" source=""{A00RulesList}"" itemlabel=""{.Name}"" navigation=""show:A00RuleSettingsPage"" action=""command:EditRule"" actionparameters=""{.IX}""/>
				<button id=""A00AddRuleNavigationButton"" label=""^AddRuleLbl"" enabled=""{A00RuleUserListEnabled}"" navigation=""show:A00RuleSettingsPage"" action=""command:AddRule"" />
			</controls>
		</layout>
		<layout id=""A00RuleSettingsPage"" title=""{A00Breadcrump}"" subtitle=""^RuleSettingsLbl"">
			<controls>
				<controlgroup>
					<listbutton id=""A00RuleUserListButton"" label=""^RuleUserListLbl"" visible=""{A00RuleUserAdd}"" source=""{A00RuleUserList}"" itemlabel=""{.Name}"" action=""command:SetRuleUser"" actionparameters=""{.IX}""/>
					<textdisplay id=""A00RuleUserId"" title=""^RuleUserLbl"" line1label=""{A00RuleUser}"" />
				</controlgroup>
				<controlgroup>
					<button id=""A00Finger00Id"" label=""{A00Finger00Lbl}"" icon=""{A00Finger00Ic}"" action=""command:Finger0"" />
					<buttongroup>
						<button id=""A00Finger01Id"" label=""{A00Finger01Lbl}"" icon=""{A00Finger01Ic}"" action=""command:Finger1"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger02Id"" label=""{A00Finger02Lbl}"" icon=""{A00Finger02Ic}"" action=""command:Finger2"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger03Id"" label=""{A00Finger03Lbl}"" icon=""{A00Finger03Ic}"" action=""command:Finger3"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger04Id"" label=""{A00Finger04Lbl}"" icon=""{A00Finger04Ic}"" action=""command:Finger4"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger05Id"" label=""{A00Finger05Lbl}"" icon=""{A00Finger05Ic}"" action=""command:Finger5"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger06Id"" label=""{A00Finger06Lbl}"" icon=""{A00Finger06Ic}"" action=""command:Finger6"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger07Id"" label=""{A00Finger07Lbl}"" icon=""{A00Finger07Ic}"" action=""command:Finger7"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger08Id"" label=""{A00Finger08Lbl}"" icon=""{A00Finger08Ic}"" action=""command:Finger8"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
					<buttongroup>
						<button id=""A00Finger09Id"" label=""{A00Finger09Lbl}"" icon=""{A00Finger09Ic}"" action=""command:Finger9"" enabled=""{A00FingerAllNot}"" />
						<button id=""A00Finger10Id"" label=""{A00Finger10Lbl}"" icon=""{A00Finger10Ic}"" action=""command:Finger10"" enabled=""{A00FingerAllNot}"" />
					</buttongroup>
				</controlgroup>
				<buttongroup>
					<button id=""A00CancelRuleID"" label=""^CancelButton""  icon=""#icClose"" navigation=""back"" />
					<button id=""A00SaveRuleID"" label=""^SaveButton"" icon=""#icBookmarkOn"" action=""command:SaveRule"" navigation=""back"" />
					<button id=""A00DeleteRuleButton"" label=""^DeleteRuleLbl"" navigation=""showalert:A00DeleteRuleConfirmation"" icon=""#icAlertRegular"" enabled=""{A00RuleUserEdit}"" />
				</buttongroup>
			</controls>
		</layout>
	</layouts>
	<alerts>
		<confirmation id=""A00DeleteUserConfirmation"" inputparameters=""$UserId"" messagelabel=""^DeleteUserConfirmationLbl"" cancelbuttonlabel=""^CancelButton"" proceedbuttonlabel=""^YesLabel"" proceedaction=""command:DeleteUser"" actionparameters=""$UserId"" navigation=""back"" />
		<confirmation id=""A00DeleteRuleConfirmation"" messagelabel=""^DeleteRuleConfirmationLbl"" cancelbuttonlabel=""^CancelButton"" proceedbuttonlabel=""^YesLabel"" proceedaction=""command:DeleteRule"" navigation=""back"" />
	</alerts>
</uidefinition>".ToCharArray();
		}
	}
}
