using Crestron.SimplSharp;

namespace TalraTix
{
	/// <summary>
	/// D-S-A Trilist with IO and IX access.  Can search using .IX_byD(ix), .IX_byA(ix) or .IX_byS(ix).  For example have two inputs (btn Press, btn FB) which
	/// can be bound using IDAS_.BindIn(inp.D[1], inp.D[2], FB_trigger: true);  So when a press occurs, the FB button will turn on.  When the corresponding FB turns on
	/// the button will enter a transitional state then turn back off when the button FB changes to false
	/// </summary>
	public interface IDAS
	{
		/// <summary>
		/// Key used to tell trilists apart.
		/// </summary>
		string ID { get; }
	}
}
