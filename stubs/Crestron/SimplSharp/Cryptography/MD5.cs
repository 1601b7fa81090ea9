// Stand-in for Crestron.SimplSharp.Cryptography.MD5, handed on to System.Security.Cryptography.MD5.
using System;

namespace Crestron.SimplSharp.Cryptography
{
    public class MD5 : IDisposable
    {
        readonly System.Security.Cryptography.MD5 _md5 = System.Security.Cryptography.MD5.Create();
        public static MD5 Create() { return new MD5(); }
        public byte[] ComputeHash(byte[] buffer) { return _md5.ComputeHash(buffer); }
        public void Dispose() { _md5.Dispose(); }
    }
}
