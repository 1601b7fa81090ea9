using System;
using TalraTix.Net;

namespace TalraTix
{
	/// <summary>
	/// Used to show that the sig has a proc, but is local to the current processor
	/// </summary>
	public class PROC_ZERO : IProcIXF, IProcIX
	{
		public static readonly PROC_ZERO LOCAL = new PROC_ZERO();
		public int LocalProcIX { get => 0; set => throw new NotImplementedException(); }

		public int ProcIX { get => 0; set => throw new NotImplementedException(); }
		public bool IsLocal { get => true; set => throw new NotImplementedException(); }
	}
}
