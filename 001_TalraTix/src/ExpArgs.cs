/*
 * Wraps a value together with its creation time taken from AM.Now.
 */
using System;

namespace TalraTix {
    public class ExpArgs<T> {
        public readonly DateTime Created;
        public readonly T Val;

        public ExpArgs(T val) {
            Val = val;
            Created = AM.Now;
        }
    }
}
