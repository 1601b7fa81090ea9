/*
 * Holds one lookup's outcome; unset properties stay empty strings, never null.
 */
using System;

namespace PribeTo
{
    public class ResolvedIpAddressEventArgs:EventArgs
    {
        public string HostName { get; set; } = "";
        public string IpAddress { get; set; } = "";
        public string ErrorMessage { get; set; } = "";
    }
}
