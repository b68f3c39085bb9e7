using System;
using System.Windows;
using System.Windows.Controls;

namespace Telnotro.Graphing
{
    class ULGHelp
    {
        /// <summary>
        /// Grey entries of LGPane's colour table (ColorTableToRGB). On screen the minor, major and
        /// super grid lines use Gray, Lt_Gray and Dk_Gray, so they darken in that order.
        /// </summary>
        public enum ColorIdx { Gray = 1, Lt_Gray = 3, Dk_Gray = 7, DkGray = 10 }

        // Base time: 1970-01-01, converted to local time
        private static DateTime rememberTheSeventies
            = (new DateTime(1970, 1, 1, 0, 0, 0)).ToLocalTime();

        /// <summary>
        /// Negative seconds clamp to the base time instead of producing earlier dates.
        /// </summary>
        public static DateTime DoubleToDateTime(double secs)
        {
            if (secs < 0.0)
                return rememberTheSeventies;
            else
            {
                // One second is 1e7 DateTime ticks, so 1.5 s becomes 15,000,000 ticks.
                return (rememberTheSeventies + new TimeSpan((long)(secs * 1e7)));
            }
        }

        public static double DateTimeToDouble(DateTime td)
        {
            // seems to return seconds, with fraction
            return (td.Subtract(rememberTheSeventies).Ticks) / 1.0e7;
        }
    }
}
