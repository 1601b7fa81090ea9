/*
 * Range_ tests whether a value falls in an inclusive range that may wrap around, and MinMax tracks
 * the smallest and largest values seen inside such a range.
 */
using System;

namespace TalraTix {
    public readonly struct Range_<T> where T : IComparable<T>, IEquatable<T> {

        private readonly Func<T, bool> _in;

        public readonly T Min;
        public readonly T Max;

        public Range_(T min, T max) {
            Min = min;
            Max = max;
            // When min is greater than max, the range wraps: 22 to 2 holds 23 and 1 but not 12.
            if (min.CompareTo(Max) <= 0)
                _in = v => v.CompareTo(min) >= 0 && v.CompareTo(max) <= 0;
            else
                _in = v => v.CompareTo(min) >= 0 || v.CompareTo(max) <= 0;
        }

        public bool IsInRange(T val) => _in(val);
        /// <summary>
        /// A default-constructed Range_ has no test and reports false.
        /// </summary>
        public bool IsValid => _in != null;

        public MinMax<T> GetMinMax() => new(this);

        public override string ToString() => GetType().Name + $"({Min}-{Max})";
    }

    public class MinMax<T> where T : IComparable<T>, IEquatable<T> {

        public MinMax(T minRange, T maxRange) : this(new Range_<T>(minRange, maxRange)) { }

        public MinMax(Range_<T> range) {
            Range = range;
            Reset();
        }

        /// <summary>
        /// Min and Max are swapped so that the first value accepted sets both. With range 0 to 100,
        /// Reset leaves Min 100 and Max 0; adding 40 gives 40 to 40, and adding 70 then gives 40 to
        /// 70. Values outside the range are rejected.
        /// </summary>
        public void Reset() {
            Min = Range.Max;
            Max = Range.Min;
        }

        public bool IsValid => !Min.Equals(Range.Max);

        public bool TryAdd(T val) {
            if (Range.IsInRange(val)) {
                Min = val.CompareTo(Min) < 0 ? val : Min;
                Max = val.CompareTo(Max) > 0 ? val : Max;
                return true;
            }

            return false;
        }

        public readonly Range_<T> Range;
        public T Min;
        public T Max;

        public Range_<T> GetRange() => new Range_<T>(Min, Max);

        public override string ToString() => GetType().Name + $"({Min}-{Max})";
    }
}
