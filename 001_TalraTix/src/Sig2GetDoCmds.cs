/*
 * Builds a table mapping command names to actions for a signal. Dimmable signals route commands to
 * IDim2 methods, while others map to the full ushort on or off range. Most commands act only when
 * val is nonzero, so a release of 0 does nothing, but SET passes val through. SetRemoteCmds
 * instead makes each command write "CMD val" text to a string signal.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
	/// <summary>
	/// sigs need access to their commands post constructor. 'this' doesn't exist during construction.
	/// </summary>
	public static class Sig2GetDoCmds
	{
		public static SortedDictionary<string, Action<int>> GetDoCmds(this ISig2 sig) {
			if (sig.IsDimmable) {
				var dsig = sig as IDim2;
				return new SortedDictionary<string, Action<int>> {
                    {"ON", (val) => { if (val != 0) dsig.CmdSetUI(100);}},
                    {"OFF", (val) => { if (val != 0) dsig.CmdSetUI(0);}},
                    {"TOG", (val) => { if (val != 0) dsig.CmdSetUI(sig.Val == 0 ? 100 : 0);}},
                    {"TOGN", (val) => { if (val != 0) {
                            // TOGN toggles between 0 and 100 and enables the timer only when
                            // switching off.
                            var v=sig.Val == 0 ? 100 : 0;
							AM.Notice("***TOGN "+v);
                            sig.DoEnableTimer(v==0);
                            dsig.CmdSetUI(v);}}},
                    {"UP", (val) => dsig.CmdUp(val)},
                    {"DN", (val) => dsig.CmdDn(val)},
                    {"UPN", (val) => dsig.CmdUp(val, false)},
                    {"DNN", (val) => dsig.CmdDn(val, false)},
                    {"DIM", (val) => dsig.CmdDim(val)},
                    {"SET", (val) => dsig.CmdSetUI(val)},
                };
			}else {
				// Without dimming, UP/UPN and DN/DNN become full on and off, and DIM toggles.
				return new SortedDictionary<string, Action<int>>() {
                    {"ON", (val) => { if (val != 0) sig.SetVal(ushort.MaxValue);}},
                    {"OFF", (val) => { if (val != 0) sig.SetVal(ushort.MinValue);}},
                    {"TOG", (val) => { if (val != 0) sig.SetVal(sig.Val == 0 ? ushort.MaxValue : 0);}},
                    {"TOGN", (val) => { if (val != 0) {
                            var v=sig.Val == 0 ? ushort.MaxValue : 0;
							AM.Notice("***TOGN "+v);
                            sig.DoEnableTimer(v==0);
                            sig.SetVal(v);}}},
                    {"UP", (val) => {if (val!=0) sig.SetVal(ushort.MaxValue);}},
                    {"DN", (val) => {if (val!=0) sig.SetVal(ushort.MinValue);}},
                    {"UPN", (val) => {if (val!=0) sig.SetVal(ushort.MaxValue);}},
                    {"DNN", (val) => {if (val!=0) sig.SetVal(ushort.MinValue);}},
                    {"DIM", (val) => {if (val!=0) sig.SetVal(sig.Val == 0 ? ushort.MaxValue : 0);}},
                    {"SET", (val) => sig.SetVal(val)},
                };
			}
		}

		// <summary>
		// Sets the cmds that are remotely triggerable (by VC, etc)
		// </summary>
		public static void SetRemoteCmds(this Sig2S sig, params String[] cmds) {
			// With no arguments, the default nine commands are used, and TOGN is not among them.
			cmds = cmds.Length == 0 ? cmdSet : cmds;
			var d = new SortedDictionary<string, Action<int>>();
			for (int i = 0; i < cmds.Length; i++) {
				// For example, "UP" with val 5 sets "UP 5". A repeated name makes Add throw.
				var cmd = cmds[i]; d.Add(cmd, (val) => sig.SetVal(string.Format("{0} {1}", cmd, val)));
			}
			sig.DoCmds = d;
		}
		static readonly string[] cmdSet = new string[] { "ON", "OFF", "TOG", "UP", "DN", "UPN", "DNN", "DIM", "SET" };
	}
}
