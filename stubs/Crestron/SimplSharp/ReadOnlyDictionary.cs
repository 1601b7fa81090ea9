// Stand-in for Crestron.SimplSharp.ReadOnlyDictionary<K,V>, handed on to System.Collections.ObjectModel's.
using System.Collections.Generic;

namespace Crestron.SimplSharp
{
    public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
    }
}
