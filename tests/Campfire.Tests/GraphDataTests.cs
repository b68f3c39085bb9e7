/*
 * Checks the graphing data layer: bit-field reads, series groups merged by time, nearest-index
 * lookup, resampling, time-axis scaling, step drawing and time labels. NewSeries puts the given
 * times in channel 0 and ten times each in channel 1, so expected values follow from the inputs.
 * The view tests add readings through ULGGraphMaker.
 */
using System;
using System.Threading.Tasks;
using Telnotro.Core;
using Telnotro.Graphing;
using Xunit;

namespace Campfire.Tests
{
    public class GraphDataTests
    {
        static readonly DateTime T0 = new DateTime(2020, 1, 1, 12, 0, 0);

        static LGSeries NewSeries(params double[] times)
        {
            // NewSeries(1, 2, 3) gives channel 0 the values 1, 2, 3 and channel 1 the values 10,
            // 20, 30.
            LGSeries s = new LGSeries(2, times.Length);
            for (int i = 0; i < times.Length; i++)
            {
                s.GetChannel(0).SetValueAtIndex(i, times[i]);
                s.GetChannel(1).SetValueAtIndex(i, 10 * times[i]);
            }
            return s;
        }

        [Theory]
        [InlineData(new byte[] { 0x80, 0, 0, 0 }, 32, 0x80000000UL)]
        [InlineData(new byte[] { 0x80, 0, 0, 0, 0x01 }, 40, 0x8000000001UL)]
        [InlineData(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE }, 64, 0xFFFFFFFFFFFFFFFEUL)]
        public void WideBitFieldsKeepTheirValue(byte[] stream, byte bits, ulong expected)
        {
            // Fields are read from bit 0 with the first byte most significant, so 0x80 followed by
            // three zero bytes is 0x80000000. The 40- and 64-bit cases check that bits above the
            // low 32 are kept.
            Assert.Equal(expected, LGHelp.GetLBits(bits, 0, stream));
        }

        // Two series merged by time: the first ends at 2, the second goes on to 3.
        [Fact]
        public void MergedSeriesPastTheirEnds()
        {
            SeriesGroup g = new SeriesGroup();
            g.AddSeries(NewSeries(1, 2));
            g.AddSeries(NewSeries(1, 2, 3));

            // Index 2 lies past the first series' end, where its value reads -1, while the second
            // series gives 10 * 3.
            Assert.Equal(3, g.GetTotalPoints());
            Assert.Equal(-1d, g.GetValueAtIndex(2, 0, LGSeries.ChanTypes.CHAN_VALUE));
            Assert.Equal(30d, g.GetValueAtIndex(2, 1, LGSeries.ChanTypes.CHAN_VALUE));
            // Runs on a worker with a ten-second limit, so a lookup past every end that never
            // returns fails the test instead of hanging it.
            Task<double> past = Task.Run(() => g.GetTimeAtIndex(5));
            Assert.True(past.Wait(10000));
            Assert.Equal(-3d, past.Result);
        }

        [Theory]
        [InlineData(21, 2)]
        [InlineData(9, 1)]
        [InlineData(14, 1)]
        [InlineData(-5, 0)]
        [InlineData(35, 3)]
        public void IndexAtTimeIsTheNearestSample(double time, int expected)
        {
            int index;
            // Samples sit at 0, 10, 20 and 30, so 14 is nearest 10, and -5 and 35 clamp to the
            // first and last index.
            NewSeries(0, 10, 20, 30).GetIndexAtTime(time, out index);
            Assert.Equal(expected, index);
        }

        [Fact]
        public void ResamplingAnEmptySeriesGivesAnEmptySeries()
        {
            LGSeries s = new LGSeries(new LGSeries(2, 0), LGSeries.Intervals.INT_HOUR, LGSeries.Filters.ST_AVERAGE, 1);
            Assert.Equal(0, s.GetNumPoints());
            Assert.Empty(s.GetChannel(0).mPtA);
            Assert.Empty(s.GetChannel(1).mPtA);
        }

        [Fact]
        public void ReadingsSpanningYearsScaleToJanuary()
        {
            LGView view = ULGGraphMaker.BuildView("degF", true);
            ULGGraphMaker.AddPointToView(101, ULGHelp.DateTimeToDouble(new DateTime(2016, 12, 15)), 60, "degF", view, "", "<none>");
            ULGGraphMaker.AddPointToView(101, ULGHelp.DateTimeToDouble(new DateTime(2020, 6, 1)), 61, "degF", view, "", "<none>");
            double min, max;
            view.FindAxisType("", 0).GetRealBounds(out min, out max);
            // The readings lie years apart, so the time axis is expected to widen to whole years:
            // from the start of the first reading's year to the start of the year after the last
            // one.
            Assert.Equal(ULGHelp.DateTimeToDouble(new DateTime(2016, 1, 1)), min);
            Assert.Equal(ULGHelp.DateTimeToDouble(new DateTime(2021, 1, 1)), max);
        }

        [Fact]
        public void StepUnitReadingsAreDrawnAsSteps()
        {
            LGView view = ULGGraphMaker.BuildView("LI", true);
            for (int m = 0; m < 2; m++)
                ULGGraphMaker.AddPointToView(101, ULGHelp.DateTimeToDouble(T0.AddMinutes(m)), m, "LI", view, "", "<none>");
            Assert.True(view.GetSeriesGroup().GetSeriesAtIndex(0).mStepFlag);
        }

        [Fact]
        public void TimeLabelsRoundIntoTheMinute()
        {
            // Just under a minute past noon must round up to 12:01:00 in both formatters, with the
            // date still that of T0.
            double t = ULGHelp.DateTimeToDouble(T0) + 59.999996;
            Assert.Equal("12:01:00", ULGMarker.GetTimeString(t, "HH:mm:ss"));
            Assert.Equal(T0.ToString("MM/dd/yyyy ") + "12:01:00", ULGMarker.DateTimePartSecStr(t));
        }
    }
}
