using Crestron.SimplSharp;
using System;
using System.Collections.Generic;

namespace TalraTix
{
    /// <summary>
    /// Signal Index implementation AM-Style.   Data is stored in a separate array of SortedList<uint, ISig2> exposed by the .I and .O custom properties.
    /// Can also get a general ISig2 item using .IX_Find.  This makes it simple to create an array layout eg. .D[(int)SigBtmEnum_e.btn] etc
    /// However in space saving means that the array index will not correlate to the value stored.  i.e. A[1] may be Num=99 for example.
    /// Emulation can be done in Crestron ISig2 simply by storing the ISig2 within the ISig2.UserObject property.
    public interface IDAS2_IO
    {
        bool Debug { get; set; }

        string ID { get; }

        IDAS2 I { get; }
        IDAS2 O { get; }
    }
}
