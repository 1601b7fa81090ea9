using System.Collections.Generic;
using Crestron.SimplSharp;

namespace TalraTix
{
	/// <summary>
	/// Is practically identical to IDAS.  However uses the losted SortedList of ISig2 objects 
	/// <br />instead of private D,S,A properties.  Data is stored once in .D, .S and .A SortedLists and then also in the 
	/// <br />IDAS2-IO class when BindOut (or BindIn) is used. This is repeated at the UIBoolJoin etc level with the processor actually directly
	/// accessing ISig2 stored in the IO class directly.
	/// </summary>
	public interface IDAS2
	{
		/// <summary>
		/// Lists are keyed by signal number, so a position in the list does not equal the signal
		/// number.
		/// </summary>
		SortedList<uint, ISig2> A { get; }
		SortedList<uint, ISig2> D { get; }
		/// <summary>
		/// Holds the D, A and S lists together, so the same code can walk all three.
		/// </summary>
		SortedList<uint, ISig2>[] DAS { get; }
		string ID { get; }
		SortedList<uint, ISig2> S { get; }
	}
}
