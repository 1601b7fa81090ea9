namespace TalraTix;

/// <summary>
/// A console command list ("pro" ...) registered on the processor console when it is created.
/// </summary>
public class CmdList : ConsoleCmd
{
    public ushort Debug { get; set; }

    public CmdList(string cmd1) : base(cmd1) => AddConsoleCmd();
}
