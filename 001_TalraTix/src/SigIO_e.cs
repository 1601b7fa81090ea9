/*
 * Signal kinds D, A and S. SigIO_e flags run NA=0, I=1, O=2, and IO=3 equals I|O.
 */
using System;
using static TalraTix.SigType_e;
using static TalraTix.SigIO_e;

namespace TalraTix
{
    public enum SigType_e { D, A, S }

    [Flags]
    public enum SigIO_e { NA, I, O, IO }
}
