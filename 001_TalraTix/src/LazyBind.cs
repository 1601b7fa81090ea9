using System;

namespace TalraTix {
    public class LazyBind<T> {
        public bool HasValue { get; private set; }

        private T _v;
        public readonly Func<T> CreateFactory;
        public T Val {
            get {
                // First read builds the value via the factory; later reads return the cached value
                // until Reset.
                if (!HasValue)
                    Reset(true);
                return _v;
            }
        }
        
        public LazyBind(Func<T> createFactory) {
            CreateFactory = createFactory;
        }

        /// <summary>
        /// Reset() clears lazily so the next Val rebuilds; Reset(true) rebuilds at once.
        /// </summary>
        public void Reset(bool updateNow = false) {
            if (updateNow) {
                HasValue = true;
                _v = CreateFactory();
            }
            else {
                HasValue = false;
                _v = default;
            }
        }
        /// <summary>
        /// Sets a value without the factory; it stays until the next Reset.
        /// </summary>
        public void SetFixedValue(T val) {
            HasValue = true;
            _v = val;
        }

        public static implicit operator T(LazyBind<T> l) => l.Val;
        public static implicit operator LazyBind<T>(Func<T> f) => new LazyBind<T>(f);
    }
}
