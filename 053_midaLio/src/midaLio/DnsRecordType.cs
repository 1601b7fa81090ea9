/*
 * Numeric DNS resource record type codes, as carried in the record's TYPE field.
 */
namespace midaLio
{
    internal enum DnsRecordType : int
    {
        IPv4Address = 1,
        Pointer = 12,
        Text = 16,
        IPv6Address = 28,
        Service = 33,
        NextSecure = 47,
        Option = 41,
        Any = 255,
        /// <summary>
        /// These aliases reuse the values above rather than adding new codes.
        /// </summary>
        RR_PTR = Pointer,
        RR_TXT = Text,
        RR_OPT = Option,
        RR_NSEC = NextSecure,
    }
}
