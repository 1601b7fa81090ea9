/*
 * Holds a base shape and extra property paths, and ToString renders them as a ConversationShape
 * XML fragment.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class ConversationShape
    {
        private ShapeType type;
        private IList<PropertyPath> propertyPaths = new List<PropertyPath>();

        public ConversationShape()
        {
        }

        public ConversationShape(ShapeType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to that list show up
        /// in the output; passing null means no additional properties are written.
        /// </summary>
        public ConversationShape(IList<PropertyPath> propertyPaths)
        {
            this.propertyPaths = propertyPaths;
        }

        public ConversationShape(ShapeType type, IList<PropertyPath> propertyPaths)
        {
            this.type = type;
            this.propertyPaths = propertyPaths;
        }

        public override string ToString()
        {
            string xml = "<ConversationShape>";

            // BaseShape is always written, using the enum's default value when no type was given.
            xml += "<t:BaseShape>" + EnumUtil.ParseShapeType(type) + "</t:BaseShape>";

            if (propertyPaths != null && propertyPaths.Count > 0)
            {
                xml += "<t:AdditionalProperties>";

                for (int i = 0; i < propertyPaths.Count; i++)
                {
                    // Each path renders itself through its own ToString, in list order.
                    xml += propertyPaths[i].ToString();
                }

                xml += "</t:AdditionalProperties>";
            }

            xml += "</ConversationShape>";

            return xml;
        }

        public ShapeType Type
        {
            get { return type; }
            set { type = value; }
        }

        public IList<PropertyPath> PropertyPaths
        {
            get { return propertyPaths; }
        }
    }
}
