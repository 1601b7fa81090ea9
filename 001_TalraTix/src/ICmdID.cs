/*
 * Small command contracts: an ID with a string-argument DoCmd, a ConsoleCmd holder with an index,
 * and a named-command press handler.
 */
namespace TalraTix
{
    public interface ICmdID
    {
        string ID { get; }
        void DoCmd(string args);
    }

    public interface IConsoleCmd
    {
        ConsoleCmd Cmds { get; }
        int IX { get; }
    }

    public interface IDoPressed
    {
        void DoPressed(string cmd, int pressed);
    }
}
