/*
 * Turns a string into the lowercase hex MD5 digest of its UTF-8 bytes, the key form DataStoreUtil
 * uses.
 */
using System.Text;
using Crestron.SimplSharp.Cryptography;
 
namespace ZENLETIX.SimplSharp.Library.File.Utilities
{
    internal class MD5Util
    {
        public static string MD5Hash(string source)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(source));

                StringBuilder sBuilder = new StringBuilder();

                // "x2" gives two lowercase hex digits per byte, so the 16-byte digest becomes 32
                // characters.
                for (int i = 0; i < data.Length; i++)
                    sBuilder.Append(data[i].ToString("x2"));

                return sBuilder.ToString();
            }
        }
    }
}
