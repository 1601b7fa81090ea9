/*
 * Holds a task's recurrence as one pattern and one range, filled either through the public
 * constructors and properties or by the internal reader constructor, and written back out by
 * ToString. Parse walks the XML nodes of a Recurrence element in the Exchange types namespace.
 * Whenever the reader sits on a known pattern or range start element, it hands the reader to the
 * matching class, and it stops at the Recurrence end tag. ToString then writes a t:Recurrence
 * element holding whichever of the two parts is set, so reading and writing share the same two
 * fields.
 */
namespace Independentsoft.Exchange
{
    using System;
    using System.Xml;

    /// <summary>
    /// Represents a task recurrence.
    /// </summary>
    public class TaskRecurrence
    {
        /// <summary>
        /// One of the daily, weekly, monthly or yearly recurrence or regeneration pattern types;
        /// while it is null, ToString writes no pattern.
        /// </summary>
        private TaskRecurrencePattern pattern;

        /// <summary>
        /// One of the no-end, end-date or numbered ranges; while it is null, ToString leaves the
        /// range out.
        /// </summary>
        private RecurrenceRange range;           

        /// <summary>
        /// Leaves pattern and range null, so ToString yields an empty t:Recurrence element until
        /// Pattern or Range is assigned.
        /// </summary>
        public TaskRecurrence()
        {
        }

        public TaskRecurrence(TaskRecurrencePattern pattern)
        {
            this.pattern = pattern;
        }

        public TaskRecurrence(TaskRecurrencePattern pattern, RecurrenceRange range)
        {
            this.pattern = pattern;
            this.range = range;
        }

        /// <summary>
        /// The reader is expected to sit at or before the Recurrence start element; Parse advances
        /// it and leaves it on the Recurrence end tag, or on the element itself when it is
        /// self-closing.
        /// </summary>
        internal TaskRecurrence(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // Each pass tests the current node once and then advances. Every pattern branch
            // assigns the same field and every range branch likewise, so when several appear the
            // last one read replaces the earlier value.
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "RelativeYearlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new RelativeYearlyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AbsoluteYearlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new AbsoluteYearlyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "YearlyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new YearlyRegeneratingPattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "RelativeMonthlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new RelativeMonthlyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "AbsoluteMonthlyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new AbsoluteMonthlyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "MonthlyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new MonthlyRegeneratingPattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "WeeklyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new WeeklyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "WeeklyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new WeeklyRegeneratingPattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DailyRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new DailyRecurrencePattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DailyRegeneration" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.pattern = new DailyRegeneratingPattern(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "NoEndRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.range = new NoEndRecurrenceRange(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "EndDateRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.range = new EndDateRecurrenceRange(reader);
                }
                else if (reader.IsStartElement() && reader.LocalName == "NumberedRecurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    this.range = new NumberedRecurrenceRange(reader);
                }

                // This check runs after the branches above, so it sees the node the pattern or
                // range constructor left the reader on. An end tag finishes the loop, while a
                // self-closing Recurrence has no end tag and returns at once with both fields
                // still null.
                if (reader.LocalName == "Recurrence" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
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

                // Read moves to the next node in document order, stepping into child elements as
                // well as across siblings.
                reader.Read();
            }
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="Independentsoft.Exchange.TaskRecurrence"/>.
        /// </summary>
        /// <returns>A string that represents the current <see cref="Independentsoft.Exchange.TaskRecurrence"/>.</returns>
        public override string ToString()
        {
            // The t prefix is written without a namespace declaration, so the surrounding request
            // text has to declare it.
            string str = "<t:Recurrence>";

            if (this.pattern != null)
            {
                str += this.pattern.ToString();
            }

            // The pattern is always appended before the range, whatever order they were set or
            // parsed in.
            if (this.range != null)
            {
                str += this.range.ToString();
            }

            str += "</t:Recurrence>";

            return str;
        }

        /// <summary>
        /// Represents the recurrence pattern. This property is read/write.
        /// </summary>
        /// <value>The recurrence pattern.</value>
        public TaskRecurrencePattern Pattern
        {
            get
            {
                return this.pattern;
            }
            set
            {
                this.pattern = value;
            }
        }

        /// <summary>
        /// Represents the recurrence range. This property is read/write.
        /// </summary>
        /// <value>The recurrence range.</value>
        public RecurrenceRange Range
        {
            get
            {
                return this.range;
            }
            set
            {
                this.range = value;
            }
        }
    }
}
