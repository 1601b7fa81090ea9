/*
 * Adds a lookup by extended property path to an ordinary list of extended properties.
 */
using System.Collections.Generic;
using Crestron.SimplSharp;

namespace Independentsoft.Exchange
{
    public class ExtendedPropertyList : List<ExtendedProperty>
    {
        public ExtendedProperty this[ExtendedPropertyPath propertyPath]
        {
            get
            {
                // Linear scan that skips null entries and entries without a path, and returns the
                // first IsEqual match or null.
                for (int i = 0; i < base.Count; i++)
                {
                    if (this[i] != null && this[i].PropertyPath != null && this[i].PropertyPath.IsEqual(propertyPath))
                    {
                        return this[i];
                    }
                }
                
                return null;
            }
        }
    }
}
