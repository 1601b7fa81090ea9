/*
 * Routes console text to named handlers. A ConsoleCmd keeps one root command and a table of
 * subcommands keyed by lower-cased name. Act takes the first word as the key and passes the rest
 * to the matching handler, and DoCmd does the same for a batch of carriage-return-separated lines.
 * RunCmds runs an interactive stdin loop that sends each line to one of several numbered
 * ConsoleCmd instances or replays scripted test steps. GetRange turns index text such as "1,3-5"
 * into explicit lists for both classes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix;
public class ConsoleCmd
{
	public readonly CmdHlpAct Cmd1;

	public void AddConsoleCmd()
	{
		// The Crestron console is only used in SimplPro mode; in any other mode the call just logs
		// and registers nothing.
		if (AM.Mode == AMModes.SimplPro)
			Crestron.SimplSharp.CrestronConsole.AddNewConsoleCommand((p) => Act(p), Cmd1.Cmd, Cmd1.Hlp, Crestron.SimplSharp.ConsoleAccessLevelEnum.AccessOperator);
		else
			AM.Con("ConsoleCmd.AddConsoleCmd ignored, enviroment is {0}", AM.Mode);
	}

	public readonly Dictionary<string, CmdHlpAct> Cmds = new Dictionary<string, CmdHlpAct>();
	readonly AMSafeBase ActSync = new AMSafeBase("");
	public ConsoleCmd(string cmd1) : this(cmd1, null, null) { }
	public ConsoleCmd(string cmd1, string hlp1) : this(cmd1, hlp1, null) { }
	public ConsoleCmd(string cmd1, string? hlp1, Action<string?>? act1)
	{
		// A null or empty help text becomes "<cmd1> commands".
		Cmd1 = new CmdHlpAct(cmd1, string.IsNullOrEmpty(hlp1) ? $"{cmd1} commands" : hlp1, act1);
		// Every instance starts with a "debug" subcommand. With no argument it prints the state;
		// otherwise ushort.Parse runs, and a non-numeric value throws into Act's catch.
		Add("debug", "", (s1) =>
		{
			if (string.IsNullOrEmpty(s1))
				AM.Con("Debug is {0}", AM.DebugState);
			else
				AM.DebugState = ushort.Parse(s1);
		});
	}

	public void Act(string? args)
	{
		try
		{
			var s = string.IsNullOrEmpty(args) ? string.Empty : args.Trim();
			if (string.IsNullOrEmpty(s))
			{
				// Blank input runs the root action with an empty string, or prints help when there
				// is no root action.
				if (Cmd1.Act != null)
					Cmd1.Act(string.Empty);
				else
					Help();
			}
			else
			if (s.ToLower() == "clear")
			{
				// "clear" is checked before the table lookup, so Act never reaches a subcommand
				// registered under that name.
				for (var n = 0; n < 10; n++)
					AM.Con("");
			}
			else
			{
				var ix0 = s.IndexOf(' ');
				// For "Vol Up 3", cmd0 is "vol", and the handler gets "Up 3" if its registered
				// name starts uppercase or "up 3" if not.
				var cmd0 = s[..(ix0 == -1 ? s.Length : ix0)].ToLower();
				if (Cmds.TryGetValue(cmd0, out var ce))
					ce.Act(ix0 == -1 ? string.Empty : ce.Caps ? s[(ix0 + 1)..].Trim() : s[(ix0 + 1)..].Trim().ToLower());
				else
					Help();
			}
		}
		catch (Exception ee) { AM.Ex(ee, $"{this}.Act(args)"); }
	}

	public void DoCmd(string cmds)
	{
		ActSync.Invoke(cmds, (o) =>
		{
			// Lines split only on '\r'. Each line has its own try, so one failing line does not
			// stop the lines after it.
			var q = new Queue<string>(o.Split('\r'));
			while (q.Count > 0)
			{
				var cmd = q.Dequeue().Trim();
				try
				{
					var cc = cmd.Split(2);
					if (Cmds.TryGetValue(cc[0], out var ce))
						ce.Act(cc.Length > 1 ? cc[1] : "");
					else
						AM.Notice("NotFound: ConsoleCmd.DoCmd " + cmd);
				}
				catch (Exception ee) { AM.Ex(ee, "ConsoleCmd.DoCmd " + cmd); }
			}
		}, "ConsoleCmd.DoCmd " + cmds, null);
	}

	public void Help()
	{
		var s = $"{Cmd1.Cmd}: {Cmd1.Hlp}";
		AM.Con(s);
		AM.Con(new string('-', s.Length));
		foreach (var c in Cmds.Values.OrderBy(c1 => c1.Cmd))
		{
			AM.Con("{0}: {1}", c.Cmd, c.Hlp);
		}
	}

	public void Add(string cmdTxt2, string hlp2, Action<string?> act2)
	{
		// Keys are lower-cased, so re-adding a name in any case replaces the earlier entry. The
		// help text gets the name in front unless it already starts with it.
		Cmds[cmdTxt2.ToLower()] = (new CmdHlpAct(cmdTxt2, hlp2.StartsWith(cmdTxt2) ? hlp2 : $"{cmdTxt2} {hlp2}", act2));
	}

	public static int[] GetRange(string s)
	{
		return GetRange(s, s0 => int.Parse(s0), (n1, n2) => Enumerable.Range(n1, n2 - n1 + 1));
	}

	public static ushort[] GetRange16(string s)
	{
		return GetRange(s, s0 => ushort.Parse(s0), (n1, n2) => Enumerable.Range(n1, n2 - n1 + 1).Select(n => (ushort)n));
	}

	/// <summary>
	/// Splits on '-' first, then on ','. Lists are joined by inclusive ranges. Example "1,3-5,7":
	/// the segment "1,3" adds only 1 and keeps 3 as the start; the segment "5,7" adds range(3,5) =
	/// 3,4,5 and then 7, giving [1,3,4,5,7]. An empty or non-numeric piece makes parse throw.
	/// </summary>
	public static T[] GetRange<T>(string s, Func<string, T> parse, Func<T, T, IEnumerable<T>> range)
	{
		var r = s.Split('-');
		var a = new List<T>();
		T n1 = default;
		for (var ix = 0; ix < r.Length; ix++)
		{
			var r1 = r[ix].Split(',').Select(n => parse(n)).ToArray();
			var n = r1.Length;
			if (ix < r.Length - 1)
			{
				// A lone number in a middle segment is skipped but still becomes n1, so "1-3-5"
				// yields 1 through 5.
				if (n == 1 & ix != 0) continue;
				n--;
			}
			if (ix > 0)
			{
				a.AddRange(range(n1, r1[0]));
				if (r1.Length > 1)
					a.AddRange(r1.Skip(1).Take(n - 1));
			}
			else
				a.AddRange(r1.Take(n));
			// The last number of each segment is the start of the next range.
			n1 = r1[r1.Length - 1];
		}
		return a.ToArray();
	}

	public RunCmds RunCmds()
	{
		// Wraps this instance as index 0. Start blocks reading stdin until "q" or end of input.
		var rc = new RunCmds(this);
		rc.Start();
		return rc;
	}

	public struct CmdHlpAct
	{
		public readonly string Cmd;
		public readonly string Hlp;
		public readonly bool Caps;
		public readonly Action<string> Act;
		public CmdHlpAct(string cmd, string hlp, Action<string> act)
		{
			Cmd = cmd;
			Hlp = hlp;
			Act = act;
			// Caps comes from the first character, so an empty command name throws here.
			Caps = char.IsUpper(cmd, 0);
		}
	}
}

public class RunCmds
{
	public readonly SortedList<int, ConsoleCmd> Cmds;
	public ConsoleCmd Lastcmd;

	public readonly List<TstCmd> TstCmds = new List<TstCmd>();

	public RunCmds(ConsoleCmd cmd)
	{
		Cmds = new SortedList<int, ConsoleCmd>(1);
		Cmds.Add(0, cmd);
	}

	public RunCmds(params IConsoleCmd[] cmds)
	{
		Cmds = new SortedList<int, ConsoleCmd>(cmds.Length);
		// Ordered by IX. A duplicate IX makes SortedList.Add throw.
		foreach (var c in cmds.OrderBy(cc => cc.IX))
			Cmds.Add(c.IX, c.Cmds);
	}

	public void Start(params TstCmd[] tstCmds)
	{
		TstCmds.AddRange(tstCmds);
		PromptConsole();
		for (var ln = Console.ReadLine(); ln != null && ln != "q" & ln != "Q"; ln = Console.ReadLine())
		{
			ReadConsole(ln);
			PromptConsole();
		}
	}

	/// <summary>
	/// With three tests, the prompt reads "cmd, list, tst [0-2] or q:".
	/// </summary>
	public void PromptConsole() => Console.WriteLine($"cmd, list{(TstCmds.Count > 0 ? TstCmds.Count == 1 ? ", tst [0]" : $", tst [0-{TstCmds.Count - 1}]" : "")} or q:");
	static readonly char[] sep = " ".ToCharArray();

	public void ReadConsole(string ln)
	{
		Console.WriteLine("***" + ln + "***");
		ConsoleCmd t;
		var cmd = ln.Split(sep, 2);
		// "tst n" replays test n through ReadConsole, sleeping before each step whose Sleep is
		// nonzero. A bad or missing n lists all tests instead.
		if (cmd[0] == "tst")
		{
			if (cmd.Length >= 2 && int.TryParse(cmd[1], out var n) && n >= 0 && n < TstCmds.Count)
			{
				Console.WriteLine(TstCmds[n].Help + ":");
				foreach (var s in TstCmds[n].Steps)
				{
					if (s.Sleep != 0)
						AM.Sleep(s.Sleep);
					ReadConsole(s.Cmd);
				}
			}
			else
				for (var i = 0; i < TstCmds.Count; i++)
					Console.WriteLine("tst [{0}]: {1}", i, TstCmds[i].Help);
		}
		else if (ln == "list")
		{
			if (cmd.Length > 1)
			{
				foreach (var ix in ConsoleCmd.GetRange(cmd[1]))
					if (Cmds.TryGetValue(ix, out t))
						Console.WriteLine("{0}: {1}", ix, t);
			}
			else
				foreach (var d in Cmds)
					Console.WriteLine("{0}: {1}", d.Key, d.Value);
		}
		else
			try
			{
				if (char.IsNumber(cmd[0], 0))
				{
					var ixs = ConsoleCmd.GetRange(cmd[0]);
					// A single index becomes the new Lastcmd, and so does the first index when
					// none is set yet. A multi-index run keeps the previous one. An unknown index
					// throws KeyNotFoundException, which the catch below reports.
					Lastcmd = Lastcmd == null | ixs.Length == 1 ? Cmds[ixs[0]] : Lastcmd;
					foreach (var ix in ixs)
					{
						Console.WriteLine(Cmds[ix]);
						Cmds[ix].Act(cmd.Length > 1 ? cmd[1] : string.Empty);
					}
				}
				else
				{
					// A line that does not start with a digit goes whole to the last selected
					// command, or to the lowest-index one.
					Lastcmd = Lastcmd ?? Cmds.Values.First();
					Console.WriteLine(Lastcmd);
					Lastcmd.Act(ln);
				}
			}
			catch (Exception ee) { AM.Ex(ee, ""); }

	}

	public class TstCmd
	{
		public string Help;
		public void Add(int sleep, string cmd) => Steps.Add(new StepItems { Sleep = sleep, Cmd = cmd }); public readonly List<StepItems> Steps = new List<StepItems>();
		public TstCmd(string help, params StepItems[] steps)
		{
			Help = help;
			if (steps.Length > 0)
				Steps.AddRange(steps);
		}
		public TstCmd(string help, IEnumerable<StepItems>? steps)
		{
			Help = help;
			if (steps != null)
				Steps.AddRange(steps);
		}

		public class StepItems
		{
			public int Sleep;
			public string Cmd;
			public override string ToString() => $"Sleep{Sleep}:{Cmd}";
		}

	}
}

public static class ConsoleCmd_ext
{
	/// <summary>
	/// Registers with an access level chosen by the caller, without the mode check that
	/// AddConsoleCmd makes.
	/// </summary>
	public static bool AddNewConsoleCommand(this ConsoleCmd cmd, Crestron.SimplSharp.ConsoleAccessLevelEnum accessLevel) => Crestron.SimplSharp.CrestronConsole.AddNewConsoleCommand((p) => cmd.Act(p), cmd.Cmd1.Cmd, cmd.Cmd1.Hlp, accessLevel);
}
