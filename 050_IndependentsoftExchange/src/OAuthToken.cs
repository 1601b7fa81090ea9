using System;
using Independentsoft.Json.Parser;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents a OAuth token.
	/// </summary>
	public class OAuthToken
	{ 
		private string type;
        private int expiresIn; //in seconds
		private string scope;
		private DateTime expiresOn;
		private DateTime notBefore;
		private string resource;
		private string accessToken;
		private string refreshToken;
		private string clientId;
		private string username;
		private string password;

		/// <summary>
		/// Constructs a new instance of OAuthToken object with the specified access token.
		/// </summary>
		/// <param name="accessToken">String object. Specifies the accessToken.</param>
		public OAuthToken(string accessToken)
		{
			this.accessToken = accessToken;
			// A token given directly has no known expiry, so it is treated as never expiring.
			expiresOn = DateTime.MaxValue;
		}

		/// <summary>
		/// Constructs a new instance of OAuthToken  object with the specified client Id, username and password.
		/// </summary>
		/// <param name="clientId">String object. Specifies the client Id.</param>
		/// <param name="username">String object. Specifies the username.</param>
		/// <param name="password">String object. Specifies the password.</param>
		public OAuthToken(string clientId, string username, string password)
		{
			this.clientId = clientId;
			this.username = username;
			this.password = password;
		}

		internal void Parse(JsonObject jsonObject)
		{
			type = jsonObject.GetStringValue("token_type");
			
			// Numeric fields are read as strings and parsed; a non-numeric value throws
			// FormatException.
			string temp = jsonObject.GetStringValue("expires_in");

			if(temp != null && temp.Length > 0)
			{
				expiresIn = int.Parse(temp);
			}
			
			scope = jsonObject.GetStringValue("scope");
			resource = jsonObject.GetStringValue("resource");

			string expiresOnString = jsonObject.GetStringValue("expires_on");

			if(expiresOnString != null && expiresOnString.Length > 0)
			{
				// expires_on is Unix seconds; for example 1700000000 gives 2023-11-14 22:13:20.
				// The DateTime kind is Unspecified, though the value is UTC.
				int expiresOnValue = int.Parse(expiresOnString);
				// Parsed as int, so a timestamp past 2038-01-19 overflows and throws.
				expiresOn = new DateTime(1970, 1, 1).AddSeconds(expiresOnValue);
			}

			string notBeforeString = jsonObject.GetStringValue("not_before");

			if(notBeforeString != null && notBeforeString.Length > 0)
			{
				int notBeforeValue = int.Parse(notBeforeString);
				// not_before uses the same Unix-seconds conversion as expires_on.
				notBefore = new DateTime(1970, 1, 1).AddSeconds(notBeforeValue);
			}

			// Tokens are overwritten even when absent from the JSON, which may set them to null.
			accessToken = jsonObject.GetStringValue("access_token");
			refreshToken = jsonObject.GetStringValue("refresh_token");
		}

        /// <summary>
        /// Represents the token type.
        /// </summary>
        public string Type 
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Represents the time token validity in seconds.
        /// </summary>
        public int ExpiresIn 
        {
            get
            {
                return expiresIn;
            }
        }

        /// <summary>
        /// Represents the scope. 
        /// </summary>
        public string Scope 
        {
            get
            {
                return scope;
            }
        }
        
        /// <summary>
        /// Represents the time token expiration. 
        /// </summary>
        public DateTime ExpiresOn 
        {
            get
            {
                return expiresOn;
            }
        }

        /// <summary>
        /// Represents the time token validity. 
        /// </summary>
        public DateTime NotBefore 
        {
            get
            {
                return notBefore;
            }
        }

        /// <summary>
        /// Represents the resource. 
        /// </summary>
        public string Resource 
        {
            get
            {
                return resource;
            }
        }

        /// <summary>
        /// Represents the access token. 
        /// </summary>
        public string AccessToken 
        {
            get
            {
                return accessToken;
            }
        }

        /// <summary>
        /// Represents the refresh token. 
        /// </summary>
        public string RefreshToken 
        {
            get
            {
                return refreshToken;
            }
        }

        /// <summary>
        /// Represents the client Id. User to get token with username and password only. 
        /// </summary>
        public string ClientId
        {
            get
            {
                return clientId;
            }
        }

        /// <summary>
        /// Represents the username. User to get token with username and password only. 
        /// </summary>
        public string Username
        {
            get
            {
                return username;
            }
        }

        /// <summary>
        /// Represents the password. User to get token with username and password only. 
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
        }
	}
}
