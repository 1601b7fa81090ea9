// Stand-in for Crestron.WebScripting.HttpCwsApiRouteCollection: a CWS server's routes, in the order added,
// guarded by a reader/writer lock.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRouteCollection
    {
        readonly List<HttpCwsApiRoute> _routes = new List<HttpCwsApiRoute>();
        readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        sealed class Releaser : IDisposable
        {
            readonly Action _release;
            public Releaser(Action release) { _release = release; }
            public void Dispose() { _release(); }
        }

        public IDisposable GetReadLock() { _lock.EnterReadLock(); return new Releaser(_lock.ExitReadLock); }
        public IDisposable GetWriteLock() { _lock.EnterWriteLock(); return new Releaser(_lock.ExitWriteLock); }

        public int Count { get { using (GetReadLock()) return _routes.Count; } }
        public void Add(HttpCwsApiRoute route) { using (GetWriteLock()) _routes.Add(route); }
        public void Clear() { using (GetWriteLock()) _routes.Clear(); }
        public bool Contains(HttpCwsApiRoute route) { using (GetReadLock()) return _routes.Contains(route); }
        public bool Remove(HttpCwsApiRoute route) { using (GetWriteLock()) return _routes.Remove(route); }
        public IEnumerator<HttpCwsApiRoute> GetEnumerator() { using (GetReadLock()) return ((IEnumerable<HttpCwsApiRoute>)_routes.ToArray()).GetEnumerator(); }
    }
}
