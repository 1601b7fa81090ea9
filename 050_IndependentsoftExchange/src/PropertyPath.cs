namespace Independentsoft.Exchange
{
	/// <summary>
	/// Represents the path to a property. 
	/// </summary>
	public abstract class PropertyPath
	{
		protected PropertyPath()
		{
		}
	}


	/// <summary>
	/// Represents the path to an extended property.
	/// </summary>
	public abstract class ExtendedPropertyPath : PropertyPath
	{
        /// <summary>
        /// Determines whether this path refers to the same extended property as the specified path.
        /// </summary>
		public abstract bool IsEqual(ExtendedPropertyPath propertyPath);

		protected ExtendedPropertyPath()
		{
		}
	}
}
