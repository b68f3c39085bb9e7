/*
 * Builds a placeholder plot view holding one random-walk series of 20 samples that spans one day,
 * with times stored as seconds from the ULGHelp base time.
 */
using System;
using Telnotro.Graphing;

namespace Telnotro.Campfire
{
    class PlotHelp
    {
        public static LGView BuildFakeView()
        {
            LGView outView = new LGView();
            LGSeries fakeSeriesA = BuildFakeSeries(new DateTime(2004, 6, 24), new DateTime(2004, 6, 25), 20, "Pressure", "mbar");
            ULGGraphMaker.AppendSeriesToView(fakeSeriesA, outView);
 
            return outView;
        }

        public static LGSeries BuildFakeSeries(DateTime startTime, DateTime endTime, int totalPoints, string prop, string unit)
        {
            double start = ULGHelp.DateTimeToDouble(startTime);
            // The spacing is the range divided by the point count, so for one day and 20 points
            // each step is 4320 s and the last sample sits at 82080 s, one step before endTime.
            double segment = ((ULGHelp.DateTimeToDouble(endTime)) - start) / totalPoints;

            LGSeries outSeries = new LGSeries(2, totalPoints);
            SeriesChannel TimeChannel = outSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_TIME);
            SeriesChannel ValueChannel = outSeries.GetChannel((ushort)LGSeries.ChanTypes.CHAN_VALUE);
            outSeries.SetName(prop);
            outSeries.mValueAxisName = unit;
            outSeries.SetNoPointsTime(start);

            Random rand = new Random();
            // Each sample stores the current walk value before a uniform step in [-0.5, 0.5) is
            // added, so the first value also lies in that range.
            double walk = rand.NextDouble() - 0.5;

            for (int i = 0; i < totalPoints; i++)
            {
                TimeChannel.SetValueAtIndex(i, start + i * segment);
                ValueChannel.SetValueAtIndex(i, walk);
                walk += rand.NextDouble() - 0.5;

                // Introduce a couple of jumps
                switch (i)
                {
                    case 40303:
                    case 770333:
                    case 350333:
                        ValueChannel.SetValueAtIndex(i, 0.0);
                        break;
                    default: break;

                }
            }

            outSeries.CalcBaseBounds();
            return outSeries;
        }

    }
}
