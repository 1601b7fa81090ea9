using System;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the path to an unindexed property of an extended property.
	/// </summary>
	public class UnindexedPropertyPath : PropertyPath
	{
		private string uri;
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public UnindexedPropertyPath()
		{
		}

		/// <summary>
		/// Constructor taking the property uri.
		/// </summary>
		/// <param name="uri">The property uri</param>
		public UnindexedPropertyPath(string uri)
		{
			this.uri = uri;
		}

		/// <summary>
		/// Returns a System.String containing the XML that represents the current UnindexedPropertyPath.
		/// </summary>
		/// <returns>XML that represents the current UnindexedPropertyPath</returns>
		public override string ToString()
		{
			// The uri is inserted unescaped, so a value containing quotes or '<' produces
			// malformed XML.
			return "<t:FieldURI FieldURI=\"" + uri + "\" />";
		}

		/// <summary>
		/// Gets or sets the uri.
		/// </summary>
		public string Uri 
		{
            get
            {
                return uri;
            }
            set
            {
                uri = value;
            }
		}
	}
}
