/*
 * Describes which folder properties a request should return and writes that choice as an XML
 * fragment. A base shape is combined with an optional list of extra property paths, and each path
 * renders its own text through its ToString. ToString emits the AdditionalProperties block only
 * when that list holds at least one path.
 */
using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class FolderShape
    {
        private ShapeType type;
        /// <summary>
        /// Starts as an empty list, so the default and type-only constructors give a list that
        /// callers can fill through PropertyPaths.
        /// </summary>
        private IList<PropertyPath> propertyPaths = new List<PropertyPath>();

        public FolderShape()
        {
        }

        public FolderShape(ShapeType type)
        {
            this.type = type;
        }

        public FolderShape(IList<PropertyPath> propertyPaths)
        {
            // Keeps the caller's list itself rather than a copy, so later changes to it show up in
            // the XML, and a null list stays null.
            this.propertyPaths = propertyPaths;
        }

        public FolderShape(ShapeType type, IList<PropertyPath> propertyPaths)
        {
            this.type = type;
            this.propertyPaths = propertyPaths;
        }

        public override string ToString()
        {
            // Example: with one path, the result is FolderShape wrapping BaseShape and then
            // AdditionalProperties holding that path's text.
            string xml = "<FolderShape>";

            xml = xml + "<t:BaseShape>" + EnumUtil.ParseShapeType(type) + "</t:BaseShape>";

            if (propertyPaths != null && propertyPaths.Count > 0)
            {
                xml = xml + "<t:AdditionalProperties>";

                for (int i = 0; i < propertyPaths.Count; i++)
                {
                    xml = xml + propertyPaths[i].ToString();
                }

                xml = xml + "</t:AdditionalProperties>";
            }

            xml = xml + "</FolderShape>";

            return xml;
        }

        public ShapeType Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public IList<PropertyPath> PropertyPaths
        {
            get
            {
                return propertyPaths;
            }
        }
    }
}
