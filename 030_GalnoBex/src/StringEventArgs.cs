/*
 * Holds one piece of received text; Value defaults to an empty string.
 */
using System;

namespace GalnoBex
{
    public class StringEventArgs : EventArgs
    {
        public string Value { get; set; } = "";
    }
}
