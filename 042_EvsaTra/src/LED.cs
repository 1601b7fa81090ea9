namespace EvsaTra
{
    /// <summary>
    /// Board addresses of the loudspeaker, sent as the address byte of a request.
    /// </summary>
    public enum LED : byte
    {
        White = 0x01
    }
}
