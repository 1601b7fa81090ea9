// Stand-in for Crestron.SimplSharp.IPAddress, handed on to System.Net.IPAddress. It is internal (seen by 053 only):
// a public one would make "IPAddress" ambiguous in the parts that import both System.Net and Crestron.SimplSharp.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("053_midaLio")]

namespace Crestron.SimplSharp
{
    internal sealed class IPAddress
    {
        readonly System.Net.IPAddress _address;
        public IPAddress(byte[] address) { _address = new System.Net.IPAddress(address); }
        public override string ToString() { return _address.ToString(); }
    }
}
