/*
 * Three debug contracts: a ushort level with a name and a GetState text, a bool flag, and a
 * Debug4_ holder.
 */
namespace TalraTix
{
    public interface IDebug
    {
        ushort Debug { get; set; }
        string Name { get; set; }
        string GetState();
    }

    public interface IDebug2
    {
        bool Debug { get; set; }
    }

    public interface IDebug4
    {
        Debug4_ Debug4 { get; }
    }
}
