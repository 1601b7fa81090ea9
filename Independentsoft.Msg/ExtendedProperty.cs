// ExtendedProperty and its tags (ExtendedPropertyId, ExtendedPropertyName):
// a named property of a message and its value.
using System;

namespace Independentsoft.Msg
{
    /// <summary>
    /// Identifies a property by a GUID plus, in the derived tags, either a numeric Id or a Name;
    /// Type says which kind of value it holds.
    /// </summary>
    public abstract class ExtendedPropertyTag
    {
        public byte[] Guid { get; set; }
        public PropertyType Type { get; set; }
    }

    public class ExtendedPropertyId : ExtendedPropertyTag
    {
        public int Id { get; set; }
    }

    public class ExtendedPropertyName : ExtendedPropertyTag
    {
        public string Name { get; set; }
    }

    public class ExtendedProperty
    {
        public ExtendedProperty(ExtendedPropertyTag tag, object value) { Tag = tag; Value = value; }
        /// <summary>
        /// The typed overloads only box the value and forward it. Overload resolution picks the
        /// closest one, so a float is stored as a double and a byte as a short.
        /// </summary>
        public ExtendedProperty(ExtendedPropertyTag tag, bool value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, short value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, int value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, long value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, double value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, DateTime value) : this(tag, (object)value) { }
        public ExtendedProperty(ExtendedPropertyTag tag, string value) : this(tag, (object)value) { }
        public ExtendedPropertyTag Tag { get; private set; }
        /// <summary>
        /// Tag and Value are fixed once constructed.
        /// </summary>
        public object Value { get; private set; }
    }
}
