using System;

namespace Zenvatix.SimplSharp.Nanoleaf.Common
{
	/// <summary>
	/// Helper class to operate on ranges of objects
	/// </summary>
	/// <typeparam name="T">Anything that you wish to calculate the range for</typeparam>
	public class Range<T> where T : IComparable<T>
	{
		/// <summary>
		/// The minimum object of the range
		/// </summary>
		public T Min { get; private set; }

		/// <summary>
		/// The maximum object of the range
		/// </summary>
		public T Max { get; private set; }

		/// <summary>
		/// Creates a new range for the given min and max
		/// </summary>
		/// <param name="min">The min object</param>
		/// <param name="max">The max object</param>
		public Range(T min, T max)
		{
			// Bounds given in either order are accepted; a reversed pair is swapped, so
			// Range(6500, 1200) still gives Min 1200 and Max 6500.
			if (min.CompareTo(max) > 0)
			{
				Max = min;
				Min = max;
				return;
			}

			Min = min;
			Max = max;
		}

		/// <summary>
		/// Clamps the given value to this range
		/// </summary>
		/// <param name="value">The value to Clamp</param>
		/// <returns>The clamped value</returns>
		public T Clamp(T value)
		{
			// Values below Min return Min and values above Max return Max; equal bounds make every
			// input return that one value.
			if (value.CompareTo(Min) < 0) return Min;
			if (value.CompareTo(Max) > 0) return Max;
			return value;
		}
	}
}
