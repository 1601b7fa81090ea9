namespace ZENLETIX.SimplSharp.Library.IO.Utilities
{
    public static class StringUtil
    {
        /// <summary>
        /// One byte per character (the character's low byte), as SIMPL serial strings carry bytes.
        /// </summary>
        public static byte[] toByteArray(string value)
        {
            if (value == null)
                return new byte[0];
            var result = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
                result[i] = (byte)value[i];
            return result;
        }
    }
}
