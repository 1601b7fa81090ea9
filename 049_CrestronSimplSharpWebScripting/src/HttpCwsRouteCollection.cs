using System;
using System.Collections.Generic;
using System.Linq;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary> 
    /// List of HTTP routes
    /// </summary> 
    public sealed class HttpCwsRouteCollection : ICollection<HttpCwsRoute>
    {
        /// <summary>
        /// The platform route table; every operation acts on it directly.
        /// </summary>
        internal HttpCwsApiRouteCollection _httpCwsApiRouteCollection;

        internal HttpCwsRouteCollection(HttpCwsApiRouteCollection httpCwsApiRouteCollection)
        {
            _httpCwsApiRouteCollection = httpCwsApiRouteCollection;
        }

        /// <summary>
        /// Leaves the platform collection null, so every member fails on dereference until it is
        /// set.
        /// </summary>
        internal HttpCwsRouteCollection()
        {
            // for internal serialization
        }

        /// <summary>
        /// Gets a read lock to the route table.  while locked, routes must not be modified
        /// </summary>
        /// <returns></returns>
        public IDisposable GetReadLock()
        {
            return _httpCwsApiRouteCollection.GetReadLock();
        }

        /// <summary>
        /// Gets a write lock to the route table.  while locked, routes can be modified. 
        /// </summary>
        /// <returns></returns>
        public IDisposable GetWriteLock()
        {
            return _httpCwsApiRouteCollection.GetWriteLock();
        }
 
        /// <summary>
        /// Removes all routes
        /// </summary>
        public void Clear()
        {
            _httpCwsApiRouteCollection.Clear();
        }

        /// <summary>
        /// Checks whether the route is in the collection
        /// </summary>
        /// <param name="item">route to look for</param>
        /// <returns>true if found</returns>
        public bool Contains(HttpCwsRoute item)
        {
            // Matches on the wrapped platform route, so a new wrapper around the same platform
            // route counts as present.
            return _httpCwsApiRouteCollection.Contains(item._httpCwsApiRoute);
        }

        /// <summary>
        /// Removes the route from the collection
        /// </summary>
        /// <param name="item">route to be removed</param>
        /// <returns>true if removed</returns>
        public bool Remove(HttpCwsRoute item)
        {
            return _httpCwsApiRouteCollection.Remove(item._httpCwsApiRoute);
        }

        /// <summary>
        /// Count of routes in collection
        /// </summary>
        public int Count
        {
            get { return _httpCwsApiRouteCollection.Count;  }
        }

        bool ICollection<HttpCwsRoute>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a route to the collection
        /// </summary>
        /// <param name="item">route to be added</param>
        public void Add(HttpCwsRoute item)
        {
            // Stores the platform route, not the wrapper. Enumeration later returns new wrappers,
            // not the instance that was added.
            _httpCwsApiRouteCollection.Add(item._httpCwsApiRoute);
        }

        /// <summary>
        /// Enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator<HttpCwsRoute> GetEnumerator()
        {
            return new HttpCwsRouteCollectionEnumerator(_httpCwsApiRouteCollection.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// ICollection.CopyTo always throws NotSupportedException; generic copy helpers fail on
        /// this type.
        /// </summary>
        void ICollection<HttpCwsRoute>.CopyTo(HttpCwsRoute[] array, int arrayIndex)
        {
            throw new NotSupportedException("CopyTo");
        }

        private class HttpCwsRouteCollectionEnumerator : IEnumerator<HttpCwsRoute>
        {
            private IEnumerator<HttpCwsApiRoute> _enumerator;

            public HttpCwsRouteCollectionEnumerator(IEnumerator<HttpCwsApiRoute> enumerator)
            {
                _enumerator = enumerator;
            }

            public HttpCwsRoute Current
            {
                get
                {
                    // A new wrapper is created on every read of Current, so compare routes with
                    // Contains rather than by reference.
                    return new HttpCwsRoute(_enumerator.Current);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }

            public void Reset()
            {
                _enumerator.Reset();
            }

            public void Dispose()
            {
                // Disposes the platform enumerator as well, so this enumerator cannot be used
                // after Dispose.
                _enumerator.Dispose();
            }
        }
    }
}
