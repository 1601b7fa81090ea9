/*
 * Extension helpers that clamp int and nullable ushort values into a range and flip a 0/1 ushort
 * flag.
 */
namespace EvsaTra.Utilities
{
    public static class MathExtensions
    {
        public static int Clamp(this int value, int min, int max)
        {
            return (value < min) ? min : (value > max) ? max : value;
        }

        public static ushort Clamp(this ushort? value, ushort min, ushort max)
        {
            return (value < min) ? min : (value > max) ? max : value.Value;
        }

        public static ushort BooleanToggle(this ushort value, ushort toggleValue = 1)
        {
            // Example: 0 gives 1, 1 gives 0.
            return (ushort)((value * -1) + toggleValue);
        }
    }
}
