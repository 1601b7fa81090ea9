/*
 * Attribute carrying the number that SetSigFields adds to a slot offset to form a signal's Num.
 */
using System;

namespace TalraTix
{
	public class SigAttr : Attribute
	{
		public readonly uint Num;

		public SigAttr(uint num)
		{
			Num = num;
		}
	}
}
