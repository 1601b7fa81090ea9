/*
 * Keeps one FIFO queue per priority level, with index 0 the most urgent, and always serves the
 * lowest-numbered non-empty level. The plain Enqueue and EnqueueFirst act only on level 0. The
 * overloads that take a priority do nothing when the index is out of range. The class has no
 * locking of its own, so PriorityCommUtil wraps its calls in its own lock.
 */
using System.Collections.Generic;

namespace ZENLETIX.SimplSharp.Library.Comm.Priority
{
    public class PriorityQueue<T>
    {
        private List<Queue<T>> myQueues;

        private ushort myPriorityCount = 2;

        public PriorityQueue(ushort PriorityCount)
        {
            // A count of 0 is ignored, which keeps the default of two levels.
            if (PriorityCount > 0)
            {
                myPriorityCount = PriorityCount;
            }
            myQueues = new List<Queue<T>>();


            for (ushort i = 0; i < myPriorityCount; i++)
                myQueues.Add(new Queue<T>());
        }

        public PriorityQueue()
        {

            myQueues = new List<Queue<T>>();

            for (ushort i = 0; i < myPriorityCount; i++)
                myQueues.Add(new Queue<T>());
        }

        public void Enqueue(T item)
        {
            if (myQueues.Count > 0)
            {
                myQueues[0].Enqueue(item);
            }
        }

        public void Enqueue(T item, ushort Priority)
        {
            if (myQueues.Count > Priority)
            {
                myQueues[Priority].Enqueue(item);
            }
        }

        public void EnqueueFirst(T Item)
        {
            if (myQueues.Count > 0)
            {
                // Rebuilds level 0 with Item at the head: with [b, c] queued, EnqueueFirst(a)
                // leaves [a, b, c]. PriorityCommUtil uses this so that a retried message is the
                // next one sent.
                var temp = myQueues[0].ToArray();
                myQueues[0].Clear();
                myQueues[0].Enqueue(Item);
                foreach (T item in temp)
                {
                    myQueues[0].Enqueue(item);
                }
            }
        }

        public void EnqueueFirst(T Item, ushort Priority)
        {
            if (myQueues.Count > Priority)
            {
                var temp = myQueues[Priority].ToArray();
                myQueues[Priority].Clear();
                myQueues[Priority].Enqueue(Item);
                foreach (T item in temp)
                {
                    myQueues[Priority].Enqueue(item);
                }
            }
        }


        public T Dequeue()
        {
            // Levels are scanned in order, so a level-1 item waits until level 0 is empty.
            foreach (Queue<T> q in myQueues)
            {

                if (q.Count > 0)
                {
                    return q.Dequeue();
                }

            }

            // The result is default(T) when every level is empty, which looks the same as a stored
            // default value.
            return default(T);
        }

        public T Dequeue(ushort Priority)
        {
            if (myQueues.Count > Priority)
            {
                // Queue<T>.Dequeue throws InvalidOperationException if this level is empty; only
                // an out-of-range index yields default(T).
                return myQueues[Priority].Dequeue();
            }
            else
            {

                return default(T);
            }
        }

        public void Clear()
        {

            foreach (Queue<T> q in myQueues)
            {
                q.Clear();
            }
        }

        public void Clear(ushort Priority)
        {
            if (myQueues.Count > Priority)
            {
                myQueues[Priority].Clear();
            }
        }

        public int Count
        {
            get
            {
                int count = 0;
                // Counts items across all levels. PriorityCommUtil treats a total of 1 after
                // enqueuing as the first message after idle.
                foreach (Queue<T> q in myQueues)
                {
                    count += q.Count;
                }
                return count;
            }
        }

        public int QueueCount(ushort Priority)
        {

            if (myQueues.Count > Priority)
            {
                return myQueues[Priority].Count;
            }
            else
            {
                // An out-of-range priority reports an empty level.
                return 0;
            }
        }
    }
}
