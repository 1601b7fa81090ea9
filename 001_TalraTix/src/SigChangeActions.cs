/*
 * Dispatches received signal changes to actions registered by signal type and number. Received
 * looks up the type's dictionary, then the number, and calls the action if one exists. Registering
 * again for the same type and number chains the new action after the existing ones.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace TalraTix
{
    public class SigChangeActions : Consumer<ISig2Base>
    {
        readonly SortedDictionary<uint, Action<ISig2Base>>[] Actions;
        public SigChangeActions(string id = "", object userObject = null) : base(id, userObject)
        {
            // Three dictionaries, indexed by the numeric SigType value.
            Actions = AM.ArrayOf(() => new SortedDictionary<uint, Action<ISig2Base>>(), 3);
            Received += (object s, ISig2Base e) =>
            {
                // A null dictionary from Get fails the == true check, so the change is dropped, as
                // is a number with no registered action.
                if (Actions.Get((int)e.SigType, this, "Actions SigType " + e.SigType.ToString())?.TryGetValue(e.Num, out var a) == true)
                    a(e);
            };
        }
        /// <summary>
        /// Copies the received Val and ValS into sig, keyed by sig's own type.
        /// </summary>
        public void AddSigSetVal(uint proSigNum, ISig2 sig, bool? callSetValBind = true, bool? callOnSigChanged = true)
        {
            AddAction((int)sig.SigType, proSigNum, (s) => sig.SetVal(s.Val, s.ValS, callSetValBind.Value, callOnSigChanged.Value));
        }
        /// <summary>
        /// dasIX indexes the array directly, so it must be 0..2. A repeat registration wraps the
        /// old action so both run, oldest first.
        /// </summary>
        public void AddAction(int dasIX, uint proSigNum, Action<ISig2Base> act)
        {
            Action<ISig2Base> act0;
            var ai2 = Actions[dasIX];
            if (ai2.TryGetValue(proSigNum, out act0))
                ai2[proSigNum] = (s) => { act0(s); act(s); };
            else
                ai2.Add(proSigNum, act);
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";
    }

}
