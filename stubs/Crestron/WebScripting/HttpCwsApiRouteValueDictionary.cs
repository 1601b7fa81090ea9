// Stand-in for the control system's route value dictionary of Crestron.WebScripting (route defaults,
// constraints, data tokens and matched values, by case-insensitive name).
using System;
using System.Collections.Generic;

namespace Crestron.WebScripting
{
    public class HttpCwsApiRouteValueDictionary : Dictionary<string, object>
    {
        public HttpCwsApiRouteValueDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
