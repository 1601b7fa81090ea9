/*
 * Holds a recurrence as one pattern plus one range and converts between that and XML. The reader
 * constructor runs Parse, which maps each recognised child element name to a concrete pattern or
 * range class and hands the reader to it. ToString writes the pattern and then the range inside a
 * t:Recurrence element, each part by its own ToString. Either part may be null, in which case it
 * is left out of the output.
 */
using System.Xml;
using System;

namespace Independentsoft.Exchange
{
    /// <summary>
    /// Describes the recurrence pattern and range for a recurring item.
    /// </summary>
    public class Recurrence
    {
        private RecurrencePattern pattern;
        /// <summary>
        /// Stays null until set or parsed. ToString skips whichever part is null.
        /// </summary>
        private RecurrenceRange range;

        /// <summary>
        /// Initialize a new instance of the Recurrence object.
        /// </summary>
        public Recurrence()
        {
        }

        /// <summary>
        /// Initialize a new instance of the Recurrence object.
        /// </summary>
        /// <param name="pattern">The recurrence pattern.</param>
        public Recurrence(RecurrencePattern pattern)
        {
            this.pattern = pattern;
        }

        /// <summary>
        /// Initialize a new instance of the Recurrence object.
        /// </summary>
        /// <param name="pattern">The recurrence pattern.</param>
        /// <param name="range">The recurrence range.</param>
        public Recurrence(RecurrencePattern pattern, RecurrenceRange range)
        {
            this.pattern = pattern;
            this.range = range;
        }

        internal Recurrence(XmlTextReader reader) 
        {
            Parse(reader);
        }

        /// <summary>
        /// The reader must be at or before the Recurrence element. Each pass checks the current
        /// node against the six pattern names and the three range names, then moves forward one
        /// node.
        /// </summary>
        private void Parse(XmlTextReader reader) 
        {    
            while(true) 
            { 			
                if(reader.IsStartElement() && reader.LocalName == "RelativeYearlyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    // If more than one pattern element appears, the last one wins, since each
                    // match replaces pattern. The same holds for range below.
                    pattern = new RelativeYearlyRecurrencePattern(reader);
                }	
                else if(reader.IsStartElement() && reader.LocalName == "AbsoluteYearlyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    pattern = new AbsoluteYearlyRecurrencePattern(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "RelativeMonthlyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    pattern = new RelativeMonthlyRecurrencePattern(reader);
                }	
                else if(reader.IsStartElement() && reader.LocalName == "AbsoluteMonthlyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    pattern = new AbsoluteMonthlyRecurrencePattern(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "WeeklyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    pattern = new WeeklyRecurrencePattern(reader);
                }	
                else if(reader.IsStartElement() && reader.LocalName == "DailyRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    pattern = new DailyRecurrencePattern(reader);
                }	
				else if(reader.IsStartElement() && reader.LocalName == "NoEndRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    // Range elements share this chain with patterns, so both are found whatever
                    // order they appear in.
                    range = new NoEndRecurrenceRange(reader);
                }	
                else if(reader.IsStartElement() && reader.LocalName == "EndDateRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    range = new EndDateRecurrenceRange(reader);
                }
                else if(reader.IsStartElement() && reader.LocalName == "NumberedRecurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {			
                    range = new NumberedRecurrenceRange(reader);
                }

                // Parsing ends on the Recurrence end tag. A self-closing Recurrence returns at
                // once, because it has no end tag and no children.
                if(reader.LocalName == "Recurrence" && reader.NamespaceURI == Message.TypeNamespace)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
				        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
			    }
			
                reader.Read();
            }
        }

        /// <summary>
        /// Converts to xml string.
        /// </summary>
        public override string ToString()
        {
            // The output always opens and closes t:Recurrence. With both parts null, the result is
            // the bare pair <t:Recurrence></t:Recurrence>.
            string xml = "<t:Recurrence>";

            if (pattern != null)
            {
                // Pattern text comes first and range text second, whatever order Parse met them
                // in.
                xml += pattern.ToString();
            }

            if (range != null)
            {
                xml += range.ToString();
            }

            xml += "</t:Recurrence>";

            return xml;
        }

        /// <summary>
        /// Specifies the recurrence pattern for the recurrence.
        /// </summary>
        public RecurrencePattern Pattern
        {
            get
            {
                return pattern;
            }
            set
            {
                // There is no check here: assigning null removes the pattern from the ToString
                // output, and any RecurrencePattern subclass is accepted.
                pattern = value;
            }
        }

        /// <summary>
        /// Specifies the range of the recurrence.
        /// </summary>
        public RecurrenceRange Range
        {
            get
            {
                return range;
            }
            set
            {
                // Setting null likewise drops the range from the XML.
                range = value;
            }
        }
    }
}
