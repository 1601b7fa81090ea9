/*
 * Key list in which each key carries an index IX, so that sets of keys can be turned into bit
 * masks.
 */
namespace TalraTix {

    public class KeyListIx<T> : KeyList<T, KeyListIx<T>.KeyIx> where T : IComparable<T> {
        public KeyListIx(params T[] keys) { foreach (var k in keys) Add(k); }
        public KeyIx Add(T val) {
            KeyIx y = new(val); 
            Add(y); 
            return y; 
        }
        public IEnumerable<T> GetValues() => List.Select(x => x.Key);
        public ulong GetM64(IEnumerable<T> keys) {
            ulong res = 0;
            // Unknown keys are skipped, and keys with IX 0 and 3 give mask 9. The 64-bit form
            // holds for IX below 64 and the 32-bit form for IX below 32.
            foreach (var k in keys) if (D.TryGetValue(k, out var kx)) res |= 1ul << kx.IX;
            return res;
        }
        public uint GetM32(IEnumerable<T> keys) {
            uint res= 0;
            foreach (var k in keys) if (D.TryGetValue(k, out var kx)) res |= 1u << kx.IX;
            return res;
        }


        public class KeyIx : IKeyIx<T> {
            public int IX { get; set; }
            public uint M32 => 1u << IX;
            public ulong M64 => 1ul << IX;
            public T Key { get; private set; }
            public KeyIx(T key) { Key = key; }
        }
    }
}
