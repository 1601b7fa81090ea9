using System;
using System.Globalization;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents a filtered set that is returned when an item that is being searched contains a particular property.
    /// </summary>
    public class Contains : Restriction
    {
        private PropertyPath propertyPath;
        private string value;
        /// <summary>
        /// None means the attribute is left out of the XML, so the server's own default applies.
        /// </summary>
        private ContainmentMode mode = ContainmentMode.None;
        private ContainmentComparison comparison = ContainmentComparison.None;

        /// <summary>
        /// Creates a new Contains instance.
        /// </summary>
        public Contains()
        {
        }

        /// <summary>
        /// Creates a new Contains instance with the specified property path and value.
        /// </summary>
        /// <param name="propertyPath">The property path.</param>
        /// <param name="value">The value of the property.</param>
       public Contains(PropertyPath propertyPath, long value) : this(propertyPath, value.ToString())
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and mode.
        /// </summary>
        /// <param name="propertyPath">The property path.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
       public Contains(PropertyPath propertyPath, long value, ContainmentMode mode) : this(propertyPath, value.ToString(), mode)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and comparison.
        /// </summary>
        /// <param name="propertyPath">The property path.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, long value, ContainmentComparison comparison) : this(propertyPath, value.ToString(), comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value, mode and comparison.
        /// </summary>
        /// <param name="propertyPath">The property path.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, long value, ContainmentMode mode, ContainmentComparison comparison)
           : this(propertyPath, value.ToString(), mode, comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path and value.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
       public Contains(PropertyPath propertyPath, double value) : this(propertyPath, value.ToString(CultureInfo.InvariantCulture))
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and mode.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
       public Contains(PropertyPath propertyPath, double value, ContainmentMode mode) : this(propertyPath, value.ToString(CultureInfo.InvariantCulture), mode)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, double value, ContainmentComparison comparison) : this(propertyPath, value.ToString(CultureInfo.InvariantCulture), comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value, mode and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, double value, ContainmentMode mode, ContainmentComparison comparison)
           : this(propertyPath, value.ToString(CultureInfo.InvariantCulture), mode, comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path and value.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
       public Contains(PropertyPath propertyPath, bool value) : this(propertyPath, value.ToString().ToLower())
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and mode.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
       public Contains(PropertyPath propertyPath, bool value, ContainmentMode mode) : this(propertyPath, value.ToString().ToLower(), mode)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, bool value, ContainmentComparison comparison) : this(propertyPath, value.ToString().ToLower(), comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value, mode and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, bool value, ContainmentMode mode, ContainmentComparison comparison)
           : this(propertyPath, value.ToString().ToLower(), mode, comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path and value.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
       public Contains(PropertyPath propertyPath, DateTime value) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture))
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and mode.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
       public Contains(PropertyPath propertyPath, DateTime value, ContainmentMode mode) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), mode)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, DateTime value, ContainmentComparison comparison) : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value, mode and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, DateTime value, ContainmentMode mode, ContainmentComparison comparison)
           : this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), mode, comparison)
       {
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path and value.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
       public Contains(PropertyPath propertyPath, string value)
       {
           // Mode and comparison stay None here, so neither attribute is written.
           this.propertyPath = propertyPath;
           this.value = value;
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and mode.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
       public Contains(PropertyPath propertyPath, string value, ContainmentMode mode) 
       {
           this.propertyPath = propertyPath;
           this.value = value;
           this.mode = mode;
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, string value, ContainmentComparison comparison)
       {
           this.propertyPath = propertyPath;
           this.value = value;
           this.comparison = comparison;
       }

        /// <summary>
        /// Creates a new Contains instance with the specified property path, value, mode and comparison.
        /// </summary>
        /// <param name="propertyPath">The path of the property to search.</param>
        /// <param name="value">The value of the property.</param>
        /// <param name="mode">The specific sub-string matching algorithm to run.</param>
        /// <param name="comparison">Specifies how the comparison of textual values is done.</param>
       public Contains(PropertyPath propertyPath, string value, ContainmentMode mode, ContainmentComparison comparison)
       {
           this.propertyPath = propertyPath;
           this.value = value;
           this.mode = mode;
           this.comparison = comparison;
       }

       /// <summary>
       /// Converter to a String.
       /// </summary>
       public override string ToString()
       {
           // Mode and comparison attributes are added only when set, and they follow each other in
           // this order.
           string modeStr = "";
           if (mode != ContainmentMode.None)
           {
               modeStr += " ContainmentMode=\"" + EnumUtil.ParseContainmentMode(mode) + "\"";
           }

           if (comparison != ContainmentComparison.None)
           {
               modeStr += " ContainmentComparison=\"" + EnumUtil.ParseContainmentComparison(comparison) + "\"";
           }
           
           string val = "";
           // With a null path or value the result is an empty string, so the restriction drops out
           // of the request instead of producing an incomplete element.
           if (propertyPath != null && value != null)
           {
               val += "<t:Contains" + modeStr + ">";
               val += propertyPath.ToString();
               // The value is escaped because it sits inside a double-quoted attribute.
               val += "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
               val += "</t:Contains>";
           }

           return val;
       }

        /// <summary>
        /// Gets or sets the path of the property to search.
        /// </summary>
       public PropertyPath PropertyPath
       {
           get
           {
               return propertyPath;
           }
           set
           {
               propertyPath = value;
           }
       }

        /// <summary>
       /// Gets or sets the value of the property.
       /// </summary>
       public string Value
       {
           get
           {
               return value;
           }
           set 
           {
               this.value = value;
           }
       }

        /// <summary>
       /// Gets or sets the specific sub-string matching algorithm to run.
       /// </summary>
       public ContainmentMode Mode
       {
           get
           {
               return mode;
           }
           set
           {
               mode = value;
           }
       }

        /// <summary>
        /// Gets or sets a value that specifies how the comparison of textual values is done.
        /// </summary>
       public ContainmentComparison Comparison
       {
           get
           {
               return comparison;
           }
           set
           {
               comparison = value;
           }
       }
    }   
}
