// Stand-in for the processor's user authentication (Crestron.SimplSharp.CrestronAuthentication): off unless the
// host turns it on; it holds no users, so when on, every token it gives has no access.
namespace Crestron.SimplSharp.CrestronAuthentication
{
    public static class Authentication
    {
        public enum AuthorizationLevel { NoAccess = 0, ConfigurationAccess = 3 }

        public class UserToken
        {
            public AuthorizationLevel Access { get; internal set; }
        }

        public static bool Enabled { get; set; }

        public static UserToken GetAuthenticationToken(string userName, string password)
        {
            return new UserToken { Access = AuthorizationLevel.NoAccess };
        }
    }
}
