/*
 * Holds a status number or a 0/1 connection flag.
 */
using System;

namespace GalnoBex
{
    public class UShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
}
