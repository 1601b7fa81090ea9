using System;
using System.Linq;

namespace EvsaTra.Utilities
{
    internal static class ScalerUtil
    {
        private static bool configureFlag = false;
        private static readonly ushort DEVICEMIN = 100;
        private static readonly ushort DEVICEMAX = 200;
        private static readonly ushort CRESTRONMIN = 0;
        private static readonly ushort CRESTRONMAX = 65335;
        private static float DEVICEDELAYMIN = 0f;
        private static float DEVICEDELAYMAX = 340f;

        /// <summary>
        /// Configure the device delay value range in ms.
        /// </summary>
        public static void ConfigureDelay(float min, float max)
        {
            // Only the first call takes effect; later calls return without changing the delay
            // range.
            if (configureFlag)
                return; // Only allow one configuration call

            configureFlag = true;
            DEVICEDELAYMIN = min;
            DEVICEDELAYMAX = max;
        }

        /// <summary>
        /// Scale a value from an input range to an output range.
        /// </summary>
        public static T Scale<T>(T value, T inputMin, T inputMax, T outputMin, T outputMax)
        {
            // Works for any T whose arithmetic operators resolve at runtime through dynamic, so a
            // type without them fails at runtime, not compile time. For integer T the division
            // truncates, so results round toward zero. An input range with inputMin equal to
            // inputMax divides by zero.
            return (T)(((dynamic)value - (dynamic)inputMin) * ((dynamic)outputMax - (dynamic)outputMin) / ((dynamic)inputMax - (dynamic)inputMin) + (dynamic)outputMin);
        }

        /// <summary>
        /// Device value range to crestron value range.
        /// </summary>
        public static ushort ScaleToCrestron(ushort value)
        {
            // Inputs outside 100..200 are not clamped. With ushort operands the arithmetic runs in
            // int, and the final cast back to ushort wraps a negative or oversized result. For
            // example, 150 gives (50 * 65335) / 100 = 32667.
            return Scale(value, DEVICEMIN, DEVICEMAX, CRESTRONMIN, CRESTRONMAX);
        }

        /// <summary>
        /// Crestron value range to device value range.
        /// </summary>
        public static ushort ScaleToDevice(ushort value)
        {
            // For example, 32767 gives 32767 * 100 / 65335 + 100 = 150, with the fraction dropped
            // by integer division.
            return Scale(value, CRESTRONMIN, CRESTRONMAX, DEVICEMIN, DEVICEMAX);
        }

        /// <summary>
        /// Device value range to crestron value range, with null handling.
        /// </summary>
        public static ushort ScaleToCrestron(ushort? value)
        {
            // A null input maps to 0, which is not the device minimum of 100.
            return value.HasValue == false ? (ushort)0 : ScaleToCrestron(value.Value);
        }

        /// <summary>
        /// Crestron value range to device value range, with null handling.
        /// </summary>
        public static ushort ScaleToDevice(ushort? value)
        {
            return value.HasValue == false ? (ushort)0 : ScaleToDevice(value.Value);
        }

        /// <summary>
        /// Crestron value range to device delay value in ms.
        /// </summary>
        public static float ScaleDelayToDevice(ushort value)
        {
            // Both the value and the Crestron bounds are divided by 100, so the ratio is
            // unchanged. The float overload of Scale is used so the result keeps its fraction. For
            // example, 32667 maps to about 170 ms with the default 0..340 range.
            float deviceLevel = (value / 100.0f);
            float crestronMin = CRESTRONMIN / 100.0f, crestronMax = CRESTRONMAX / 100.0f;

            return Scale(deviceLevel, crestronMin, crestronMax, DEVICEDELAYMIN, DEVICEDELAYMAX);
        }



        /// <summary>
        /// Device delay value in ms to crestron value range.
        /// </summary>
        public static ushort ScaleDelayToCrestron(float value)
        {
            // This guard runs before the conversion to long, so a value above 653.35 is rejected.
            // Negative values are not rejected here.
            if (value * 100 > CRESTRONMAX)
            {
                throw new Exception($"Value is greater than the maximum value allowed for Creston float conversion. Value: {value}");
            }

            long scaledLong = (long)(value * 100);
            long delayMaxLong = (long)(DEVICEDELAYMAX * 100);
            long delayMinLong = (long)(DEVICEDELAYMIN * 100);

            // The result is cast back to ushort without clamping, so a delay outside the
            // configured range wraps. For example, 170 ms gives 17000 * 65335 / 34000 = 32667.
            return (ushort)Scale<long>(scaledLong, delayMinLong, delayMaxLong, CRESTRONMIN, CRESTRONMAX);
        }
    }
}
