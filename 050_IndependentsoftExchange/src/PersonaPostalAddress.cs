/*
 * Carries a postal address plus optional location data, read from XML by Parse and written back by
 * ToXml. Parse scans the children of the types-namespace element named by localName. It stores
 * text fields as read, converts the coordinates with invariant-culture Double.Parse, and turns
 * LocationSource text into the enum through EnumUtil. ToXml walks the fields in a fixed order and
 * writes only those that are set: strings when not null, numbers when above Double.MinValue, and
 * LocationSource when not None. Double.MinValue serves as the unset marker in both directions, so
 * a parsed address with no Latitude element writes no Latitude either. Every property has a
 * setter, so callers can fill in an address and serialize it.
 */
using System;
using System.Xml;
using System.Globalization;

namespace Independentsoft.Exchange
{      
    public class PersonaPostalAddress
    {
        private string street;
        private string city;
        private string state;
        private string country;
        private string postalCode;
        private string postOfficeBox;
        private string type;
        /// <summary>
        /// Double.MinValue marks a number as unset. ToXml skips any value that is not greater than
        /// it, so setting a property back to Double.MinValue drops it from the output. NaN also
        /// fails the greater-than test and is skipped the same way.
        /// </summary>
        private double latitude = Double.MinValue;
        private double longitude = Double.MinValue;
        private double accuracy = Double.MinValue;
        private double altitude = Double.MinValue;
        private double altitudeAccuracy = Double.MinValue; 
        private string formattedAddress;
        private string locationUri;
        /// <summary>
        /// This field starts at the enum's default value, and ToXml writes it only when it differs
        /// from LocationSource.None.
        /// </summary>
        private LocationSource locationSource;
	  
        public PersonaPostalAddress()
        {

        }

        /// <summary>
        /// localName is the element being read, such as Value when
        /// PersonaPostalAddressAttributedValue builds this object. Parsing ends on that element's
        /// end tag, or on the start tag itself if the element is self-closing.
        /// </summary>
        internal PersonaPostalAddress(XmlTextReader reader, string localName)
        {
            Parse(reader, localName);
        }

        private void Parse(XmlTextReader reader, string localName)
        {
            while (true)
            {
                // String children are stored as read. An empty element yields an empty string
                // rather than null, and ToXml later writes that back as an empty element.
                if (reader.IsStartElement() && reader.LocalName == "Street" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    street = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "City" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    city = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "State" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    state = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Country" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    country = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PostalCode" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    postalCode = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "PostOfficeBox" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    postOfficeBox = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Type" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    type = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Latitude" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        // Empty text leaves the field at Double.MinValue. Non-empty text is parsed
			        // with the invariant culture, so 47.61 reads the same whatever the thread
			        // culture is, while text that is not a number raises FormatException.
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        latitude = Double.Parse(booleanString, CultureInfo.InvariantCulture);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "Longitude" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        longitude = Double.Parse(booleanString, CultureInfo.InvariantCulture);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "Accuracy" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        accuracy = Double.Parse(booleanString, CultureInfo.InvariantCulture);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "Altitude" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        altitude = Double.Parse(booleanString, CultureInfo.InvariantCulture);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "AltitudeAccuracy" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        altitudeAccuracy = Double.Parse(booleanString, CultureInfo.InvariantCulture);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "FormattedAddress" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    formattedAddress = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LocationUri" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    locationUri = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "LocationSource" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        // LocationSource text is converted by EnumUtil.ParseLocationSource, and empty
			        // text leaves the enum at its default.
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        locationSource = EnumUtil.ParseLocationSource(booleanString);
			        }		
                }

                // An end tag breaks and a self-closing start tag returns, and both leave the
                // reader on the localName tag.
                if (reader.LocalName == localName && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Builds the XML by string concatenation using a t prefix that is not declared here, so
        /// the caller must place the result inside markup that binds that prefix. For example, with
        /// only Latitude set to 47.5 and LocationSource set to None, ToXml("Value") returns
        /// &lt;t:Value&gt;&lt;t:Latitude&gt;47.5&lt;/t:Latitude&gt;&lt;/t:Value&gt;. With nothing
        /// set, it returns just the opening and closing Value tags.
        /// </summary>
        internal string ToXml(string localName)
        {
            string xml = "<t:" + localName + ">";

            // String fields pass through Util.EncodeEscapeCharacters before they are inserted.
            // Only the null check decides whether a field is written, so an empty string still
            // produces an empty Street element.
            if (street != null)
            {
                xml += "<t:Street>" + Util.EncodeEscapeCharacters(street) + "</t:Street>";
            }

            if (city != null)
            {
                xml += "<t:City>" + Util.EncodeEscapeCharacters(city) + "</t:City>";
            }

            if (state != null)
            {
                xml += "<t:State>" + Util.EncodeEscapeCharacters(state) + "</t:State>";
            }

            if (country != null)
            {
                xml += "<t:Country>" + Util.EncodeEscapeCharacters(country) + "</t:Country>";
            }

            if (postalCode != null)
            {
                xml += "<t:PostalCode>" + Util.EncodeEscapeCharacters(postalCode) + "</t:PostalCode>";
            }

            if (postOfficeBox != null)
            {
                xml += "<t:PostOfficeBox>" + Util.EncodeEscapeCharacters(postOfficeBox) + "</t:PostOfficeBox>";
            }

            if (type != null)
            {
                xml += "<t:Type>" + Util.EncodeEscapeCharacters(type) + "</t:Type>";
            }

            // Numbers are written with the invariant culture, so the decimal separator is a point,
            // the same as Parse expects. Negative values such as -122.3 pass the test, because any
            // value above Double.MinValue counts as set.
            if (latitude > Double.MinValue)
            {
                xml += "<t:Latitude>" + latitude.ToString(CultureInfo.InvariantCulture) + "</t:Latitude>";
            }

            if (longitude > Double.MinValue)
            {
                xml += "<t:Longitude>" + longitude.ToString(CultureInfo.InvariantCulture) + "</t:Longitude>";
            }

            if (accuracy > Double.MinValue)
            {
                xml += "<t:Accuracy>" + accuracy.ToString(CultureInfo.InvariantCulture) + "</t:Accuracy>";
            }

            if (altitude > Double.MinValue)
            {
                xml += "<t:Altitude>" + altitude.ToString(CultureInfo.InvariantCulture) + "</t:Altitude>";
            }

            if (altitudeAccuracy > Double.MinValue)
            {
                xml += "<t:AltitudeAccuracy>" + altitudeAccuracy.ToString(CultureInfo.InvariantCulture) + "</t:AltitudeAccuracy>";
            }

            if (formattedAddress != null)
            {
                xml += "<t:FormattedAddress>" + Util.EncodeEscapeCharacters(formattedAddress) + "</t:FormattedAddress>";
            }

            if (locationUri != null)
            {
                xml += "<t:LocationUri>" + Util.EncodeEscapeCharacters(locationUri) + "</t:LocationUri>";
            }
            
            if(locationSource != LocationSource.None)
            {
                // The enum is turned back into text by the EnumUtil.ParseLocationSource overload
                // that takes a LocationSource.
                xml += "<t:LocationSource>" + EnumUtil.ParseLocationSource(locationSource) + "</t:LocationSource>";
            }

            // The closing tag reuses localName, so it always matches the opening tag.
            xml += "</t:" + localName + ">";

            return xml;
        }

        public string Street
        {
            get
            {
                return street;
            }
            set
            {
                street = value;
            }
        }

        public string City
        {
            get
            {
                return city;
            }
            set
            {
                city = value;
            }
        }

        public string State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return postalCode;
            }
            set
            {
                postalCode = value;
            }
        }

        public string PostOfficeBox
        {
            get
            {
                return postOfficeBox;
            }
            set
            {
                postOfficeBox = value;
            }
        }

        public string Type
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

        /// <summary>
        /// Assigning Double.MinValue or NaN makes ToXml leave Latitude out; the same holds for the
        /// other four numeric properties.
        /// </summary>
        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public double Accuracy
        {
            get { return accuracy; }
            set { accuracy = value; }
        }

        public double Altitude
        {
            get { return altitude; }
            set { altitude = value; }
        }

        public double AltitudeAccuracy
        {
            get { return altitudeAccuracy; }
            set { altitudeAccuracy = value; }
        }

        public string FormattedAddress
        {
            get { return formattedAddress; }  
            set { formattedAddress = value; }          
        }

        public string LocationUri
        {
            get { return locationUri; }    
            set { locationUri = value; }        
        }

        public LocationSource LocationSource
        {
            get { return locationSource; }  
            set { locationSource = value; }          
        }
    }
}
