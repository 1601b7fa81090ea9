// Stand-in for Crestron.SimplSharp.Cryptography.RSACryptoServiceProvider, handed on to
// System.Security.Cryptography.RSACryptoServiceProvider (a CSP key blob in, a PKCS#1 signature out).
using System;

namespace Crestron.SimplSharp.Cryptography
{
    public class RSACryptoServiceProvider : IDisposable
    {
        readonly System.Security.Cryptography.RSACryptoServiceProvider _rsa;
        public RSACryptoServiceProvider(int dwKeySize) { _rsa = new System.Security.Cryptography.RSACryptoServiceProvider(dwKeySize); }
        public void ImportCspBlob(byte[] keyBlob) { _rsa.ImportCspBlob(keyBlob); }
        public byte[] SignData(byte[] buffer, string halg) { return _rsa.SignData(buffer, halg); }
        public void Dispose() { _rsa.Dispose(); }
    }
}
