using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telnotro.Graphing;

namespace Telnotro.Graphing
{
    class ULGMarker
    {
//-----------------------------------------------------------------------------
// VALUE INTERVAL FUNCTIONS
// these functions deal with values, generically represented by doubles
// that have no units
//-----------------------------------------------------------------------------

        // various ticks we will use
        // trick from the telnotro: for values, we just use scientific notation: 1e6, 1e7
        // then for times we have a static table
        public enum TickStyle
        {
            MINOR_TICKS = 0,
            MAJOR_TICKS = 1,
            SUPER_TICKS = 2
        }

        const int MAX_TICKS = 200;


        /// <summary>
        /// Returns the largest power of ten not above range times the style factor. For range 37,
        /// MAJOR gives 10, MINOR (3.7) gives 1 and SUPER (370) gives 100. A zero or negative range
        /// makes Log10 non-finite, so the result is 0 or NaN.
        /// </summary>
        public static double SmartCalcValueInterval(double minValue, double maxValue, TickStyle inStyle)
        {
            double tickValue = 1.0;

            // different ticks will give us different distances
            switch (inStyle)
            {
                case TickStyle.MINOR_TICKS: tickValue = 0.1; break;
                case TickStyle.MAJOR_TICKS: tickValue = 1; break;
                case TickStyle.SUPER_TICKS: tickValue = 10; break;
            }

            // calculate range and range*tickValue
            double range = (maxValue - minValue);

            // easy way to get interval that gives right amount of ticks
            // combines log value into power of 10 then takes floor of it
            // all time to make nice exact values
            return (Math.Pow(10,Math.Floor(Math.Log10(range*tickValue))));
        }



// this function calculates spacing between the LABELS
// (not the TICKS)
        public static double SmartCalcValueLabelInterval(double minValue, double maxValue)
        {
            double range = (maxValue - minValue);
            double tickValue;
            
            // start by just using our power of tens trick
            tickValue = Math.Pow(10,Math.Floor(Math.Log10(range)));

            // but this will give us some labels too close together
            // because range is much bigger than tickValue we try to
            // find three steps between the labels
            if ((range/tickValue) < 5.0)
            {
                // but only try to make a single halving
                // if this second one is too wide
                if ((range/(tickValue/2.0)) < 5.0)
                    tickValue /= 5.0;
                else
                    tickValue /= 2.0;
                return (tickValue);
            }

            // sometimes the tick value is too close together,
            // and we want at least 10 ticks between each label
            if ((range/tickValue) > 10.0)
            {
                // but only try to make a single doubling
                // if this second one is too wide
                if ((range/(tickValue*2.0)) > 10.0)
                    tickValue *= 5.0;
                else
                    tickValue *= 2.0;
                return (tickValue);
            }

            // the normal case
            return (tickValue);
        }



// this function takes in ticks, and return how many points on this axis
// can have ticks, each one of these ticks is set into outTicks array
        public static ushort CalcValueTicks(double minValue, double maxValue, double ticks, double[] outTicks)
        {
            // Refuse more than MAX_TICKS steps. outTicks is written once per tick with no bounds
            // check, so the caller's array must hold at least MAX_TICKS + 1 entries.
            if (((maxValue - minValue) / ticks) > MAX_TICKS)
                return 0;

            ushort pointCount = 0;

            // calculate the floor of the miminum, that always includes the glitchy shit with round
     			double val = (Math.Floor(minValue/ticks) * ticks);
            // Rounding to 10 decimals removes binary drift such as 0.30000000000000004, which
            // would otherwise misplace ticks around zero.
            RoundValue(ref val);
          
          // if ticks, are too small, then we would get into an infinite loop
          // this only fixes some occurences of the bug
          // NOT EVEN SUPER SURE IF NEEDED
          if (val < minValue)
             val += ticks;
          
          // Still below minValue after one step, so no tick can fit.
          if (val < minValue)
             return (0);
          
          RoundValue(ref val);

          // now keep going
          while (val <= maxValue)
          {
             // A null outTicks only counts the ticks.
             if (outTicks != null)
                outTicks[pointCount] = val;
             pointCount++;
             val += ticks;
             // Rounding after each step keeps accumulated error from pushing the last tick just
             // past maxValue.
             RoundValue(ref val);
          }
    
          return (pointCount);
        }


        // scales a value so that min max fit exactly, hopefully
        // assuming the CalcLabelInterval functions work we can always do this now

        public static void SmartScaleValue(ref double outMinReal, ref double outMaxReal)
        {
            // This gives a first guess
            double myInterval = SmartCalcValueLabelInterval(outMinReal, outMaxReal);

            // we round because these values have continuous range
            // so we can safely do this without effecting accuracy
            outMinReal = Math.Round((Math.Floor(outMinReal / myInterval) * myInterval), 10);
            // Min is rounded down and max up to label multiples. 3.7..41.2 with interval 5 becomes
            // 0..45.
            outMaxReal = Math.Round((Math.Ceiling(outMaxReal / myInterval) * myInterval), 10);
        }

// this function rounds a value
// used when value crosses from negative to positive and there is glitchy values
        public static void RoundValue(ref double val)
        {
            val = Math.Round(val, 10);

        }

        // these are the specific time intervals given by telnotro
        // corresponds one to one to the TI enum types below
        private static double[] TINT =
        {
            1e-10, 1e-9, 1e-8, 1e-7, 1e-6, 1e-5, 1e-4, 1e-3, 1e-2, 1e-1, // label ticks
            1e+0, 2, 5, 1e+1, 20, 60, 120, 300, 600, 1200,
            3600, 7200, 21600, 43200, 86400, 172800, 432000, 864000, 24*3600*31, 24*3600*31*2,
            24*3600*31*6, 24*3600*366, 2*24*3600*366, 5*24*3600*366, 10*24*3600*366, 20*24*3600*366, 50*24*3600*366, 1e+2*24*3600*366, 1e+3*24*3600*366

        };

// label ticks
        public enum TI
        {
            TI_01_SEC = 10,       // major interval = 1 SEC
            TI_02_SEC = 11,       // major interval = 2 SEC
            TI_05_SEC = 12,       // major interval = 5 SEC
            TI_10_SEC = 13,       // major interval = 10 SEC
            TI_20_SEC = 14,       // major interval = 20 SEC
            TI_01_MIN = 15,       // major interval = 1 MIN
            TI_02_MIN = 16,       // major interval = 2 MIN
            TI_05_MIN = 17,       // major interval = 5 MIN
            TI_10_MIN = 18,       // major interval = 10 MIN
            TI_20_MIN = 19,       // major interval = 20 MIN
            TI_01_HOR = 20,       // major interval = 1 HOUR
            TI_02_HOR = 21,       // major interval = 2 HOUR
            TI_06_HOR = 22,       // major interval = 6 HOUR
            TI_12_HOR = 23,       // major interval = 12 HOUR
            TI_01_DAY = 24,       // major interval = 1 DAY
            TI_02_DAY = 25,       // major interval = 2 DAY
            TI_05_DAY = 26,       // major interval = 5 DAY
            TI_10_DAY = 27,       // major interval = 10 DAY
            TI_01_MON = 28,       // major interval = 1 MON
            TI_02_MON = 29,       // major interval = 2 MON
            TI_06_MON = 30,       // major interval = 6 MON
            TI_01_YER = 31,       // major interval = 1 YER
            TI_02_YER = 32,       // major interval = 2 YER
            TI_05_YER = 33,       // major interval = 5 YER
            TI_10_YER = 34,       // major interval = 10 YER
            TI_20_YER = 35,       // major interval = 20 YER
            TI_50_YER = 36,       // major interval = 50 YER
            TI_100_YER = 37,      // major interval = 100 YERs
            TI_1000_YER = 38,     // major interval = 1000 YERs
            TI_MAX = 39
        }


//-----------------------------------------------------------------------------
// TIME INTERVAL FUNCTIONS
// There's two types: the first calculates the space between the ticks
//                    and the second calculates the space between the labels
//-----------------------------------------------------------------------------

// this function finds the space between the ticks in a time series, i.e. it
// must run in increments less than 1/3 of the total time in the axis
        public static double SmartCalcTimeInterval(double minValue, double maxValue, TickStyle inStyle)
        {
            ushort index;
            double myInterval = 36.0;

            // Find out how small we can go, based on the range we are viewing
            // and the smallest interval we are allows to use for MINOR TICKS

            for (index = (ushort)TI.TI_1000_YER; index > (ushort)TI.TI_01_SEC; index--)
            {
                // Range 86400: 43200 fits only twice, 21600 fits four times, so index 22 (6 h)
                // wins.
                if (((maxValue - minValue) / TINT[index]) >= 3.0)
                    // we have a winner, this is the smallest possible
                    break;
            }

            myInterval = TINT[index];

            // unless index has bottomed out at 1 second, we can now snap to
            // major and super ticks if we need to
            if (index == (ushort)TI.TI_01_SEC)
            {
                // REALLY? A pain in the ass, the special case
                return (SmartCalcValueInterval(minValue, maxValue, inStyle));
            }

            if (inStyle == TickStyle.MAJOR_TICKS)
            {
                myInterval = TINT[index];
                return (myInterval);
            }

            if (inStyle == TickStyle.SUPER_TICKS)
            {
                // Super ticks use the next coarser calendar unit above the major step.
                switch ((TI)index)
                {
                    case TI.TI_01_SEC:
                    case TI.TI_02_SEC:
                    case TI.TI_05_SEC:
                    case TI.TI_10_SEC:
                    case TI.TI_20_SEC:
                        return (TINT[(ushort)TI.TI_01_MIN]);

                    case TI.TI_01_MIN:
                    case TI.TI_02_MIN:
                    case TI.TI_05_MIN:
                    case TI.TI_10_MIN:
                    case TI.TI_20_MIN:
                        return (TINT[(ushort)TI.TI_01_HOR]);

                    case TI.TI_01_HOR:
                    case TI.TI_02_HOR:
                    case TI.TI_06_HOR:
                    case TI.TI_12_HOR:
                        return (TINT[(ushort)TI.TI_01_DAY]);

                    case TI.TI_01_DAY:
                    case TI.TI_02_DAY:
                    case TI.TI_05_DAY:
                    case TI.TI_10_DAY:
                        return TINT[(ushort)TI.TI_01_MON];

                    case TI.TI_01_MON:
                    case TI.TI_02_MON:
                    case TI.TI_06_MON:
                        return TINT[(ushort)TI.TI_01_YER];

                    case TI.TI_01_YER:
                    case TI.TI_02_YER:
                    case TI.TI_05_YER:
                    case TI.TI_10_YER:
                    case TI.TI_20_YER:
                    case TI.TI_50_YER:
                        return TINT[(ushort)TI.TI_100_YER];

                    case TI.TI_1000_YER:
                    default:
                        return TINT[(ushort)TI.TI_1000_YER];
                }
            }

            // sub-ticks == minor ticks
            if (inStyle == TickStyle.MINOR_TICKS)
            {
                // Minor ticks subdivide the major step into a smaller calendar unit.
                switch ((TI)index)
                {
                    case TI.TI_01_SEC:
                    case TI.TI_02_SEC:
                    case TI.TI_05_SEC:
                    case TI.TI_10_SEC:
                    case TI.TI_20_SEC:
                        return (TINT[(ushort)TI.TI_01_SEC]);

                    case TI.TI_01_MIN:
                        return (TINT[(ushort)TI.TI_05_SEC]);

                    case TI.TI_02_MIN:
                    case TI.TI_05_MIN:
                    case TI.TI_10_MIN:
                    case TI.TI_20_MIN:
                        return (TINT[(ushort)TI.TI_01_MIN]);

                    case TI.TI_01_HOR:
                        return (TINT[(ushort)TI.TI_05_MIN]);

                    case TI.TI_02_HOR:
                    case TI.TI_06_HOR:
                    case TI.TI_12_HOR:
                        return (TINT[(ushort)TI.TI_01_HOR]);

                    case TI.TI_01_DAY:
                        return (TINT[(ushort)TI.TI_12_HOR]);

                    case TI.TI_02_DAY:
                    case TI.TI_05_DAY:
                    case TI.TI_10_DAY:
                        return (TINT[(ushort)TI.TI_01_DAY]);

                    case TI.TI_01_MON:
                        return (TINT[(ushort)TI.TI_05_DAY]);

                    case TI.TI_02_MON:
                    case TI.TI_06_MON:
                    case TI.TI_01_YER:
                        return (TINT[(ushort)TI.TI_01_MON]);

                    case TI.TI_02_YER:
                    case TI.TI_05_YER:
                    case TI.TI_10_YER:
                        return (TINT[(ushort)TI.TI_01_YER]);

                    case TI.TI_20_YER:
                    case TI.TI_50_YER:
                        return (TINT[(ushort)TI.TI_05_YER]);

                    case TI.TI_100_YER:
                        return (TINT[(ushort)TI.TI_10_YER]);

                    default:
                        return (TINT[(ushort)TI.TI_100_YER]);
                }
            }

			// Reached only for a TickStyle value outside the enum.
			return 0;
        }


        // this function finds the space between the labels in a time series
        public static double SmartCalcTimeLabelInterval(double minValue, double maxValue)
        {
            ushort index;

            // try to find the proper value... print em out
            for (index = (ushort)TI.TI_1000_YER; index > (ushort)TI.TI_01_SEC; index--)
            {
                // Same search as for ticks, but returns directly. Ranges under 3 s fall through to
                // value intervals.
                if (((maxValue - minValue) / TINT[index]) >= 3.0)
                    // we have a winner
                    return (TINT[index]);
            }

            // no time small enough, still use values
            return (SmartCalcValueLabelInterval(minValue, maxValue));
        }

        // this function takes in ticks, and return how many points on this axis
        // can have ticks, each one of these ticks is put into outticks array
        // this function trys to sanitize times so that everything lines right
        public static ushort CalcTimeTicks(double minValue, double maxValue, double ticks, double[] outTicks, bool inCustom)
        {
            double val;
            ushort pointCount = 0;

            if (((maxValue - minValue) / ticks) > MAX_TICKS)
                return (0);

            // Sub-second steps use plain arithmetic, because calendar snapping needs at least one
            // second.
            if (ticks < TINT[(ushort)TI.TI_01_SEC])
            {
                // Custom axes start exactly at minValue rather than at a multiple of ticks.
                if (inCustom)
                    val = minValue;
                else
                    val = (Math.Floor(minValue / ticks) * ticks);
                RoundTime(ref val);

                if (val < minValue)
                    val += ticks;

                if (val < minValue)
                    return (0);

                RoundTime(ref val);
                while (val <= maxValue)
                {
                    if (outTicks != null)
                        outTicks[pointCount] = val;
                    pointCount++;
                    val += ticks;
                    RoundTime(ref val);
                }
                return (pointCount);
            }

            // First point is the floor of the minValue or 0.0 if someting fucked up
            if (inCustom)
                val = minValue;
            else
                val = GetTimeFloor(minValue, ticks);

            // GetTimeFloor returns 0 to signal failure, so no ticks are produced.
            if (val == 0.0)
                return (pointCount);

            RoundTime(ref val);
            // The 0.0001 tolerance lets a tick that lands on maxValue after rounding still count.
            while (val <= (maxValue + 0.0001))
            {
                // The snapped start can precede minValue; such ticks are stepped over but not
                // stored.
                if ((val >= (minValue)) && (val <= (maxValue + 0.0001)))
                {
                    if (outTicks != null)
                        outTicks[pointCount] = val;
                    pointCount++;
                }

                if (inCustom)
                {
                    val += ticks;
                }
                else
                {
                    // Non-custom steps re-snap every tick, so month ticks land on month starts
                    // even though the table month is 31 days. Jan 1 + 31 days = Feb 1; Feb 1 + 31
                    // days = Mar 4, which snaps back to Mar 1.
                    double temp = GetTimeFloor((val + ticks), ticks);
                    // Stop when snapping fails.
                    if (temp == 0.0)
                        return (pointCount);

                    if (val > temp)
                    {
                        val = val - 0.0;
                        temp = GetTimeFloor((val + ticks), ticks);
                    }

                    val = temp;
                }
                RoundTime(ref val);
            }

            return (pointCount);
        }



        /// <summary>
        /// Widens the range outward to label boundaries.
        /// </summary>
        public static void SmartScaleTime(ref double outMinReal, ref double outMaxReal)
        {
            // This gives a first guess
            double myInterval = SmartCalcTimeLabelInterval(outMinReal, outMaxReal);

            // Below one second, round the same way as plain values.
            if (myInterval < TINT[(ushort)TI.TI_01_SEC])
            {
                outMinReal = Math.Round((Math.Floor(outMinReal / myInterval) * myInterval), 10);
                outMaxReal = Math.Round((Math.Ceiling(outMaxReal / myInterval) * myInterval), 10);
                return;
            }

            // A zero result means snapping failed, so that end is left unchanged.
            if (GetTimeFloor(outMinReal, myInterval) != 0.0)
                outMinReal = GetTimeFloor(outMinReal, myInterval);

            // Adding one interval before flooring moves max up to the boundary at or past it.
            if (GetTimeFloor((outMaxReal + myInterval), myInterval) != 0.0)
                outMaxReal = GetTimeFloor((outMaxReal + myInterval), myInterval);
            return;
        }

        public static double GetTimeFloor(double inMinReal, double interval)
        {
            // Sub-second intervals cannot be snapped; 0 signals failure to callers.
            if (interval < TINT[(ushort)TI.TI_01_SEC])
                return (0.0);

            double TimeDouble;
            DateTime startDate, time;
            double wholeSecs, partSecs;


            // The fractional second is dropped; snapping works on whole seconds.
            DateTimePartSec(inMinReal, out wholeSecs, out partSecs);
            startDate = ULGHelp.DoubleToDateTime(wholeSecs);
            if (startDate == DateTime.MinValue)
                return (0.0);
            time = startDate;

            // To fit exactly into how the realtime axis use to work we take the floor to the
            if (interval > TINT[(ushort)TI.TI_01_MIN])
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    time.Hour,
                    time.Minute,
                    0);

            if (interval > TINT[(ushort)TI.TI_01_HOR])
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    time.Hour,
                    0,
                    0);

            if (interval > TINT[(ushort)TI.TI_01_DAY])
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    0,
                    0,
                    0);

            if (interval > TINT[(ushort)TI.TI_01_MON])
                time = new DateTime(
                    time.Year,
                    time.Month,
                    1,
                    0,
                    0,
                    0);

            if (interval > TINT[(ushort)TI.TI_01_YER])
                time = new DateTime(
                    time.Year,
                    1,
                    1,
                    0,
                    0,
                    0);

            // Smartly snap to eachother
            if ((interval >= TINT[(ushort)TI.TI_01_SEC]) && (interval <= TINT[(ushort)TI.TI_01_MIN]))
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    time.Hour,
                    time.Minute,
                    (time.Second - (time.Second % (int)(interval / TINT[(ushort)TI.TI_01_SEC]))));
            else if ((interval >= TINT[(ushort)TI.TI_01_MIN]) && (interval <= TINT[(ushort)TI.TI_01_HOR]))
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    time.Hour,
                    (time.Minute - (time.Minute % (int)(interval / TINT[(ushort)TI.TI_01_MIN]))),
                    time.Second);
            else if ((interval >= TINT[(ushort)TI.TI_01_HOR]) && (interval <= TINT[(ushort)TI.TI_01_DAY]))
                time = new DateTime(
                    time.Year,
                    time.Month,
                    time.Day,
                    (time.Hour - (time.Hour % (int)(interval / TINT[(ushort)TI.TI_01_HOR]))),
                    time.Minute,
                    time.Second);
            else if ((interval >= TINT[(ushort)TI.TI_01_DAY]) && (interval <= TINT[(ushort)TI.TI_01_MON]))
                time = new DateTime(
                    time.Year,
                    time.Month,
                    (1 + (((time.Day - 1) / (int)(interval / TINT[(ushort)TI.TI_01_DAY])) * (int)(interval / TINT[(ushort)TI.TI_01_DAY]))),
                    time.Hour,
                    time.Minute,
                    time.Second);
            else if ((interval >= TINT[(ushort)TI.TI_01_MON]) && (interval <= TINT[(ushort)TI.TI_01_YER]))
                time = new DateTime(
                    time.Year,
                    (1 + (((time.Month - 1) / (int)Math.Round(interval / TINT[(ushort)TI.TI_01_MON])) * (int)Math.Round(interval / TINT[(ushort)TI.TI_01_MON]))),
                    time.Day,
                    time.Hour,
                    time.Minute,
                    time.Second);
            else if ((interval >= TINT[(ushort)TI.TI_01_YER]) && (interval <= TINT[(ushort)TI.TI_1000_YER]))
                time = new DateTime(
                    (time.Year - (time.Year % (int)(interval / TINT[(ushort)TI.TI_01_YER]))),
                    time.Month,
                    time.Day,
                    time.Hour,
                    time.Minute,
                    time.Second);
            else
                return 0.0;

            // -1 is treated as a failed conversion.
            if ((TimeDouble = ULGHelp.DateTimeToDouble(time)) == -1.0)
                return 0.0;

            return (TimeDouble);
        }

//----------------------------
// These parts deal with time
//----------------------------

        // TIME STRINGS - these are the strings which are passed to the log
        // when printing time series information
        public static string sTimeFormatHMS = "HH:mm:ss";
        public static string sTimeFormatS = "ss";
        public static string sTimeFormatMS = "mm:ss";
        public static string sTimeFormatHM = "HH:mm";

        // DATE STRINGS
        public static string sDateFormatMD = "MM/dd";
        public static string sDateFormatMDY = "MM/dd/yyyy";
        public static string sDateFormatMY = "MM/yyyy";
        public static string sDateFormatY = "yyyy";

        // Full time format, without seconds extra added if no MS
        public static string sDateTimeFormat = "MM/dd/yyyy HH:mm:ss";


        public static char sDecSep = '.';

        /// <summary>
        /// Chooses the label format from the range. Over about 11 years shows the year only; over
        /// 11 months, month/year; over 32 days, the full date; over 72 hours, month/day; over 61
        /// minutes, H:M:S; over 61 seconds, M:S; otherwise seconds only.
        /// </summary>
        public static string GetTimeFormatString(double inMinTime, double inMaxTime)
        {
            // handle large numbers of years 
            string formatStr;
            double myRange = inMaxTime - inMinTime;

            if (myRange > (TINT[(ushort)TI.TI_01_YER] * 11.0))
                formatStr = sDateFormatY;
            else if (myRange > (TINT[(ushort)TI.TI_01_MON] * 11.0))
                formatStr = sDateFormatMY;
            else if (myRange > (TINT[(ushort)TI.TI_01_DAY] * 32.0))
                formatStr = sDateFormatMDY;
            else if (myRange > (TINT[(ushort)TI.TI_01_HOR] * 72.0))
                formatStr = sDateFormatMD;
            else if (myRange > (TINT[(ushort)TI.TI_01_MIN] * 61.0))
                formatStr = sTimeFormatHMS;
            else if (myRange > (TINT[(ushort)TI.TI_01_SEC] * 61.0))
                formatStr = sTimeFormatMS;
            else
                formatStr = sTimeFormatS;
            return (formatStr);
        }


        public static string GetTimeString(double inTime, string inFormat)
        {
            string retStr;
            double wholeSecs, partSecs;
            double insec; // in seconds
            DateTime time;

            // Rounding before the split lets a fraction that rounds up to a whole second carry
            // into the minute.
            RoundTime(ref inTime);
            DateTimePartSec(inTime, out wholeSecs, out partSecs);
            time = ULGHelp.DoubleToDateTime(wholeSecs);

            retStr = inFormat;
            // Only formats ending in "ss" take the fractional-seconds path.
            if (retStr.EndsWith("ss"))
            {
                // HACK PROBLEM FIXED: 06/19/2006
                // Don't use a DateTime object to print out seconds, because for some reason it truncates
                // the number rather then rounding: 30.501 -> 30, WHY? No way of knowing

                // store the seconds in a double
                double secs = (double)(((long)wholeSecs) % 60);
                RoundTime(ref partSecs);
                double msecs = partSecs;
                insec = secs + msecs;

                // The time was rounded before the split, so the fraction stays below 1.
                if (insec >= 60.0) throw new Exception("Internal Error: Too many seconds");

                string servStr;
                if (insec >= 10.0)
                    servStr = string.Format("{0}", (GetValueString(insec)));
                else
                    servStr = string.Format("0{0}", (GetValueString(insec)));

                if (retStr != "ss")
                {
                    retStr = retStr.Remove(retStr.Length - 2, 2); // remove the ss

                    // The remaining pattern ends with its separator, e.g. "HH:mm:" followed by
                    // "05.25".
                    return (string.Format("{0}{1}", time.ToString(retStr), servStr));
                }
                else // just the seconds
                    return (string.Format("{0}", servStr));
            }

            return (time.ToString(retStr));
        }

        // FORMAT: MM/DD/YYYY HH:MM:SS
        // used for the ToolTip on the graphing setting screen
        public static string DateTimePartSecStr(double inTime)
        {
            string retStr;
            double wholeSecs, partSecs;
            double insec;      // in seconds
            DateTime time;

            RoundTime(ref inTime);
            DateTimePartSec(inTime, out wholeSecs, out partSecs);
            time = ULGHelp.DoubleToDateTime(wholeSecs);

            retStr = sDateTimeFormat;
            if (retStr.EndsWith("ss"))
            {
                RoundTime(ref partSecs);
                insec = wholeSecs % 60 + partSecs;

                if (insec >= 60.0) throw new Exception("Internal Error: Too many seconds");

                string servStr;
                if (insec >= 10.0)
                    servStr = string.Format("{0}", (GetValueString(insec)));
                else
                    servStr = string.Format("0{0}", (GetValueString(insec)));

                // remove the "ss" and realign it without the left over zero
                if (retStr != "ss")
                {
                    retStr = retStr.Remove(retStr.Length - 2, 2); // remove the ss

                    return (string.Format("{0}{1}", time.ToString(retStr), servStr));
                }
                else // just the seconds
                    return (string.Format("{0}", servStr));
            }

            return (time.ToString(retStr));
        }


        // take seconds (as double) put in two parts,
        // seconds and fractional seconds (as double)
        public static void DateTimePartSec(double inTime, out double outSeconds, out double outPartSec)
        {
            // Floor keeps the fraction non-negative for negative times: -1.25 splits into -2 and
            // 0.75.
            outSeconds = Math.Floor(inTime);
            outPartSec = inTime - outSeconds;

            if (outPartSec < 0.0)
                throw new Exception("Internal Error: Splitting Partial Seconds Failed");
        }


        public static string DateTimeStr(double inTime)
        {
            string retStr;

            retStr = (ULGHelp.DoubleToDateTime(inTime)).ToString(sDateTimeFormat);

            return retStr;
        }

        // Decimal seperator is different in the Eurpoean world
        // always use this function when setting double value strings
        public static void ReplaceSeparator(ref string ioStr)
        {
            // sDecSep is '.', so this changes nothing unless that field is reassigned.
            ioStr = ioStr.Replace('.', sDecSep);
        }

        // maximum precision
        // used to cram as many digits as possible into text boxes
        public static string GetValueString(double inValue)
        {
            // G7 keeps up to seven significant digits: 3.14159265 becomes "3.141593".
            string str = inValue.ToString("G7");

            ReplaceSeparator(ref str);
            return (str);
        }

        // rounds a time value to five decimal places
        public static void RoundTime(ref double val)
        {
            // Five decimals is a 10 µs resolution.
            val = Math.Round(val, 5);
        }
    }
}
