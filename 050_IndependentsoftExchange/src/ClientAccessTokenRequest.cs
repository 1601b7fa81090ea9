using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the client access token request.
	/// </summary>
	public class ClientAccessTokenRequest
	{
		string id;
		/// <summary>
		/// Gets or sets the token request Id.
		/// </summary>
		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		ClientAccessTokenType type;
		/// <summary>
		/// Gets or sets the token request type.
		/// </summary>
		public ClientAccessTokenType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Initializes a new instance of the ClientAccessTokenRequest class.
		/// </summary>
		public ClientAccessTokenRequest()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ClientAccessTokenRequest class.
		/// </summary>
		/// <param name="id">Gets or sets the token request Id.</param>
		/// <param name="type">Gets or sets the token request type.</param>
		public ClientAccessTokenRequest(string id, ClientAccessTokenType type)
		{
			this.id = id;
			this.type = type;
		}

		/// <summary>
		/// An unset id is passed to EncodeEscapeCharacters as null. The t: prefix must be declared
		/// by the enclosing request XML.
		/// </summary>
		internal string ToXml()
		{
			string xml = "<t:TokenRequest>";

			xml = xml + "<t:Id>" + Util.EncodeEscapeCharacters(id) + "</t:Id>";

			xml = xml + "<t:TokenType>" + EnumUtil.ParseClientAccessTokenType(type) + "</t:TokenType>";
			
			xml += "</t:TokenRequest>";

			return xml;
		}
	}
}
