using TalraTix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TalraTix {
    public static class RSA_ {
        const string pRSA = "RSA ";
        const string pBEGIN = "-----BEGIN " + pRSA;
        const string pEND = "-----END " + pRSA;
        const string pKEY = " KEY-----";
        const string pPUBLIC = "PUBLIC";
        const string pPRIVATE = "PRIVATE";
        public static RSAParameters FromByteArray(this RSAParameters prm, byte[][] arr) {
            byte[] getArr(int ix) => arr.Length <= ix || arr[ix].Length == 0 ? null : arr[ix];
            prm.Modulus = arr[0];
            prm.Exponent = arr[1];
            //only for private key
            prm.D = getArr(2);
            prm.P = getArr(3);
            prm.Q = getArr(4);
            prm.DP = getArr(5);
            prm.DQ = getArr(6);
            prm.InverseQ = getArr(7);
            return prm;
        }
        public static RSAParameters FromPEM(this RSAParameters a, string pem, out byte[] buf) {
            int start = pem.IndexOf(pBEGIN);
            int end = pem.IndexOf(pKEY, start + 1);
            if ((start == -1) | (end == -1)) throw new ArgumentException("start or end marking not found");
            string form = pem.Substring(start + pBEGIN.Length, end - start - pBEGIN.Length);
            var isPrivate = form switch {
                pPRIVATE => true,
                pPUBLIC => false,
                _ => throw new ArgumentException("PUBLIC/PRIVATE expected: " + form)
            };
            start = end + pKEY.Length;
            end = pem.LastIndexOf(pEND + form + pKEY);
            char[] base64 = new char[end - start];
            int i = 0;
            for (; start < end; start++)
                if (!char.IsWhiteSpace(pem[start])) base64[i++] = pem[start];

            buf = System.Convert.FromBase64CharArray(base64, 0, i);

            var r = _DER.GetDersFromSequence(buf);
            bool isPrivateSeq = r.Count == 9;
            // Accepts 3 fields, or 9 when the header kind matches; any other count throws only
            // when the kind disagrees.
            if (r.Count != 3 & isPrivate != isPrivateSeq) throw new ArgumentException("invalid DERS.Count " + r.Count + " for " + form);
            var derr = r.FirstOrDefault(x => x.Tag != DER_.PEM_INT || (x.Value?.Length ?? 0) == 0);
            if (derr != null) throw new ArgumentException("invalid DER " + derr);
            i = 0;
            var rs = r[i++];
            // The first field must be the version zero integer.
            if (!rs.Equals(DER_.PEM_VERSION0)) throw new ArgumentException("Invalid version " + rs);

            var prm = new RSAParameters();
            prm.Modulus = r[i++].Value;
            prm.Exponent = r[i++].Value;
            if (isPrivate) {
                prm.D = r[i++].Value;
                prm.P = r[i++].Value;
                prm.Q = r[i++].Value;
                prm.DP = r[i++].Value;
                prm.DQ = r[i++].Value;
                prm.InverseQ = r[i++].Value;
            }

            return prm;
        }
        /// <summary>
        /// Modulus and exponent must match; private parts may be null on either side.
        /// </summary>
        public static bool IsEqual(this RSAParameters p0, RSAParameters p1) =>
p0.Modulus.IsEqual(p1.Modulus) & p0.Exponent.IsEqual(p1.Exponent) &
p0.D.IsEqualOrNull(p1.D) & p0.P.IsEqualOrNull(p1.P) &
p0.Q.IsEqualOrNull(p1.Q) & p0.DP.IsEqualOrNull(p1.DP) &
p0.DQ.IsEqualOrNull(p1.DQ) & p0.InverseQ.IsEqualOrNull(p1.InverseQ);
        public static byte[][] GetByteArr(this RSAParameters prm) {
            var a = new[] { prm.Modulus, prm.Exponent, prm.D, prm.P, prm.Q, prm.DP, prm.DQ, prm.InverseQ };
            var r = new byte[a.Length][];
            for (int i = 0; i < a.Length; i++) {
                if (a[i] != null) {
                    r[i] = new byte[a[i].Length];
                    a[i].CopyTo(r[i], 0);
                }
            }
            return r;
        }
        public static string ToPEM(this RSAParameters prm, out byte[] buf) {
            var list = prm.GetByteArr();
            var isPrivate = prm.D != null;
            var ques = new List<DER_>();
            // Leading zero version field, matching what FromPEM expects.
            _DER.Add(ques, DER_.PEM_INT, new byte[1]);
            foreach (var x in prm.GetByteArr())
                _DER.Add(ques, DER_.PEM_INT, x);
            buf = _DER.GetBytes(ques);
            var base64 = Convert.ToBase64String(buf).ToCharArray();
            var format = (isPrivate ? pPRIVATE : pPUBLIC) + pKEY;
            var sb = new StringBuilder();
            sb.AppendLine(pBEGIN + format);
            for (int i = 0; i < base64.Length;) {
                // Lines of up to 65 base64 characters.
                int len = Math.Min(base64.Length - i, 65);
                sb.AppendLine(new string(base64, i, len));
                i += len;
            }
            sb.AppendLine(pEND + format);
            return sb.ToString();
        }
    }
}
