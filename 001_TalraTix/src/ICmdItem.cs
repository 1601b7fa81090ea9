/*
 * Exposes a command delegate that takes an object and a string and returns an int.
 */
using System;

namespace TalraTix
{
    public interface ICmdItem
    {
        Func<object, string, int> DoCmd { get; }
    }
}
