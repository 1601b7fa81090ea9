using System;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents item shape that specifies the format and content of response.
    /// </summary>
    public class ItemShape
    {
        private ShapeType type;
        /// <summary>
        /// Starts as an empty list, but the list-taking constructors replace it with the caller's
        /// own list, so later changes the caller makes to that list show up here.
        /// </summary>
        private IList<PropertyPath> propertyPaths = new List<PropertyPath>();
        private bool includeMimeContent;
        /// <summary>
        /// BodyType.None acts as "unset". ToString omits the element for this value.
        /// </summary>
        private BodyType bodyType = BodyType.None;
        private bool filterHtmlContent;
        private bool convertHtmlCodePageToUTF8;
        private string inlineImageUrlTemplate;
        private bool blockExternalImages;
        private bool addBlankTargetToLinks;
        /// <summary>
        /// Zero is the default and means no size element is written.
        /// </summary>
        private int maximumBodySize;

        /// <summary>
        /// Gets or sets type of shape.
        /// </summary>
        public ShapeType Type
        {
            get { return type; }
            set { type = value; }
        }
        
        /// <summary>
        /// Gets property paths included in the response.
        /// </summary>
        public IList<PropertyPath> PropertyPaths
        {
            get { return propertyPaths; }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.
        /// </summary>
        public bool IncludeMimeContent
        {
            get { return includeMimeContent; }
            set { includeMimeContent = value; }
        }
        
        /// <summary>
        /// Gets or sets property body type included in the response.
        /// </summary>
        public BodyType BodyType
        {
            get { return bodyType; }
            set { bodyType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content of a message body should be filtered to a safe list. This is to prevent cross-site scripting.
        /// </summary>
        public bool FilterHtmlContent
        {
            get { return filterHtmlContent; }
            set { filterHtmlContent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the HTML code page of a message body should be converted to UTF-8.
        /// </summary>
        public bool ConvertHtmlCodePageToUTF8
        {
            get { return convertHtmlCodePageToUTF8; }
            set { convertHtmlCodePageToUTF8 = value; }
        }

        /// <summary>
        /// Gets or sets inline image url template.
        /// </summary>
        public string InlineImageUrlTemplate
        {
            get { return inlineImageUrlTemplate; }
            set { inlineImageUrlTemplate = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether images in a message body should be blocked.
        /// </summary>
        public bool BlockExternalImages
        {
            get { return blockExternalImages; }
            set { blockExternalImages = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add target="_blank" HTML attribute to each anchor that has a valid href value in the message body of the item.
        /// </summary>
        public bool AddBlankTargetToLinks
        {
            get { return addBlankTargetToLinks; }
            set { addBlankTargetToLinks = value; }
        }

        /// <summary>
        /// Gets or sets the maximum size, in bytes, of the message body that should be returned.
        /// </summary>
        public int MaximumBodySize
        {
            get { return maximumBodySize; }
            set { maximumBodySize = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        public ItemShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        public ItemShape(ShapeType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        public ItemShape(ShapeType type, bool includeMimeContent)
        {   
            this.type = type;
            this.includeMimeContent = includeMimeContent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(ShapeType type, BodyType bodyType)
        {   
            this.type = type;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(ShapeType type, bool includeMimeContent, BodyType bodyType)
        {   
            this.type = type;
            this.includeMimeContent = includeMimeContent;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        public ItemShape(IList<PropertyPath> propertyPaths)
        {
            // Stores the reference rather than a copy; the caller's list and PropertyPaths are the
            // same object.
            this.propertyPaths = propertyPaths;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        public ItemShape(IList<PropertyPath> propertyPaths, bool includeMimeContent)
        {
            this.propertyPaths = propertyPaths;
            this.includeMimeContent = includeMimeContent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(IList<PropertyPath> propertyPaths, BodyType bodyType)
        {
            this.propertyPaths = propertyPaths;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(IList<PropertyPath> propertyPaths, bool includeMimeContent, BodyType bodyType)
        {
            this.propertyPaths = propertyPaths;
            this.includeMimeContent = includeMimeContent;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        public ItemShape(ShapeType type, IList<PropertyPath> propertyPaths)
        {   
            this.type = type;
            this.propertyPaths = propertyPaths;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        public ItemShape(ShapeType type, IList<PropertyPath> propertyPaths, bool includeMimeContent)
        {   
            this.type = type;
            this.propertyPaths = propertyPaths;
            this.includeMimeContent = includeMimeContent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(ShapeType type, IList<PropertyPath> propertyPaths, BodyType bodyType)
        {   
            this.type = type;
            this.propertyPaths = propertyPaths;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemShape"/> class.
        /// </summary>
        /// <param name="type">Type of shape</param>
        /// <param name="propertyPaths">Property paths included in the response.</param>
        /// <param name="includeMimeContent">Value that specifies whether Multipurpose Internet Mail Extensions (MIME) content should be returned.</param>
        /// <param name="bodyType">Property body type included in the response.</param>
        public ItemShape(ShapeType type, IList<PropertyPath> propertyPaths, bool includeMimeContent, BodyType bodyType)
        {   
            this.type = type;
            this.propertyPaths = propertyPaths;
            this.includeMimeContent = includeMimeContent;
            this.bodyType = bodyType;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Builds the ItemShape fragment of a request. BaseShape is always written; each
            // optional child is written only when it differs from its default, so an untouched
            // instance yields only the base shape.
            string xml = "<ItemShape>";

            // BaseShape comes first because the children below are appended in a fixed order. Keep
            // that order when adding elements, since the server schema may expect this sequence.
            xml = xml + "<t:BaseShape>" + EnumUtil.ParseShapeType(type) + "</t:BaseShape>";

            if (includeMimeContent)
            {
                xml = xml + "<t:IncludeMimeContent>true</t:IncludeMimeContent>";
            }

            // BodyType.None means "not set", so no element is sent and the server picks its own
            // body format.
            if (bodyType != BodyType.None)
            {
                xml = xml + "<t:BodyType>" + EnumUtil.ParseBodyType(bodyType) + "</t:BodyType>";
            }

            if (filterHtmlContent)
            {
                xml = xml + "<t:FilterHtmlContent>true</t:FilterHtmlContent>";
            }

            if (convertHtmlCodePageToUTF8)
            {
                xml = xml + "<t:ConvertHtmlCodePageToUTF8>true</t:ConvertHtmlCodePageToUTF8>";
            }

            // A null template is omitted. An empty string is still written, as an empty element.
            if (inlineImageUrlTemplate != null)
            {
                // The template is escaped so characters such as & or < in a URL do not break the
                // request XML.
                xml = xml + "<t:InlineImageUrlTemplate>" + Util.EncodeEscapeCharacters(inlineImageUrlTemplate) + "</t:InlineImageUrlTemplate>";
            }

            if (blockExternalImages)
            {
                xml = xml + "<t:BlockExternalImages>true</t:BlockExternalImages>";
            }

            if (addBlankTargetToLinks)
            {
                xml = xml + "<t:AddBlankTargetToLinks>true</t:AddBlankTargetToLinks>";
            }

            // Zero or a negative value means no limit is requested. For example, 0 writes nothing,
            // while 2048 writes <t:MaximumBodySize>2048</t:MaximumBodySize>.
            if (maximumBodySize > 0)
            {
                xml = xml + "<t:MaximumBodySize>" + maximumBodySize + "</t:MaximumBodySize>";
            }

            // The null check is needed because the list-taking constructors store the caller's
            // list as given, and that list may be null. An empty list writes no
            // AdditionalProperties element at all.
            if (propertyPaths != null && propertyPaths.Count > 0)
            {
                xml = xml + "<t:AdditionalProperties>";

                for (int i = 0; i < propertyPaths.Count; i++)
                {
                    // Each path writes its own XML. This loop adds no escaping or separators.
                    xml = xml + propertyPaths[i].ToString();
                }

                xml = xml + "</t:AdditionalProperties>";
            }

            xml = xml + "</ItemShape>";

            return xml;
        }
    }
}
