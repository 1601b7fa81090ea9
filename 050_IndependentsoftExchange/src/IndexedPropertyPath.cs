/*
 * Represents one indexed field reference and renders it as an IndexedFieldURI element, pairing a
 * field URI taken from the enum with a field index string.
 */
using System;

namespace Independentsoft.Exchange
{
	public class IndexedPropertyPath : PropertyPath
	{
		private string index;
		private IndexedPropertyPathUri uri = IndexedPropertyPathUri.Street;


		public IndexedPropertyPath()
		{
		}

		public IndexedPropertyPath(IndexedPropertyPathUri uri, string index)
		{
			this.uri = uri;
			this.index = index;
		}

		/// <summary>
		/// The index is inserted without escaping, and a null index yields FieldIndex="".
		/// </summary>
		public override string ToString()
		{
			return "<t:IndexedFieldURI FieldURI=\"" + EnumUtil.ParseIndexedPropertyPathUri(uri) + "\" FieldIndex=\"" + index + "\" />";
		}

		public IndexedPropertyPathUri Uri
		{
			get { return uri; }
			set { uri = value; }
		}
		
		public string Index
		{
			get { return index; }
			set { index = value; }
		}
	}
}
