/*
 * Collects the options that say which attachment properties to return, and ToString renders them
 * as an AttachmentShape XML fragment. The MIME flag, body type, HTML filter flag and additional
 * property paths are each written only when they differ from their defaults.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Defines the properties of an attachment that should be returned.
	/// </summary>
	public class AttachmentShape
	{
		private bool includeMimeContent;
		private bool filterHtmlContent;

		/// <summary>
		/// Starts as an empty list, so the default shape writes no AdditionalProperties.
		/// Constructors that take a list store the caller's list reference instead, and
		/// PropertyPaths returns that same reference.
		/// </summary>
		private System.Collections.Generic.IList<PropertyPath> propertyPaths = new System.Collections.Generic.List<PropertyPath>();
		/// <summary>
		/// None means no BodyType element is written.
		/// </summary>
		private BodyType bodyType = BodyType.None;

		public AttachmentShape()
		{
		}

		public AttachmentShape(bool includeMimeContent)
		{
			this.includeMimeContent = includeMimeContent;
		}

		public AttachmentShape(BodyType bodyType)
		{
			this.bodyType = bodyType;
		}

		public AttachmentShape(bool includeMimeContent, BodyType bodyType)
		{
			this.includeMimeContent = includeMimeContent;
			this.bodyType = bodyType;
		}

		public AttachmentShape(System.Collections.Generic.IList<PropertyPath> propertyPaths)
		{
			this.propertyPaths = propertyPaths;
		}

		public AttachmentShape(System.Collections.Generic.IList<PropertyPath> propertyPaths, bool includeMimeContent)
		{
			this.propertyPaths = propertyPaths;
			this.includeMimeContent = includeMimeContent;
		}

		public AttachmentShape(System.Collections.Generic.IList<PropertyPath> propertyPaths, BodyType bodyType)
		{
			this.propertyPaths = propertyPaths;
			this.bodyType = bodyType;
		}

		public AttachmentShape(System.Collections.Generic.IList<PropertyPath> propertyPaths, bool includeMimeContent, BodyType bodyType)
		{
			this.propertyPaths = propertyPaths;
			this.includeMimeContent = includeMimeContent;
			this.bodyType = bodyType;
		}

		public override string ToString()
		{
			// Only the child elements carry the t: prefix; the outer AttachmentShape element is
			// written without one.
			string xml = "<AttachmentShape>";

			if(includeMimeContent)
			{
				xml += "<t:IncludeMimeContent>true</t:IncludeMimeContent>";
			}

			if(bodyType != BodyType.None)
			{
				xml += "<t:BodyType>" + EnumUtil.ParseBodyType(bodyType) + "</t:BodyType>";
			}

			if(filterHtmlContent)
			{
				xml += "<t:FilterHtmlContent>true</t:FilterHtmlContent>";
			}

			// A null list, which a caller can pass to a constructor, and an empty list both skip
			// the AdditionalProperties wrapper. With two paths, the output is the wrapper around
			// the two ToString results joined in list order.
			if(propertyPaths != null && propertyPaths.Count > 0)
			{
				xml += "<t:AdditionalProperties>";

				for(int i = 0; i < propertyPaths.Count; i++)
				{
					xml += propertyPaths[i].ToString();
				}
					
				xml += "</t:AdditionalProperties>";
			}
			

			xml += "</AttachmentShape>";

			return xml;
		}

		public System.Collections.Generic.IList<PropertyPath> PropertyPaths
		{
			get{return propertyPaths;}
		}

		public bool IncludeMimeContent
		{
			get{return includeMimeContent;}
			set{includeMimeContent = value;}
		}

		public BodyType BodyType
		{
			get{return bodyType;}
			set{bodyType = value;}
		}

		public bool FilterHtmlContent
		{
			get{return filterHtmlContent;}
			set{filterHtmlContent = value;}
		}
	}
}
