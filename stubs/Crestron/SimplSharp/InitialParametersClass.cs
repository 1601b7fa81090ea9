// Stand-in for Crestron.SimplSharp.InitialParametersClass: the program slot this program runs in (CRESTRON_APP_NUMBER, else 1).
using System;

namespace Crestron.SimplSharp
{
    public static class InitialParametersClass
    {
        public static uint ApplicationNumber { get { uint n; return uint.TryParse(Environment.GetEnvironmentVariable("CRESTRON_APP_NUMBER"), out n) ? n : 1; } }
    }
}
