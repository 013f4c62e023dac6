/*
 * Formats a TimeSpan with its standard text, cutting fractional seconds to milliseconds.
 */
using System;

namespace Assets.Scripts.Extensions
{
    public static class TimeSpanExtensions
    {
        public static string ToLocalizedString(this TimeSpan ts)
        {
            

            string str;
            if (ts.Ticks % TimeSpan.TicksPerSecond != 0)
            {
                str = ts.ToString();
                // The fraction prints with seven digits; dropping four keeps three, so
                // 00:01:05.1234567 becomes 00:01:05.123.
                str = str.Substring(0, str.Length - 4);
            }
            else
            {
                str = ts.ToString();
            }
            return str;
        }
    }
}
