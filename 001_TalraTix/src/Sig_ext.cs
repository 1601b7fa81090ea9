/*
 * SetDebug assigns one debug level to each observable in a sequence, and IsEqual compares two
 * signals by number, type and value.
 */
using System;
using System.Collections.Generic;
using TalraTix;

namespace TalraTix
{
    public static class Sig_ext
    {
        public static void SetDebug(this IEnumerable<IObservable> lst, int debug)
        {
            foreach (var i in lst)
                i.Debug = debug;
        }

        /// <summary>Check that the objects are of the same type and have the same values.</summary>
        public static bool IsEqual(this ISig sig1, ISig sig2)
        {
            // Differing numbers or types return false before any cast, so both casts below use the
            // same type; a SigType with no case returns false.
            if (sig1.Number != sig2.Number || sig1.SigType != sig2.SigType) return false;
            switch (sig1.SigType)
            {
                case eSigTypeA.Bool: return ((SigD)sig1).Value == ((SigD)sig2).Value;
                case eSigTypeA.UShort: return ((SigA)sig1).Value == ((SigA)sig2).Value;
                case eSigTypeA.String: return ((SigS)sig1).Value == ((SigS)sig2).Value;
                default: return false;
            }
        }
    }
}
