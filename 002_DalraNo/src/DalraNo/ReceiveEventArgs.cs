/*
 * Carries one received chunk as text, decoding the bytes as UTF-8 so DeviceProtocol can search it
 * with string methods.
 */
using System;
using System.Text;

namespace DalraNo
{
    public class ReceiveEventArgs : EventArgs
    {
        public string Data { get; set; }

        public ReceiveEventArgs() { }

        public ReceiveEventArgs(string data)
        {
            Data = data;
        }

        public ReceiveEventArgs(byte[] data)
        {
            Data = Encoding.UTF8.GetString(data, 0, data.Length);
        }
    }
}
