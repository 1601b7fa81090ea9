using System;
using System.Collections.Generic;
using System.Linq;
using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Cookie wrapper class
    /// </summary>
    public sealed class HttpCwsCookieCollection: ICollection<HttpCwsCookie>
    {
        /// <summary>
        /// The platform collection that holds the cookies. Every member reads or changes it
        /// directly, so changes are seen by the request or response that owns it.
        /// </summary>
        internal HttpCwsApiCookieCollection _httpCwsApiCookieCollection;

        internal HttpCwsCookieCollection(HttpCwsApiCookieCollection httpCwsApiCookieCollection)
        {
            _httpCwsApiCookieCollection = httpCwsApiCookieCollection;
        }

        /// <summary>
        /// Leaves the platform collection null. Any member called on an instance built this way
        /// fails on dereference.
        /// </summary>
        internal HttpCwsCookieCollection()
        {
            // for internal serialization
        }

        /// <summary>
        /// Gets all names of all Cookie wrappers stored in this collection
        /// </summary>
        public string[] AllKeys
        {
            get
            {
                return _httpCwsApiCookieCollection.AllKeys;
            }
        }

        /// <summary>
        /// Indexer used to retrieve a Cookie wrapper using the specified index
        /// </summary>
        /// <param name="index">index of the desired Cookie wrapper</param>
        public HttpCwsCookie this[int index]
        {
            get
            {
                // Each read builds a new HttpCwsCookie around the platform cookie, so two reads of
                // the same index give different wrapper objects over the same data.
                HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.Get(index);
                // A missing cookie is reported as null rather than an exception, as far as the
                // platform Get returns null.
                if (httpCwsApiCookie != null)
                {
                    return new HttpCwsCookie(httpCwsApiCookie);
                }
                return null;
            }
        }

        /// <summary>
        /// Indexer used to retrieve a Cookie wrapper using the specified name
        /// </summary>
        /// <param name="name">name of the desired Cookie wrapper</param>
        public HttpCwsCookie this[string name]
        {
            get
            {
                // Name lookup behaves like the index lookup: a new wrapper on each call, or null
                // when the platform finds nothing.
                HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.Get(name);
                if (httpCwsApiCookie != null)
                {
                    return new HttpCwsCookie(httpCwsApiCookie);
                }
                return null;
            }
        }

        /// <summary>
        /// Adds a Cookie wrapper with the specified name and value to the collection
        /// </summary>
        /// <param name="cookie">Cookie wrapper to be added to the collection</param>
        public void Add(HttpCwsCookie cookie)
        {
            // Adds the wrapped platform cookie itself, so later changes made through the caller's
            // HttpCwsCookie show up in the collection.
            _httpCwsApiCookieCollection.Add(cookie._httpCwsApiCookie);
        }

        /// <summary>
        /// Adds a Cookie wrapper with the specified name and value to the collection
        /// </summary>
        /// <param name="name">name of the new Cookie wrapper to be added to the collection</param>
        /// <param name="value">value of the new Cookie wrapper to be added to the collection</param>
        /// <returns>The Cookie wrapper that was added</returns>
        public HttpCwsCookie Add(string name, string value)
        {
            // Wraps whatever cookie the platform Add returns, so the caller can go on editing the
            // stored cookie.
            return new HttpCwsCookie(_httpCwsApiCookieCollection.Add(name, value));
        }

        /// <summary>
        /// Removes all cookie wrappers from the collection
        /// </summary>
        public void Clear()
        {
            _httpCwsApiCookieCollection.Clear();
        }

        /// <summary>
        /// Gets a single Cookie wrapper specified by index from the collection
        /// </summary>
        /// <param name="index">zero based index into the collection of the Cookie wrapper to be returned</param>
        /// <returns>the Cookie wrapper specified by index</returns>
        public HttpCwsCookie Get(int index)
        {
            // Same body as the int indexer, kept as a method for callers that do not use indexers.
            HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.Get(index);
            if (httpCwsApiCookie != null)
            {
                return new HttpCwsCookie(httpCwsApiCookie);
            }
            return null;
        }

        /// <summary>
        /// Gets a single Cookie wrapper specified by name from the collection
        /// </summary>
        /// <param name="name">name of the Cookie wrapper to be returned</param>
        /// <returns>the Cookie wrapper specified by name</returns>
        public HttpCwsCookie Get(string name)
        {
            HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.Get(name);
            if (httpCwsApiCookie != null)
            {
                return new HttpCwsCookie(httpCwsApiCookie);
            }
            return null;
        }

        /// <summary>
        /// Gets a Cookie wrapper name specified by index from the collection
        /// </summary>
        /// <param name="index">zero based index into the collection of the Cookie wrapper name to be returned</param>
        /// <returns>the Cookie wrapper name specified by index</returns>
        public string GetKey(int index)
        {
            return _httpCwsApiCookieCollection.GetKey(index);
        }

        /// <summary>
        /// Removes the Cookie wrapper specified by name from the collection
        /// </summary>
        /// <param name="name">name of the Cookie wrapper to be removed</param>
        /// <returns>the Cookie wrapper that was removed, null if not found</returns>
        public HttpCwsCookie Remove(string name)
        {
            // Returns a wrapper of the removed cookie so the caller can still read it; null means
            // no cookie had that name.
            HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.Remove(name);
            if (httpCwsApiCookie != null)
            {
                return new HttpCwsCookie(httpCwsApiCookie);
            }
            return null;
        }

        /// <summary>
        /// Removes the Cookie wrapper specified by index from the collection
        /// </summary>
        /// <param name="index">index of the Cookie wrapper to be removed</param>
        /// <returns>the Cookie wrapper that was removed, null if not found</returns>
        public HttpCwsCookie RemoveAt(int index)
        {
            // Index-based counterpart of Remove(string), with the same null result when nothing is
            // removed.
            HttpCwsApiCookie httpCwsApiCookie = _httpCwsApiCookieCollection.RemoveAt(index);
            if (httpCwsApiCookie != null)
            {
                return new HttpCwsCookie(httpCwsApiCookie);
            }
            return null;
        }

        /// <summary>
        /// Sets the specified Cookie wrapper name and value.
        /// </summary>
        /// <param name="cookie">the Cookie wrapper to be set</param>
        public void Set(HttpCwsCookie cookie)
        {
            // Passes the wrapped platform cookie to the platform Set. Per the response's SetCookie
            // summary, this replaces an existing cookie of the same name instead of adding a
            // duplicate.
            _httpCwsApiCookieCollection.Set(cookie._httpCwsApiCookie);
        }

        /// <summary>
        /// Sets the Cookie wrapper with given name and value
        /// </summary>
        /// <param name="name">the name of the Cookie wrapper to be set</param>
        /// <param name="value">the new value of the Cookie wrapper to be set</param>
        /// <returns>the Cookie wrapper that was set</returns>
        public HttpCwsCookie Set(string name, string value)
        {
            return new HttpCwsCookie(_httpCwsApiCookieCollection.Set(name, value));
        }

        /// <summary>
        /// Convert collection to Cookie wrapper array
        /// </summary>
        /// <returns>array of Cookie wrappers</returns>
        public HttpCwsCookie[] ToArray()
        {
            // The array is sized from Count taken once before the loop. For example, 3 cookies
            // give an array of 3 filled from indexes 0, 1 and 2. Slots whose Get returns null stay
            // null.
            HttpCwsCookie[] array = new HttpCwsCookie[_httpCwsApiCookieCollection.Count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = Get(i);
            }
            return array;
        }

        /// <summary>
        /// Enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<HttpCwsCookie> GetEnumerator()
        {
            // The enumerator walks the platform collection's keys and looks each one up by name in
            // the same collection.
            return new HttpCwsCookieCollectionEnumerator(_httpCwsApiCookieCollection.GetEnumerator(), _httpCwsApiCookieCollection);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Removes the Cookie wrapper with the name of the given item
        /// </summary>
        /// <param name="item">Cookie wrapper to be removed</param>
        /// <returns>true if a Cookie wrapper was removed</returns>
        public bool Remove(HttpCwsCookie item)
        {
            // Matches by name only. Any cookie with the same name is removed, even if it is not
            // the given wrapper instance or has a different value.
            return (_httpCwsApiCookieCollection.Remove(item.Name) != null);
        }

 
        /// <summary>
        /// Count of Cookie wrappers in collection
        /// </summary>
        public int Count
        {
            get { return _httpCwsApiCookieCollection.Count; }
        }

        /// <summary>
        /// Always writable, which matches the Add, Clear and Remove members above.
        /// </summary>
        bool ICollection<HttpCwsCookie>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Checks whether a Cookie wrapper with the name of the given item is in the collection
        /// </summary>
        /// <param name="item">Cookie wrapper to look for</param>
        /// <returns>true if found</returns>
        public bool Contains(HttpCwsCookie item)
        {
            // Also by name only, so a cookie with equal name but different value or path still
            // counts as contained.
            return (_httpCwsApiCookieCollection.Get(item.Name) != null);
        }

        /// <summary>
        /// ICollection.CopyTo always throws NotSupportedException, so generic helpers that copy
        /// through it fail on this type. Use ToArray instead.
        /// </summary>
        void ICollection<HttpCwsCookie>.CopyTo(HttpCwsCookie[] array, int arrayIndex)
        {
            throw new NotSupportedException("CopyTo");
        }

        /// <summary>
        /// Adapts the platform's non-generic key enumerator into typed HttpCwsCookie values.
        /// </summary>
        private class HttpCwsCookieCollectionEnumerator : IEnumerator<HttpCwsCookie>
        {
            private System.Collections.IEnumerator _enumerator;
            private HttpCwsApiCookieCollection _coll;

            public HttpCwsCookieCollectionEnumerator(System.Collections.IEnumerator enumerator, HttpCwsApiCookieCollection coll)
            {
                _enumerator = enumerator;
                _coll = coll;
            }

            public HttpCwsCookie Current
            {
                get 
                {
                    // Dispose clears the inner enumerator, so any use after Dispose throws
                    // ObjectDisposedException instead of a null reference.
                    if (_enumerator == null)
                    {
                        throw new ObjectDisposedException("HttpCwsCookieCollectionEnumerator");
                    }
                    // Each key from the inner enumerator is cast to string and looked up in the
                    // collection, giving a new wrapper on every read of Current.
                    return new HttpCwsCookie(_coll[(string)_enumerator.Current]);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get 
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                if (_enumerator == null)
                {
                    throw new ObjectDisposedException("HttpCwsCookieCollectionEnumerator");
                }
                return _enumerator.MoveNext();
            }

            public void Reset()
            {
                if (_enumerator == null)
                {
                    throw new ObjectDisposedException("HttpCwsCookieCollectionEnumerator");
                }

                _enumerator.Reset();
            }

            public void Dispose()
            {
                // Dropping both references is what marks the enumerator as disposed for the checks
                // above.
                _enumerator = null;
                _coll = null;
            }
        }
    }
}
