/*
 * Holds items of one type in a first-in, first-out queue where each item carries its own expiry
 * time. EnqueueItem stamps and stores an item, then raises NewItem. GetItem throws away any
 * expired items before it returns the oldest live one. Both queue operations run through the same
 * Sync wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraTix
{
    /// <summary>
    /// Consumer of one type
    /// </summary>
    public class AConsumer_<T>
    {
        public String ID = "";
        /// <summary>
        /// item expires in
        /// </summary>
        public TimeSpan RecExpires = TimeSpan.FromSeconds(2);
        /// <summary>
        /// new item notification closure
        /// </summary>
        public Action NewItem;
        void OnNewItem()
        {
            // The lambda reads NewItem when it runs, not when it is scheduled, so a handler
            // assigned in the meantime is the one that gets called.
            AM.Task(() =>
            {
                NewItem?.Invoke();
            }, $"{this}OnNewItem");
        }

        readonly Queue<rec> QItems = new Queue<rec>();
        struct rec
        {
            /// <summary>
            /// Expires is fixed at enqueue time as AM.Now plus RecExpires, so a later change to
            /// RecExpires affects only items added after the change.
            /// </summary>
            public readonly DateTime Expires;
            public readonly T Item;
            public rec(T item, DateTime expires)
            { Item = item; Expires = expires; }
        }
        readonly AMSafeBase Sync = new AMSafeBase("");
        public int Count { get { return QItems.Count; } }
        public override string ToString()
        {
            return $"{GetType().Name}[{ID}]";
        }
        public AConsumer_()
        {
            NewItem = AM.DefaultAction(ToString);
        }
        public T GetItem()
        {
            return Sync.GetCatch(() =>
            {
                if (QItems.Count > 0)
                {
                    var now0 = AM.Now;
                    // Expired items are dequeued and lost. For example, with the 2 s default, an
                    // item queued 3 s before the call is dropped and the loop tries the next one.
                    // If the queue is empty or every item has expired, the result is default(T).
                    while (QItems.Count > 0)
                    {
                        var rec = QItems.Dequeue();
                        if (rec.Expires > now0)
                            return rec.Item;
                    }
                }
                return default;
            },$"{this}GetItem");
        }
        public void EnqueueItem(T t)
        {
            Sync.DoCatch(t, (t1) =>
            {
                QItems.Enqueue(new rec(t, AM.Now.Add(RecExpires)));
                OnNewItem();
            },$"{this}EnqueueItem");
        }
    }
}
