using System;
using System.Globalization;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Represents the And operator and is used in a search expression and property restriction to perform a logical AND operation on the results of two sub-restrictions or expressions.
    /// </summary>
    public class And : Restriction
    {
        /// <summary>
        /// Set only by the field constructors; both stay null when any argument was null.
        /// </summary>
        private string leftValue;
        private string rightValue;
        /// <summary>
        /// Starts as an empty list so Count is safe in ToString for every constructor except the
        /// list one.
        /// </summary>
        private IList<Restriction> restrictions = new List<Restriction>();

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath">The property to evaluate.</param>
        /// <param name="value">The value on the right side of the operator is a constant.</param>
        public And(PropertyPath propertyPath, long value): this(propertyPath, value.ToString())
        {

        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath">The property to evaluate.</param>
        /// <param name="value">The value on the right side of the operator is a constant.</param>
        public And(PropertyPath propertyPath, double value): this(propertyPath, value.ToString(CultureInfo.InvariantCulture))
        {

        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath">The property to evaluate.</param>
        /// <param name="value">The value on the right side of the operator is a constant.</param>
        public And(PropertyPath propertyPath, bool value): this(propertyPath, value.ToString().ToLower())
        {

        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath">The property to evaluate.</param>
        /// <param name="value">The value on the right side of the operator is a constant.</param>
        public And(PropertyPath propertyPath, DateTime value): this(propertyPath, value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture))
        {

        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath">The property to evaluate.</param>
        /// <param name="value">The value on the right side of the operator is a constant.</param>
        public And(PropertyPath propertyPath, string value)
        {
            // A null path or value leaves both sides unset, which ToString treats as nothing to
            // write rather than throwing.
            if (propertyPath != null && value != null)
            {
                leftValue = propertyPath.ToString();
                // The constant is escaped before being placed inside the quoted attribute so
                // characters such as quotes or angle brackets cannot break the XML.
                rightValue = "<t:Constant Value=\"" + Util.EncodeEscapeCharacters(value) + "\"/>";
            }
        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="propertyPath1">The first property to evaluate.</param>
        /// <param name="propertyPath2">The second property to evaluate.</param>
        public And(PropertyPath propertyPath1, PropertyPath propertyPath2) 
        {
            if (propertyPath1 != null && propertyPath2 != null)
            {
                leftValue = propertyPath1.ToString();
                // The second path is written as-is inside FieldURIOrConstant, so it must already
                // be complete element text, not a bare name.
                rightValue = propertyPath2.ToString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="restriction1">The first validation restriction.</param>
        /// <param name="restriction2">The second validation restriction.</param>
        public And(Restriction restriction1, Restriction restriction2) 
        {
            if (restriction1 != null)
            {
                restrictions.Add(restriction1);
            }

            if (restriction2 != null)
            {
                restrictions.Add(restriction2);
            }
        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="restriction1">The first validation restriction.</param>
        /// <param name="restriction2">The second validation restriction.</param>
        /// <param name="restriction3">The third validation restriction.</param>
        public And(Restriction restriction1, Restriction restriction2, Restriction restriction3) 
        {
            if (restriction1 != null)
            {
                restrictions.Add(restriction1);
            }

            if (restriction2 != null)
            {
                restrictions.Add(restriction2);
            }

            if (restriction3 != null)
            {
                restrictions.Add(restriction3);
            }
        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="restriction1">The first validation restriction.</param>
        /// <param name="restriction2">The second validation restriction.</param>
        /// <param name="restriction3">The third validation restriction.</param>
        /// <param name="restriction4">The fourth validation restriction.</param>
        public And(Restriction restriction1, Restriction restriction2, Restriction restriction3, Restriction restriction4) 
        {
            if (restriction1 != null)
            {
                restrictions.Add(restriction1);
            }

            if (restriction2 != null)
            {
                restrictions.Add(restriction2);
            }

            if (restriction3 != null)
            {
                restrictions.Add(restriction3);
            }

            if (restriction4 != null)
            {
                restrictions.Add(restriction4);
            }
        }

        /// <summary>
        /// Initializes a new instance of the And class.
        /// </summary>
        /// <param name="restrictions">A list of restrictions.</param>
        public And(IList<Restriction> restrictions)
        {
            // The list is kept, not copied, so later changes by the caller appear in the XML; a
            // null list makes ToString throw.
            this.restrictions = restrictions;
        }

        public override string ToString()
        {
            string xml = "";

            // Sub-restrictions take precedence: the field and constant branch is reached only when
            // the list is empty, which the field constructors always leave it.
            if (restrictions.Count > 0)
            {
                // With a single sub-restriction the And element still wraps it, and the service
                // receives a one-child And.
                xml += "<t:And>";

                for(int i =0; i < restrictions.Count; i++)
                {
                    // Null entries can arrive only through the list constructor, since the
                    // fixed-count constructors drop nulls; they are skipped rather than written.
                    if (restrictions[i] != null)
                    {
                        xml += restrictions[i].ToString();
                    }
                }

                xml += "</t:And>";
            }
            else if (leftValue != null && rightValue != null)
            {
                xml += "<t:And>";
                // Field and operand order is fixed: the left field comes first, then the wrapped
                // right side, as the service schema requires.
                xml += leftValue;
                xml += "<t:FieldURIOrConstant>";
                xml += rightValue;
                xml += "</t:FieldURIOrConstant>";
                xml += "</t:And>";
            }
			
			// Returns an empty string when there are no sub-restrictions and the field
			// constructors received a null argument, so the enclosing filter gets no And element
			// at all.
			return xml;
        }
    }
}
