/*
 * Appends numbers to a StringBuilder digit by digit, so per-frame HUD text built in
 * HelperMethods.universalStringBuilder makes no new strings.
 */
using System.Text;

namespace CynoNix
{
    /// <summary>
    /// Two Concat overloads write an int, or a float rounded to a number of places, into a
    /// StringBuilder one char at a time. The float overload reuses the int one for its whole part.
    /// </summary>
    public static class StringBuilderExtensions
    {
        public static StringBuilder Concat(this StringBuilder builder, int value)
        {
            if (value < 0)
            {
                builder.Append('-');
                value = -value;
            }
            // divisor grows to the largest power of ten not above value. For example, 4072 gives
            // 1000, and 0 keeps 1 so that a single '0' is written.
            int divisor = 1;
            while (value / divisor >= 10)
            {
                divisor *= 10;
            }
            while (divisor > 0)
            {
                builder.Append((char)('0' + value / divisor % 10));
                divisor /= 10;
            }
            return builder;
        }

        /// <summary>
        /// Rounds to decimalPlaces digits after the point, e.g. 12.5 with 2 gives "12.50".
        /// </summary>
        public static StringBuilder Concat(this StringBuilder builder, float value, uint decimalPlaces)
        {
            if (value < 0)
            {
                builder.Append('-');
                value = -value;
            }
            int scale = 1;
            for (uint i = 0; i < decimalPlaces; i++)
            {
                scale *= 10;
            }
            // Rounding after scaling can carry into the whole part: 1.996 with 2 places becomes
            // 200, which is written as 2.00.
            long scaled = (long)System.Math.Round(value * scale);
            Concat(builder, (int)(scaled / scale));
            if (decimalPlaces > 0)
            {
                builder.Append('.');
                int fraction = (int)(scaled % scale);
                // Leading zeros of the fraction are kept. For 3.05, fraction is 5 and digit steps
                // through 10 then 1, writing 0 then 5.
                for (int digit = scale / 10; digit > 0; digit /= 10)
                {
                    builder.Append((char)('0' + fraction / digit % 10));
                }
            }
            return builder;
        }
    }
}
