using Crestron.WebScripting;

namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Route values by name (defaults, constraints, data tokens, matched values), a view of the CWS server's
    /// dictionary.
    /// </summary>
    public sealed class CwsRouteValueDictionary
    {
        internal HttpCwsApiRouteValueDictionary _cwsApiRouteValueDictionary;

        internal CwsRouteValueDictionary(HttpCwsApiRouteValueDictionary dictionary)
        {
            _cwsApiRouteValueDictionary = dictionary;
        }
    }
}
