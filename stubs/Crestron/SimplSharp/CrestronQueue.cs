// Stand-in for Crestron.SimplSharp.CrestronQueue<T>: a bounded queue whose Dequeue blocks until an item comes
// (null items allowed), handed on to System.Collections.Concurrent.BlockingCollection.
using System.Collections.Concurrent;

namespace Crestron.SimplSharp
{
    public class CrestronQueue<T>
    {
        class Box { public T Item; }
        readonly BlockingCollection<Box> _items;

        public CrestronQueue(int capacity) { _items = new BlockingCollection<Box>(capacity); }
        public bool Enqueue(T item) { return _items.TryAdd(new Box { Item = item }); }
        public T Dequeue() { return _items.Take().Item; }
    }
}
