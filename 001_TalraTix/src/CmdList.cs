namespace TalraTix;

/// <summary>
/// A console command list ("pro" ...) on the processor console. The console knows a name once; typed commands go to
/// the list of that name created last (the running engine or gateway).
/// </summary>
public class CmdList : ConsoleCmd
{
    static readonly Dictionary<string, CmdList> Current = new(StringComparer.OrdinalIgnoreCase);

    public ushort Debug { get; set; }

    public CmdList(string cmd1) : base(cmd1)
    {
        bool known;
        lock (Current) { known = Current.ContainsKey(cmd1); Current[cmd1] = this; }
        if (known) return;
        if (AM.Mode == AMModes.SimplPro)
            Crestron.SimplSharp.CrestronConsole.AddNewConsoleCommand(p => { CmdList c; lock (Current) c = Current[cmd1]; c.Act(p); },
                cmd1, Cmd1.Hlp, Crestron.SimplSharp.ConsoleAccessLevelEnum.AccessOperator);
        else
            AM.Con("CmdList {0} not on the console, enviroment is {1}", cmd1, AM.Mode);
    }
}
