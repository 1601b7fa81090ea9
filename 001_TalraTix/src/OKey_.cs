using System;
using System.Security.Cryptography;

namespace TalraTix {
    public class OKeyMac : OKey_ {
        public OKeyMac(params byte[][] arg) : base(16, arg) { }
        /// <summary>
        /// Accepts 12 hex digits or 17 characters with separators, e.g. "001122334455" or
        /// "00:11:22:33:44:55".
        /// </summary>
        protected bool TryGetData(string mac, out string key) {
            byte[] buf = new byte[6];
            int hexLen = 2;
            if (!checkLen(mac, 6 * hexLen, out key)) {
                if (!checkLen(mac, 6 * (hexLen = 3) - 1, out key))
                    return false;
            }
            int j = 0;
            for (int i = 0; i < mac.Length;) {
                var shouldBeSplitAt = i + 2;
                if (!String_ext.TryFromHex(mac, i, out buf[j++]) ||
                    (hexLen == 3 && (shouldBeSplitAt < mac.Length && mac[shouldBeSplitAt] != ':'))) {
                    key = "Invalid Format";
                    return false;
                }
                i += hexLen;
            }
            // The result of GetKey is discarded, so key holds only the length message.
            GetKey(buf);
            return true;
        }
    }
    public class OKey_ {
        readonly int keyLen;
        readonly int keyDataLen;
        readonly RSAParameters prm;
        protected readonly BaseChar bas = BaseChar.CreateKEY();
        protected DateTime lc = DateTime.MinValue;

        public OKey_(int len, params byte[][] arg) {
            keyDataLen = len;
            // The data length must be a positive multiple of 4 because the key is printed in
            // groups of four.
            if (len < 4 | (len % 4) != 0) throw new NotImplementedException();
            // One dash between groups: 16 characters give 16 + 4 - 1 = 19.
            keyLen = len + len / 4 - 1;
            prm = RSA_.FromByteArray(new RSAParameters(), arg);
        }
        protected string GetKey(byte[] data) {
            // Rate limit: within a minute of the last call the text "spam" is returned instead of
            // a key. Check also goes through this, so repeated checks fail.
            if (DateTime.Now.AddMinutes(-1) < lc)
                return "spam";

            lc = DateTime.Now;
            byte[] sd;
            using (var rsa = RSA.Create(prm)) {
                sd = rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
            // The signature is turned into keyDataLen characters.
            var s = bas.GetFromBytes(sd, keyDataLen);
            var key = new char[keyLen];
            var n = 0;
            for (int i = 0; i < s.Length; i += 4) {
                key[n++] = s[i + 0];
                key[n++] = s[i + 1];
                key[n++] = s[i + 2];
                key[n++] = s[i + 3];
                if (n < key.Length)key[n++] = '-';
            }
            return new string(key);
        }
        public bool Check(string key, string mac, out string err) {
            if (!String_ext.TryMac2Bytes(mac, out var data, out err)) return false;
            key = key.ToUpper();
            var msg = "";
            bool isErr(bool cond, string m) {
                msg = cond ? m : msg;
                return cond;
            }
            if (!isErr(key.Length != keyLen, $"Invalid Length {key.Length}, should be {keyLen}")) {
                var k1 = GetKey(data);
                isErr(key != k1, "Key not Valid!");
            }
            err = msg;
            return string.IsNullOrEmpty(msg);
        }

        protected bool checkLen(string val, int len, out string err) {
            if ((val?.Length ?? 0) != len) {
                err = $"Invalid Length {val?.Length ?? 0} should be " + len;
                return false;
            }
            err = "";
            return true;
        }
        public static string GenKey() {
            return null;
        }
        public static void TEST() {
        }
    }
}
