/*
 * Reads and writes whole files through Crestron's file streams, either as text or from a byte
 * range. Each method catches and discards every exception, so a failure shows up only as an empty
 * string from ReadFile or as a write that did not happen.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;

namespace ZENLETIX.SimplSharp.Library.File.Utilities
{
    public static class FileUtil
    {
        public static string ReadFile(string path)
        {
            string text = string.Empty;

            try
            {
                // FileMode.Open needs the file to exist; if it does not, the exception is caught
                // and an empty string is returned.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    StreamReader sr = new StreamReader(fs);

                    text = sr.ReadToEnd();

                    fs.Flush();
                    fs.Close();

                    return text;
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        public static void WriteFile(string path, string str)
        {
            try
            {
                // FileMode.Create empties any existing file before writing, so its old contents
                // are gone even if the write then fails.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs);

                    sw.Write(str);
                    
                    sw.Flush();
                    sw.Close();
                }
            }
            catch
            {
            }
        }

        public static void WriteFile(string path, byte[] Data, int Index, int Length)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        // Writes Length bytes starting at Data[Index]; an out-of-range span throws
                        // after the file has already been created empty.
                        bw.Write(Data, Index, Length);

                        bw.Flush();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
