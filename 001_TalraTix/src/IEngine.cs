/*
 * IKey exposes a comparable key, and IKeyIx adds a settable index. IEngineZN joins that keyed
 * index with a BindCompleted callback, while IEngineTP has ZoneBindCompleted and an SO_DAS
 * property.
 */
using System;

namespace TalraTix
{
    public interface IKey<TKey> where TKey : IComparable<TKey>
    {
        TKey Key { get; }
    }

    public interface IKeyIx<TKey> : IKey<TKey> where TKey : IComparable<TKey>
    {
        int IX { get; set; }
    }

    public interface IEngineTP
    {
        SO_DAS SO_offline_devs { get; }
        void ZoneBindCompleted();
    }

    public interface IEngineZN : IKeyIx<string>
    {
        void BindCompleted();
    }
}
