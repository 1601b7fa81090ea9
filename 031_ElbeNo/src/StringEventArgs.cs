/*
 * Event data carrying one string, here the adapter's outgoing transmit text.
 */
using System;

namespace ElbeNo
{
    public class StringEventArgs : EventArgs
    {
        public string Value { get; set; }
    }
}
