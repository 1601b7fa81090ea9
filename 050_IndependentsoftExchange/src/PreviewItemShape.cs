using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Builds the PreviewItemShape request fragment, with the base shape always written first.
	/// </summary>
	public class PreviewItemShape
	{
		private ShapeType type;
		/// <summary>
		/// Represents the shape to create a mailbox search preview item. The shape is based on client usage.
		/// </summary>
		public ShapeType Type
		{
			get{return type;}
			set{type = value;}
		}


		private IList<PropertyPath> propertyPaths = new List<PropertyPath>();
		/// <summary>
		/// Gets the collection of property. Represents additional properties to be included in the response.
		/// </summary>
		public IList<PropertyPath> PropertyPaths
		{
			get{return propertyPaths;}
		}



		public PreviewItemShape()
		{
		}


		public PreviewItemShape(ShapeType type)
		{
			this.type = type;
		}


		/// <summary>
		/// The list is held by reference, so later changes to the caller's list show up in the
		/// output; passing null leaves out AdditionalProperties.
		/// </summary>
		public PreviewItemShape(IList<PropertyPath> propertyPaths)
		{
			this.propertyPaths = propertyPaths;
		}


		public PreviewItemShape(ShapeType type, IList<PropertyPath> propertyPaths)
		{
			this.type = type;
			this.propertyPaths = propertyPaths;
		}


		public override string ToString()
		{    
			string shape = "<PreviewItemShape>";
			shape += "<t:BaseShape>" + EnumUtil.ParseShapeType(type) + "</t:BaseShape>";
			
			// AdditionalProperties is written only when at least one path exists, so an empty list
			// yields just the base shape.
			if(propertyPaths != null && propertyPaths.Count > 0)
			{
				shape += "<t:AdditionalProperties>";

				for (int i = 0; i < propertyPaths.Count; i++ )
				{
					shape += propertyPaths[i].ToString();
				}

				shape += "</t:AdditionalProperties>";
			}

			shape += "</PreviewItemShape>";
			return shape;
		}
	}
}
