/*
 * Describes which persona properties a request should return: a base shape plus optional extra
 * property paths, which ToString writes out as an XML fragment.
 */
namespace Independentsoft.Exchange
{
    public class PersonaShape
    {
        private ShapeType type;
        private System.Collections.Generic.IList<PropertyPath> propertyPaths = new System.Collections.Generic.List<PropertyPath>();

        public PersonaShape()
        {

        }

        public PersonaShape(ShapeType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to that list show in
        /// the output; null yields no AdditionalProperties element.
        /// </summary>
        public PersonaShape(System.Collections.Generic.IList<PropertyPath> propertyPaths)
        {
            this.propertyPaths = propertyPaths;
        }

        public PersonaShape(ShapeType type, System.Collections.Generic.IList<PropertyPath> propertyPaths)
        {
            this.type = type;
            this.propertyPaths = propertyPaths;
        }

        public override string ToString()
        {
            string xml = "<PersonaShape>";

            // BaseShape is always written; the parameterless and list-only constructors leave type
            // at the enum's default value.
            xml += "<t:BaseShape>" + EnumUtil.ParseShapeType(type) + "</t:BaseShape>";

            // A null or empty list leaves out the AdditionalProperties wrapper entirely; otherwise
            // each path adds its own ToString text, in list order.
            if (propertyPaths != null && propertyPaths.Count > 0)
            {
                xml += "<t:AdditionalProperties>";

                for (int i = 0; i < propertyPaths.Count; i++)
                {
                    xml += propertyPaths[i].ToString();
                }

                xml += "</t:AdditionalProperties>";
            }

            xml += "</PersonaShape>";

            return xml;
        }

        public ShapeType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// There is no setter, but the live list is returned, so callers add paths through it.
        /// </summary>
        public System.Collections.Generic.IList<PropertyPath> PropertyPaths
        {
            get { return propertyPaths; }
        }
    }
}
