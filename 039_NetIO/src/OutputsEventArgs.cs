/*
 * Carries a decoded reply's outputs array to OnDataRecieved subscribers.
 */
using System;

namespace NetIO
{
    public class OutputsEventArgs : EventArgs
    {
        public Output [] Items { get; set; }
        public OutputsEventArgs(Output [] items)
        {
            Items = items;
        }
    }
}
