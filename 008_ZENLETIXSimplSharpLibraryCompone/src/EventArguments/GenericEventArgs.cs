/*
 * Base event arguments holding one typed payload, set at construction and read-only to callers
 * afterward.
 */
using System;

namespace ZENLETIX.SimplSharp.Library.Components.EventArguments
{
    public class GenericEventArgs<T> : EventArgs
    {
        public T Payload { get; private set; }

        public GenericEventArgs(T Payload)
        {
            this.Payload = Payload;
        }
    }
}
