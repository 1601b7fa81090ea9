/*
 * Defines typed signals that attach a number, a direction flag and a signal type to an Observable.
 * SigD, SigA and SigS pin the value type to bool, int or string, and each passes the matching
 * eSigTypeA to the base.
 */
using System;

namespace TalraTix
{
    public class SigD : SigBase<bool>
    {
        public SigD(int number, string name, bool isInput, object userObject = null)
            : base(number, name, isInput, eSigTypeA.Bool, userObject)
        { }
    }
    public class SigA : SigBase<int>
    {
        /// <summary>
        /// Analog values are held as int though tagged UShort; no range check is made here.
        /// </summary>
        public SigA(int number, string name, bool isInput, object userObject = null)
            : base(number, name, isInput, eSigTypeA.UShort, userObject)
        { }
    }
    public class SigS : SigBase<string>
    {
        public SigS(int number, string name, bool isInput, object userObject = null)
            : base(number, name, isInput, eSigTypeA.String, userObject)
        { }
    }

    public abstract class SigBase<T> : Observable<T>, ISigBase<T> where T : System.IEquatable<T>
    {
        public SigBase(int number, string name, bool isInput, eSigTypeA sigType, object userObject = null) : base(name, userObject)
        {
            Number = number; IsInput = isInput; SigType = sigType;
        }

        public int Number { get; private set; }
        public bool IsInput { get; private set; }
        public eSigTypeA SigType { get; private set; }
    }
}
