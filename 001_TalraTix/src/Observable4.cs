using System;
namespace TalraTix {
    public class Observable4<T> where T : IEquatable<T> {
        Action<T> DebugAction;
        public event Action<T> Changed;
        public T Val { get; private set; }
        /// <summary>
        /// Always raises Changed when trig is set, even if the value is equal; use SetValIfDif to
        /// skip equal values.
        /// </summary>
        public void SetVal(T val, bool trig = true) {
            Val = val;
            DebugAction?.Invoke(val);
            if (trig)
                Changed?.Invoke(Val);
        }
        public void SetValIfDif(T val) {
            if (!val.Equals(Val))
                SetVal(val);
        }
        public void DebugOn(string msg) => DebugAction = v => AM.Notice(msg + ":" + v);
        public void DebugOff() => DebugAction = null;
    }
}
