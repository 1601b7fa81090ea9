/*
 * Event data carrying one ushort, here connection state as 1 or 0.
 */
using System;

namespace ElbeNo
{
    public class UShortEventArgs : EventArgs
    {
        public ushort Value { get; set; }
    }
}
