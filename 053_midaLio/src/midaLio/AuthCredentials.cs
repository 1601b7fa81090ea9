/*
 * Carries the auth_token value read from a JSON body.
 */
using Newtonsoft.Json;

namespace midaLio
{
    internal sealed class AuthCredentials
    {
        [JsonProperty("auth_token")]
        public string AuthToken { get; set; }
    }
}
