/*
 * Holds a time series as two parallel channels of doubles: time samples in channel 0 and values in
 * channel 1. The constructors fill the series from counts, from another series, or by resampling
 * another series into evenly spaced time buckets with one of the Filters reductions.
 * InitSeriesChannelData allocates the channels and binds the shortcut arrays x and y to them, and
 * CalcBaseBounds then sets the visible window xmin..ymax from the data. Drawing narrows the index
 * range with FindVisibleLimits, trims each segment to the window with Clip2D, and maps real values
 * to pixels inside mBorder with PixX/PixY. Mouse lookups go back through RealX/RealY and
 * FindNearestPoint. Every binary search here assumes x is sorted in ascending time order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Resources;


namespace Telnotro.Graphing
{
	[Serializable()]
	internal class LGSeries : LGPane
	{
		/// <summary>
		/// NUM_CHANNELS is the channel count at which InitSeriesChannelData binds x and y, and it
		/// also sets the size of mAxis.
		/// </summary>
		enum Channels
		{
			 NUM_CHANNELS = 2
		};

		/// <summary>
		/// These values are used directly as array indexes: CHAN_TIME is 0 and CHAN_VALUE is 1,
		/// both in mChannelAP and in mAxis.
		/// </summary>
		internal enum ChanTypes
		{
			 CHAN_TIME,
			 CHAN_VALUE
		};

		/// <summary>
		/// Chooses how the resampling constructor reduces the samples in each time bucket to one
		/// output value.
		/// </summary>
		public enum Filters
		{
			 ST_MAXIMUM,
			 ST_MINIMUM,
			 ST_AVERAGE,
			 ST_PERCENT_ON,
			 ST_PERCENT_OFF,
			 ST_TIME_ON,
			 ST_TIME_OFF,
			 ST_STATE_CHANGES,
			 ST_1TO0_CHANGES,
			 ST_0TO1_CHANGES,
			 ST_SUM,
			 ST_EVENT_COUNT
		};

		/// <summary>
		/// The bucket unit for resampling; the constructor turns it into a width of 86400, 3600, 60
		/// or 1 time units, multiplied by the caller's multiplier.
		/// </summary>
		public enum Intervals
		{
			 INT_DAY,           // enumInterval
			 INT_HOUR,
			 INT_MINUTE,
			 INT_SECOND,
		};

		/// <summary>
		/// Each member indexes the SpecialCase array, and NUM_CASES gives that array its length.
		/// </summary>
		public enum SpecialCases
		{
			SC_IS_STATE = 0,
			SC_IS_EVENT = 1,
			SC_HAS_ALARMS = 2,
			SC_NAMED_EVENT = 3,
			NUM_CASES = 4
		}
		/// <summary>
		/// InitSeriesChannelData clears these flags, so both copying constructors copy them only
		/// after that call.
		/// </summary>
		public bool[] SpecialCase = new bool[(int)SpecialCases.NUM_CASES];



		/// <summary>
		/// The visible window in real units, read by PixX/PixY, ClipPoint, Clip2D and
		/// FindVisibleLimits; SetRealBounds keeps each min strictly below its max so the pixel
		/// mappings never divide by zero.
		/// </summary>
		protected double xmin, ymin, xmax, ymax;
		/// <summary>
		/// The full data extent as last set through SetRealBaseBounds, normally from
		/// CalcBaseBounds.
		/// </summary>
		protected double baseXmin, baseYmin, baseXmax, baseYmax;

		protected string mLabel = "<none>";
		/// <summary>
		/// The x origin CalcBaseBounds uses when the series has no points, giving a one-unit-wide
		/// window that starts here.
		/// </summary>
		protected double mNoPointsTime;

		protected int mNumPoints;
		protected ushort mNumChannels;
		protected SeriesChannel[] mChannelAP;
		/// <summary>
		/// x and y alias the mPtA arrays of the time and value channels, so anything written
		/// through mChannelAP is visible at once through x and y.
		/// </summary>
		protected double[] x;

		//These are shortcut arrays to self allocated arrays
		protected double[] y;
		/// <summary>
		/// One axis per channel, indexed by ChanTypes; DrawInit sets both entries to null.
		/// </summary>
		protected LGAxis[] mAxis = new LGAxis[(int)Channels.NUM_CHANNELS];

		public   bool mIntersect;
		public   string mValueAxisName;

		public   double mAlarmHigh, mAlarmLow;
		public   bool mAlarmsFlag;

		public   LG.PointType mPointType;
		public   bool mPointIndicator;
		protected bool mPointsFlag;
		public   bool mLinesFlag;
		public   bool mStepFlag;
		/// <summary>
		/// Must be a valid index into x and y whenever mPointIndicator is set, because the
		/// indicator drawing indexes with it directly.
		/// </summary>
		public   int mSelectedPoint;

		/// <summary>
		/// The minimum horizontal pixel gap between point markers while lines are shown; 0 turns
		/// spacing off and every point gets a marker.
		/// </summary>
		public   ushort mPointSpacing;
		public   LGRealPoint mIntersectPt;


        public int mEventCode;

		/// <summary>
		/// The counts must be set before InitSeriesChannelData, which sizes every channel from
		/// mNumPoints; bounds are not computed here.
		/// </summary>
		public LGSeries(ushort inNumChannels, int inNumPoints) : base()		// constructor
		{
			mNumChannels = inNumChannels;
			mNumPoints = inNumPoints;
			InitSeriesChannelData();
			DrawInit();
		}

		/// <summary>
		/// Allocates fresh channels of the same size and copies each time and value sample into
		/// them. Display settings come from DrawInit, not from the source. The axis object is not
		/// copied, only its name, so the source must have a value axis assigned.
		/// </summary>
		public LGSeries(LGSeries srcSeries) : base()	// Copy constructor
		{
			int i;

			mNumChannels = srcSeries.mNumChannels;
			mNumPoints = srcSeries.mNumPoints;
			InitSeriesChannelData();
			DrawInit();

			for(i=0; i<GetNumPoints(); i++)
			{
				// Only the two standard channels are copied, even though mNumChannels is taken
				// from the source.
				mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[i] = srcSeries.mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[i];
				mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[i] = srcSeries.mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[i];

			}
			SetNoPointsTime(srcSeries.GetNoPointsTime());

			// This copy has to come after InitSeriesChannelData, which clears every SpecialCase
			// flag.
			for(i = 0; i < (int)SpecialCases.NUM_CASES; i++)
				SpecialCase[i] = srcSeries.SpecialCase[i];

			CalcBaseBounds();
			
			SetName(string.Format("Copy of {0}", srcSeries.GetName()));

			mValueAxisName = srcSeries.GetAxis(ChanTypes.CHAN_VALUE).GetName();
  		}


		/// <summary>
		/// Resamples srcSeries into buckets of width multiple, starting at a bucket boundary
		/// aligned below the first sample. One pass counts the buckets to size the arrays, and a
		/// second pass fills one value per bucket with the chosen filter. Example: INT_MINUTE with
		/// multiplier 15 gives multiple = 900.
		/// </summary>
		public LGSeries(LGSeries srcSeries, Intervals inEnumInt, Filters inSamplingType, ushort inMultiplier) : base()
		{
			int i;
			mNumChannels = srcSeries.mNumChannels;

			double multiple = 0.0;

			switch(inEnumInt)
			{
				case Intervals.INT_DAY: multiple = 86400d * inMultiplier; break;
				case Intervals.INT_HOUR: multiple = 3600d * inMultiplier; break;
				case Intervals.INT_MINUTE: multiple = 60d * inMultiplier; break;
				case Intervals.INT_SECOND: multiple = 1d * inMultiplier; break;
			}

			double dateTimeTime;
			double dateTimeTimeOrig;
			double fractionSec;
			DateTime firstBucket, dateTimeOrig;

			DrawInit();

			SetNoPointsTime(srcSeries.GetNoPointsTime());

			if(srcSeries.GetNumPoints() > 0)
			{
				int bucketCount = 0;
				int srcPtCount = 0;

				dateTimeTimeOrig = srcSeries.GetTimeAtIndex(0);

				// Only the first sample's time, passed through DateTimePartSec, decides where the
				// bucket grid starts.
				ULGMarker.DateTimePartSec(dateTimeTimeOrig, out dateTimeTimeOrig, out fractionSec);	

				dateTimeOrig = ULGHelp.DoubleToDateTime(dateTimeTimeOrig);

				firstBucket = dateTimeOrig;

				// The alignment branch depends on the width in multiple, not on inEnumInt. Day
				// example: day 17 with multiplier 7 gives 1+16/7*7 = 15. Hour example: 13:xx with
				// multiplier 4 gives 12:00. INT_HOUR with multiplier 48 gives 172800 and so takes
				// the day branch, aligning to 1+(d-1)/48*48 = day 1.
				if(multiple >= 86400)
					//Day filtering
					firstBucket = new DateTime( firstBucket.Year, firstBucket.Month, 
						1+(firstBucket.Day - 1)/inMultiplier*inMultiplier, 0, 0, 0);
				else if(multiple >= 3600)
					//Hour filtering
					firstBucket = new DateTime( firstBucket.Year, firstBucket.Month, 
						firstBucket.Day, firstBucket.Hour - firstBucket.Hour%inMultiplier, 0, 0);
				else if(multiple >= 60)
					//Minute filtering
					firstBucket = new DateTime( firstBucket.Year, firstBucket.Month, 
						firstBucket.Day, firstBucket.Hour, firstBucket.Minute - firstBucket.Minute%inMultiplier, 0);
				else
					//Second filtering
					firstBucket = new DateTime( firstBucket.Year, firstBucket.Month, 
						firstBucket.Day, firstBucket.Hour,
						firstBucket.Minute, firstBucket.Second - firstBucket.Second%inMultiplier);

				dateTimeTime = ULGHelp.DateTimeToDouble(firstBucket); 


				// Find the number of intervals for memory allocation
				bucketCount = 0;
				srcPtCount = 0;
				// Each outer pass takes the samples before the current bucket end and counts one
				// bucket, even when no sample falls inside it. Example: times 0, 5, 25 with width
				// 10 take 2, 0 and 1 samples, giving 3 buckets, and dateTimeTime ends at 30.
				while(srcPtCount < srcSeries.GetNumPoints())
				{
					while(srcPtCount < srcSeries.GetNumPoints() && 
						srcSeries.GetTimeAtIndex(srcPtCount) < dateTimeTime + multiple)
					{
						srcPtCount++;
					}
					dateTimeTime += multiple;
					bucketCount++;
				}
				// This allows for the trailing point appended after the fill loops. In the
				// example, 30-10 = 20 is not 25, so bucketCount becomes 4. The two conditions must
				// stay the same, or the fill writes past the arrays.
				if(dateTimeTime - multiple != srcSeries.GetTimeAtIndex(srcSeries.GetNumPoints() - 1))
					bucketCount ++;

				mNumPoints = bucketCount;
				// Allocates the destination only now that mNumPoints holds the bucket count; this
				// also clears the special-case flags, which are copied next.
				InitSeriesChannelData();

				for(i = 0; i < (int)SpecialCases.NUM_CASES; i++)
					SpecialCase[i] = srcSeries.SpecialCase[i];
				
				// Mark this as a new series
				SetSpecialCase(SpecialCases.SC_IS_EVENT, false);
				SetSpecialCase(SpecialCases.SC_IS_STATE, false);

				// Rewinds both cursors and the bucket start so the fill pass walks the same grid
				// as the counting pass.
				int dstPtCount = 0;
				srcPtCount = 0;
				dateTimeTime = ULGHelp.DateTimeToDouble(firstBucket);
				switch(inSamplingType)
				{
					// The running maximum is seeded from the first unconsumed sample. An empty
					// bucket therefore takes the value of the next later sample: with times 0, 5,
					// 25 and values 3, 7, 4, the bucket [10,20) gets 4.
					case Filters.ST_MAXIMUM:
						while(srcPtCount < srcSeries.GetNumPoints())
						{
							double temp = srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);

							while(srcPtCount < srcSeries.GetNumPoints() && 
								srcSeries.GetTimeAtIndex(srcPtCount) < dateTimeTime + multiple)
							{
								if(temp < srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE))
									temp = srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);
								srcPtCount++;
							}
							mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = temp;
							mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
							dateTimeTime  += multiple;
							dstPtCount++;
						}
						break;
					case Filters.ST_MINIMUM:
						while(srcPtCount < srcSeries.GetNumPoints())
						{
							double temp = srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);

							while(srcPtCount < srcSeries.GetNumPoints() && 
								srcSeries.GetTimeAtIndex(srcPtCount) < dateTimeTime + multiple)
							{
								if(temp > srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE))
									temp = srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);
								srcPtCount++;
							}
							mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = temp;
							mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
							dateTimeTime  += multiple;
							dstPtCount++;
						}
						break;
					// An empty bucket stores 0 instead of dividing by a zero sample count.
					case Filters.ST_AVERAGE:
						while(srcPtCount < srcSeries.GetNumPoints())
						{
							double sum = 0;
							int    sampleCount = 0;

							while(srcPtCount < srcSeries.GetNumPoints() && 
								srcSeries.GetTimeAtIndex(srcPtCount) < dateTimeTime + multiple)
							{
								sum += srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);
								sampleCount++;
								srcPtCount++;
							}
							if(sampleCount != 0)
							{
								mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = sum/sampleCount;
							}
							else
							{
								mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = 0;
							}
							mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
							dateTimeTime  += multiple;
							dstPtCount++;
						}
						break;
					// temp restarts at 0 for each bucket. Each transition compares a sample with
					// the sample before it, even if that one lies in an earlier bucket, so a
					// change is counted in the bucket of its second sample. Index 0 has no
					// predecessor and counts no transition.
					case Filters.ST_0TO1_CHANGES:
					case Filters.ST_1TO0_CHANGES:
					case Filters.ST_STATE_CHANGES:
					case Filters.ST_SUM:
					case Filters.ST_EVENT_COUNT:
						while(srcPtCount < srcSeries.GetNumPoints())
						{
							double temp = 0;

							while(srcPtCount < srcSeries.GetNumPoints() && 
								srcSeries.GetTimeAtIndex(srcPtCount) < dateTimeTime + multiple)
							{
								switch(inSamplingType)
								{
									case Filters.ST_1TO0_CHANGES:
										if( srcPtCount != 0 &&
											srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE) != 0 && 
											srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE) == 0)
										{
											temp++;
										}
										break;
									case Filters.ST_0TO1_CHANGES:
										if( srcPtCount != 0 &&
											srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE) == 0 && 
											srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE) != 0)
										{
											temp++;
										}
										break;
									case Filters.ST_STATE_CHANGES:
										if( srcPtCount != 0 &&
											srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE) != 
											srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE))
										{
											temp++;
										}
										break;
									case Filters.ST_EVENT_COUNT:
										temp++;
										break;
									// The added differences telescope, so a bucket's total is its
									// last value minus the last value before it. Example: values
									// 5, 7, 12 starting at index 0 give 5+2+5 = 12.
									case Filters.ST_SUM:
										if(srcPtCount == 0)
											temp += srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE);
										else
											temp += srcSeries.GetValueAtIndex(srcPtCount, ChanTypes.CHAN_VALUE) 
												- srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE);
										break;
								}
								srcPtCount++;
							}
							mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = temp;
							mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
							dateTimeTime  += multiple;
							dstPtCount++;
						}
						break;
					// The interval between each pair of consecutive samples is counted as on when
					// the earlier value is nonzero and off otherwise. Only the part that overlaps
					// the current bucket is added, through the Min/Max clamp.
					case Filters.ST_PERCENT_ON:
					case Filters.ST_PERCENT_OFF:
					case Filters.ST_TIME_ON:
					case Filters.ST_TIME_OFF:
						double onTime = 0;
						double offTime = 0;
						while(srcPtCount < srcSeries.GetNumPoints())
						{
							if(srcPtCount > 0)
							{
								if(srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE) != 0)
									onTime += Math.Min(srcSeries.GetTimeAtIndex(srcPtCount), dateTimeTime + multiple) - Math.Max(srcSeries.GetTimeAtIndex(srcPtCount - 1), dateTimeTime);
								if(srcSeries.GetValueAtIndex(srcPtCount - 1, ChanTypes.CHAN_VALUE) == 0)
									offTime += Math.Min(srcSeries.GetTimeAtIndex(srcPtCount), dateTimeTime + multiple) - Math.Max(srcSeries.GetTimeAtIndex(srcPtCount - 1), dateTimeTime);
							}
							double bucketEnd = dateTimeTime + multiple; 

							// A bucket closes when the current sample reaches the bucket end or is
							// the last sample. Example with width 10, times 0 (value 1) and 15
							// (value 0): bucket 0 closes with on = 10; sample 1 is revisited and
							// adds min(15,20)-max(0,10) = 5 to bucket 1.
							if(srcPtCount == srcSeries.GetNumPoints() - 1 || srcSeries.GetTimeAtIndex(srcPtCount) >= dateTimeTime + multiple)
							{
								switch(inSamplingType)
								{
									case Filters.ST_TIME_ON:
										mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = onTime;
										break;
									case Filters.ST_TIME_OFF:
										mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = offTime;
										break;
									case Filters.ST_PERCENT_ON:
										// The percentage is 100*on/(on+off). When both are 0, for
										// instance when a bucket holds only the first sample, it
										// stores 0 instead.
										if(onTime + offTime != 0)
										{
											mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = (onTime / (onTime + offTime)) * 100;
										}
										else
										{
											mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = 0;
										}
										break;
									case Filters.ST_PERCENT_OFF:
										if(onTime + offTime != 0)
										{
											mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = (offTime / (onTime + offTime)) * 100;
										}
										else
										{
											mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = 0;
										}
										break;
								}

								mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
								dateTimeTime  += multiple;
								dstPtCount++;
								onTime = 0;
								offTime = 0;
							}
							// The index advances only past samples that lie before this bucket's
							// end. A later sample stays current so its preceding interval can add
							// its share to the next bucket.
							if(srcSeries.GetTimeAtIndex(srcPtCount) < bucketEnd)
								srcPtCount++;
						}
						break;
				}

				// Add an extra point to the series to accomidate the last sample.
				if(dateTimeTime - multiple != srcSeries.GetTimeAtIndex(srcSeries.GetNumPoints() - 1))
				{
					mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount] = mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA[dstPtCount-1];
					mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA[dstPtCount] = dateTimeTime;
					dstPtCount++;
				}

				// Sets both the base bounds and the visible window to the extent of the resampled
				// data.
				CalcBaseBounds();
			}
			else
				InitSeriesChannelData();
		}

		/// <summary>
		/// Drops the channel references when the object is finalized.
		/// </summary>
		~LGSeries()		//destructor
		{
			DestroySeriesChannelData();
		}

		public int GetNumPoints() 
		{
			return (mNumPoints);
		}

		/// <summary>
		/// Changes only the count, not the channel arrays, so callers must keep it no larger than
		/// the allocated length that x, y and every loop here trust.
		/// </summary>
		public int SetNumPoints(int inNumPoints)
		{
			mNumPoints = inNumPoints;
			return mNumPoints;
		}

		/// <summary>
		/// A raw index: 0 is the time channel and 1 is the value channel.
		/// </summary>
		public SeriesChannel GetChannel(ushort inChan)
		{
			return mChannelAP[inChan];
		}

		public ushort GetNumChannels()
		{
			return (mNumChannels);
		}

		/// <summary>
		/// Does not reallocate; the new count takes effect at the next InitSeriesChannelData.
		/// </summary>
		public ushort SetNumChannels(ushort inNumChans)
		{
			mNumChannels = inNumChans;
			return mNumChannels;
		}

		 
		public override void SetName(string inName)
		{
			mName = inName;
		}

		// This returns the value sample at the given index
		public double GetValueAtIndex(int inIndex, ChanTypes inChan)
		{
			return mChannelAP[(int)inChan].GetValueAtIndex(inIndex);
		}


		public double GetTimeAtIndex(int inIndex)
		{
			return mChannelAP[(int)ChanTypes.CHAN_TIME].GetValueAtIndex(inIndex);
		}

		/// <summary>
		/// Binary-searches x for inTime, then moves to whichever neighbour is closer. It returns
		/// true only on an exact match and needs at least one point. Example: x = {0,10,20} with
		/// time 14 ends the search at index 2, then moves to 1 because |10-14| = 4 is less than
		/// |20-14| = 6, and returns false.
		/// </summary>
		public bool GetIndexAtTime(double inTime, out int outIndex)
		{
			double time = inTime;
			int top, bottom;

			top = mNumPoints-1;
			bottom = 0;

			int counter = 0;
			int current = 0;

			while(top >= bottom)
			{
				current = (top+bottom)/2;
	
				if(x[current]==time)
				{
					break;
				}

				if(x[current] < time)
					bottom = current + 1;
				else
					top = current - 1;
				counter++;
			}

			// The search can stop one index past the nearest sample on either side, so each case
			// checks the neighbour that exists before choosing.
			if(current >= mNumPoints - 1)
			{
				current = mNumPoints - 1;
				if(current > 0 && Math.Abs(x[current] - time) > Math.Abs(x[current-1] - time))
					current--;
			}
			else if(current <= 0)
			{
				current = 0;
				if(Math.Abs(x[current] - time) > Math.Abs(x[current+1] - time))
					current++;
			}
			else if(Math.Abs(x[current]- time) > 
				Math.Abs(x[current+1] - time))
			{
				current++;
			}
			else if(Math.Abs(x[current] - time) > 
				Math.Abs(x[current-1] - time))
			{
				current--;
			}

			outIndex = current;

			if(x[current] == inTime)
				return true;

			return false;
		}


		/// <summary>
		/// Resets only display settings: lines on, points and steps off, alarms 0..100 and
		/// disabled, axes cleared, and the first point selected. Sample data is not touched.
		/// </summary>
		public void DrawInit()
		{
         mSelectedPoint = 0;
         mAxis[0] = null;
         mAxis[1] = null;
         mPointIndicator = false;
         mStepFlag = false;
         mLinesFlag = true;
         mAlarmsFlag = false;
         mPointsFlag = false;
         mPointType = LG.PointType.Pt_Dot;
         mPointSpacing = 0;
         mAlarmHigh = 100;
			mAlarmLow = 0;

			mValueAxisName = "#";

			mIntersect = false;
		}

		/// <summary>
		/// Draws nothing for an empty series. The pen width and style are restored after the lines
		/// and before the points, so markers are not drawn with the line style. A single point gets
		/// a marker even with points off, because no segment exists. The clip rectangle is reset at
		/// the end so later drawing is not clipped.
		/// </summary>
		public override void Draw() 
		{
			if(mNumPoints == 0)
				return;

			base.Draw();

			if(IsPrinting())
				LGApplyPenWidth(mLineWidth/1f);	// LGApplyPenWidth does not adjust for printing
			else
				LGApplyPenWidth(mLineWidth);	// LGApplyPenWidth does not adjust for printing

			LGApplyColor(mPaneColor);
			LGApplyLineStyle(mLineStyle);
			Rectangle r = mBorder.R;

			// Moves the clip's left edge one pixel right of the border.
			r = new Rectangle(r.X+1, r.Y, r.Width-1, r.Height);

			// Clipping is active for everything after this

			g.SetClip(r);

			// draw line graph
			if(!mStepFlag && mLinesFlag)
			{
				if(IsPrinting())
					DrawPolyLinesFAST();
				else
					DrawPolyLinesFAST();
			}

			// draw line graph
			if(mStepFlag && mLinesFlag)
			{
				if(IsPrinting())
					DrawStepPolyLinesFAST();
				else
					DrawStepPolyLinesFAST();
			}

			LGRestorePenWidth();
			LGRestoreLineStyle();

			if(mPointsFlag || mNumPoints == 1)
			{
				if(IsPrinting())
					DrawPointsFAST();
				else
					DrawPointsFAST();
			}
			if(mIntersect)
				DrawIntersectMarker();
	
			LGRestoreColor();
			// The lemon-chiffon vertical line is drawn first, then the arrow and point markers in
			// the pane colour; each colour applied here is paired with a restore.
			if(mPointIndicator)
			{
				LGApplyColor(ColorTableToRGB(Colors_EnumColor.COLOR_lemon_chiffon));
	
				DrawIntersectLine();
				LGRestoreColor();
				LGApplyColor(mPaneColor);
				DrawPointLocationIndicators();
				LGRestoreColor();
			}

			if(mAlarmsFlag)
				DrawAlarms();

			g.ResetClip();
		}

		/// <summary>
		/// Sends 360 rays of length 2, one per degree around the origin, through Clip2D and draws
		/// the visible parts, which lets the clipping be checked on screen.
		/// </summary>
		public virtual void DrawTest()
		{
			double tx0, ty0, tx1, ty1;
			bool clippedStart, clippedEnd;
			for(double t=0; t < 6.28318; t+=6.28318/360)
			{
				tx0 = 0;
				ty0 = 0;
				tx1 = 2*Math.Cos(t);
				ty1 = 2*Math.Sin(t);
				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					LGMoveTo(PixX(tx0), PixY(ty0));
					LGLineTo(PixX(tx1), PixY(ty1));
				}
			}
		}

		/// <summary>
		/// Draws a marker for each visible in-window point. When lines are on and mPointSpacing is
		/// above 0, a point is skipped unless it lies more than mPointSpacing pixels right of the
		/// last marker drawn.
		/// </summary>
		public virtual void DrawPointsSLOW()
		{
			bool skip = !mLinesFlag || mPointSpacing == 0;
			int lastDrawn = -mPointSpacing;
			double t, v;
			int i, start, end;

			FindVisibleLimits(out start, out end);

			for(i = start; i <= end; i++)
			{
				t = x[i];
				v = y[i];
				if(ClipPoint(t, v))
				{
					if(skip || PixX(t) - mPointSpacing > lastDrawn)
					{
						DrawSinglePoint(PixX(t), PixY(v), mPointType, mPtRadius);
						lastDrawn = PixX(t);
					}
				}
			}
		}

		/// <summary>
		/// Like DrawPointsSLOW, but inside one pixel column only one marker is drawn per pixel row.
		/// Example of spacing: with spacing 5 and the last marker at x 100, a point at x 104 is
		/// skipped (99 is not above 100) and one at x 106 is drawn.
		/// </summary>
		public virtual void DrawPointsFAST() 
		{
			if(mBorder.bottom - mBorder.top + 1 < 0)
				return;    
			bool skip = !mLinesFlag || mPointSpacing == 0;
			int lastDrawn = mBorder.left - 1;
			double t, v;
			int i, pixX, pixY, start, end, j;
            // One flag per pixel row of the border, cleared whenever the pixel column changes.
            bool[] drewVPoints = new bool[mBorder.bottom - mBorder.top + 1];
			int lastHorzDrawn = -mPointSpacing;

			FindVisibleLimits(out start, out end);
			for(i = start; i <= end; i++)
			{
				t = x[i];
				v = y[i];

				if(ClipPoint(t, v))
				{
					pixX = PixX(t);
					pixY = PixY(v);

					if(pixX != lastDrawn)
					{
						//Clear array for all true's
						for(j = 0; j < mBorder.bottom - mBorder.top + 1; j++)
							drewVPoints[j] = false;
						lastDrawn = pixX;
					}

					if(pixY<=mBorder.bottom && pixY>=mBorder.top)
					{
						if(!drewVPoints[pixY-mBorder.top])
						{
							drewVPoints[pixY-mBorder.top] = true;

							if(skip || pixX - mPointSpacing > lastHorzDrawn)
							{
								DrawSinglePoint(pixX, pixY, mPointType, mPtRadius);
								lastHorzDrawn = pixX;
							}
						}
					}
					else
					{
						// A point that passed ClipPoint but maps outside the border rows throws
						// here instead of indexing outside drewVPoints.
						throw new Exception("Internal Error Drawing Points");
					}
				}
			}
			drewVPoints = null;
		}

		/// <summary>
		/// Draws each consecutive pair of samples as one clipped segment.
		/// </summary>
		public virtual void DrawLinesSLOW()
		{
			double tx0, ty0, tx1, ty1;
			bool clippedStart, clippedEnd;
			int i, start, end;

			FindVisibleLimits(out start, out end);
			for(i = start; i < end; i++)
 			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];
				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					LGMoveTo(PixX(tx0), PixY(ty0));
					LGLineTo(PixX(tx1), PixY(ty1));
				}
			}
 		}

		/// <summary>
		/// Collects the segments in one GraphicsPath and draws it in a single call. A new figure
		/// starts at each clipped segment so separate visible stretches are not joined.
		/// </summary>
		public virtual void DrawPolyLinesSLOW()
		{
			double tx0, ty0, tx1, ty1;
			bool clippedStart, clippedEnd;
			GraphicsPath path = new GraphicsPath();
			int i, start, end;

			FindVisibleLimits(out start, out end);
			for(i = start; i < end; i++)
 			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];
				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					if(clippedStart || clippedEnd)
						path.StartFigure();
					path.AddLine(PixX(tx0), PixY(ty0), PixX(tx1), PixY(ty1));
				}
 			}
			g.DrawPath(mPen, path);
			path.Dispose();
 		}

		/// <summary>
		/// Each step is a horizontal leg at the earlier value up to the next time, then a vertical
		/// leg at that time to the next value. Passing ty0 for both y arguments keeps the
		/// horizontal leg level. The vertical leg is tried only when the horizontal leg was not cut
		/// short at its end.
		/// </summary>
		public virtual void DrawStepLinesSLOW()
		{
			double tx0, ty0, tx1, ty1;
			bool clippedStart, clippedEnd;
			bool drawn = false;

			int i, start, end;

			FindVisibleLimits(out start, out end);
			for(i = start; i < end; i++)
 			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];
				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty0, out clippedStart, out clippedEnd))
				{
					if(clippedStart || !drawn)
					{
						drawn = true;
						LGMoveTo(PixX(tx0), PixY(ty0));
					}
					LGLineTo(PixX(tx1), PixY(ty0));
				}
				if(!clippedEnd)
				{
					if(Clip2D(ref tx1, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
					{
						if(clippedStart || !drawn)
						{
							drawn = true;
							LGMoveTo(PixX(tx1), PixY(ty0));
						}
						LGLineTo(PixX(tx1), PixY(ty1));
					}

				}
 			}
		}

		/// <summary>
		/// The step drawing of DrawStepLinesSLOW, built into one GraphicsPath that gets a new
		/// figure at the first drawn leg and wherever a leg is clipped at its start.
		/// </summary>
		public virtual void DrawStepPolyLinesSLOW()
		{
			double tx0, ty0, tx1, ty1;
			bool clippedStart, clippedEnd;
			bool drawn = false;
			GraphicsPath path = new GraphicsPath();
			int i, start, end;

			FindVisibleLimits(out start, out end);
			for(i = start; i < end; i++)
			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];
				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty0, out clippedStart, out clippedEnd))
				{
					if(clippedStart || !drawn)
					{
						drawn = true;
						path.StartFigure();
					}
					path.AddLine(PixX(tx0), PixY(ty0), PixX(tx1), PixY(ty0));
				}
				if(!clippedEnd)
				{
				if(Clip2D(ref tx1, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					if(clippedStart || !drawn)
					{
						drawn = true;
						path.StartFigure();
					}
					path.AddLine(PixX(tx1), PixY(ty0), PixX(tx1), PixY(ty1));
				}
				}
			}
			g.DrawPath(mPen, path);
			path.Dispose();
		}
		/// <summary>
		/// Segments ending in the same pixel column as the buffer only widen a vertical span
		/// (bufferT/bufferB). The span is drawn as one vertical line when the column changes, so
		/// dense data costs about one line per column. The last segment and segments clipped at
		/// their end always flush, so the final stretch is drawn.
		/// </summary>
		public virtual void DrawLinesFAST()
		{
			double tx0, ty0, tx1, ty1;
			int iX0, iY0, iX1, iY1, i, start, end;
			int bufferL = 0, bufferT=0, bufferB=0;
			bool clippedStart, clippedEnd, buffered = false;

			FindVisibleLimits(out start, out end);

			for(i = start; i < end; i++)
 			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];

				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					iX0 = PixX(tx0);
					iX1 = PixX(tx1);
					iY0 = PixY(ty0);
					iY1 = PixY(ty1);
					if(!buffered)
					{
						buffered = true;
						bufferL = iX0;
						bufferT = iY0;
						bufferB = iY0;
					}

					if(iX1 == bufferL && !clippedEnd && i != end-1)
					{
						if(bufferT < iY1) bufferT = iY1;
						if(bufferB > iY1) bufferB = iY1;
					}
					else
					{
						if(bufferT != bufferB)
						{
							LGMoveTo(bufferL, bufferT);
							LGLineTo(bufferL, bufferB);
						}

						bufferL = iX1;
						bufferT = iY1;
						bufferB = iY1;

						LGMoveTo(iX0, iY0);
						LGLineTo(iX1, iY1);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same column buffering as DrawLinesFAST, but collects the endpoints in a list
		/// and draws them with DrawLines. The list is flushed at each clipped segment so visible
		/// stretches separated by clipped parts are not connected.
		/// </summary>
		public virtual void DrawPolyLinesFAST()
		{
			double tx0, ty0, tx1, ty1;
			int iX0, iY0, iX1, iY1, i, start, end;
			int bufferL = 0, bufferT=0, bufferB=0;
			bool clippedStart, clippedEnd, buffered = false;
            ArrayList list = new ArrayList();
			FindVisibleLimits(out start, out end);

			for(i = start; i < end; i++)
			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];

				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					if(clippedStart || clippedEnd)
					{
						if(list.Count != 0)
						{
							g.DrawLines(mPen, (Point[])list.ToArray(typeof(Point)));
							list.Clear();
						}
					}

					iX0 = PixX(tx0);
					iX1 = PixX(tx1);
					iY0 = PixY(ty0);
					iY1 = PixY(ty1);
					if(!buffered)
					{
						buffered = true;
						bufferL = iX0;
						bufferT = iY0;
						bufferB = iY0;
					}

					if(iX1 == bufferL && !clippedEnd && i != end-1)
					{
						if(bufferT < iY1) bufferT = iY1;
						if(bufferB > iY1) bufferB = iY1;
					}
					else
					{
						if(bufferT != bufferB)
						{
							list.Add(new Point(bufferL, bufferT));
							list.Add(new Point(bufferL, bufferB));
						}

						bufferL = iX1;
						bufferT = iY1;
						bufferB = iY1;

						list.Add(new Point(iX0, iY0));
						list.Add(new Point(iX1, iY1));
					}
				}
			}
			if(list.Count != 0)
			{
				g.DrawLines(mPen, (Point[])list.ToArray(typeof(Point)));
				list.Clear();
			}
			list = null;
			
		}

		/// <summary>
		/// Uses the column buffering of DrawLinesFAST, drawing a horizontal and a vertical leg for
		/// each segment that flushes.
		/// </summary>
		public virtual void DrawStepLinesFAST()
		{
			double tx0, ty0, tx1, ty1;
			int iX0, iY0, iX1, iY1, i, start, end;
			int bufferL = 0, bufferT=0, bufferB=0;
			bool clippedStart, clippedEnd, buffered = false;

			FindVisibleLimits(out start, out end);
			for(i = start; i < end; i++)
			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];

				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					iX0 = PixX(tx0);
					iX1 = PixX(tx1);
					iY0 = PixY(ty0);
					iY1 = PixY(ty1);
					if(!buffered)
					{
						buffered = true;
						bufferL = iX0;
						bufferT = iY0;
						bufferB = iY0;
					}

					if(iX1 == bufferL && !clippedEnd && i != end-1)
					{
						if(bufferT < iY1) bufferT = iY1;
						if(bufferB > iY1) bufferB = iY1;
					}
					else
					{
						if(bufferT != bufferB)
						{
							LGMoveTo(bufferL, bufferT);
							LGLineTo(bufferL, bufferB);
						}

						bufferL = iX1;
						bufferT = iY1;
						bufferB = iY1;

						// Reloaded because the Clip2D call above overwrote tx0..ty1 with clipped
						// values.
						tx0 = x[i];
						ty0 = y[i];
						tx1 = x[i+1];
						ty1 = y[i+1];
						if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty0, out clippedStart, out clippedEnd))
						{
							LGMoveTo(PixX(tx0), PixY(ty0));
							LGLineTo(PixX(tx1), PixY(ty0));
						}

						// Reloaded again because the horizontal-leg Clip2D can have moved tx1 and
						// ty0.
						tx0 = x[i];
						ty0 = y[i];
						tx1 = x[i+1];
						ty1 = y[i+1];
						if(Clip2D(ref tx1, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
						{
							LGMoveTo(PixX(tx1), PixY(ty0));
							LGLineTo(PixX(tx1), PixY(ty1));
						}
					}
				}
			}
 		}

		/// <summary>
		/// The list-based form of DrawStepLinesFAST, and the one Draw and DrawSelected use in step
		/// mode. The list is flushed at clipped segments for the same reason as in
		/// DrawPolyLinesFAST.
		/// </summary>
		public virtual void DrawStepPolyLinesFAST()
		{
			double tx0, ty0, tx1, ty1;
			int iX0, iY0, iX1, iY1, i, start, end;
			int bufferL = 0, bufferT=0, bufferB=0;
			bool clippedStart, clippedEnd, buffered = false;
            ArrayList list = new ArrayList();
			FindVisibleLimits(out start, out end);

			for(i = start; i < end; i++)
			{
				tx0 = x[i];
				ty0 = y[i];
				tx1 = x[i+1];
				ty1 = y[i+1];

				if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
				{
					if(clippedStart || clippedEnd)
					{
						if(list.Count != 0)
						{
							g.DrawLines(mPen, (Point[])list.ToArray(typeof(Point)));
							list.Clear();
						}
					}

					iX0 = PixX(tx0);
					iX1 = PixX(tx1);
					iY0 = PixY(ty0);
					iY1 = PixY(ty1);
					if(!buffered)
					{
						buffered = true;
						bufferL = iX0;
						bufferT = iY0;
						bufferB = iY0;
					}

					if(iX1 == bufferL && !clippedEnd && i != end-1)
					{
						if(bufferT < iY1) bufferT = iY1;
						if(bufferB > iY1) bufferB = iY1;
					}
					else
					{
						if(bufferT != bufferB)
						{
							list.Add(new Point(bufferL, bufferT));
							list.Add(new Point(bufferL, bufferB));
						}

						bufferL = iX1;
						bufferT = iY1;
						bufferB = iY1;

						tx0 = x[i];
						ty0 = y[i];
						tx1 = x[i+1];
						ty1 = y[i+1];
						if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty0, out clippedStart, out clippedEnd))
						{
							list.Add(new Point(PixX(tx0), PixY(ty0)));
							list.Add(new Point(PixX(tx1), PixY(ty0)));
						}

						tx0 = x[i];
						ty0 = y[i];
						tx1 = x[i+1];
						ty1 = y[i+1];
						if(Clip2D(ref tx1, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
						{
							list.Add(new Point(PixX(tx1), PixY(ty0)));
							list.Add(new Point(PixX(tx1), PixY(ty1)));
						}
					}
				}
			}
			if(list.Count != 0)
			{
				g.DrawLines(mPen, (Point[])list.ToArray(typeof(Point)));
				list.Clear();
			}
			list = null;
		}

		public virtual void DrawPointLocationIndicators()
		{
			double tx, ty;

			tx = x[mSelectedPoint];
			ty = y[mSelectedPoint];
			if(ClipPoint(tx, ty))
			{
				// Sizes the marker to cover the point or the line. Example: mPtRadius 5 gives
				// 5/2*2+4 = 8; mLineWidth 3 gives (int)1.5+4 = 5.
				if(mPointsFlag || this.mNumPoints == 1)
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_Marker, mPtRadius/2*2 + 4);
				else if(mLinesFlag && mLineWidth > 1)
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_Marker, (int)(mLineWidth/2.0) + 4);
				else
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_Marker, 4);
			}
			// A vertical line at the selected time across the window's y range. Arrows go at its
			// ends and point toward the value: both inward when the value is inside the range,
			// otherwise one arrow at the edge nearer the value.
			tx = x[mSelectedPoint];
			double tx0 = x[mSelectedPoint];
			ty = ymin;
			double ty1 = ymax;

			bool clippedStart, clippedEnd;
			if(Clip2D(ref tx, ref ty, ref tx0, ref ty1, out clippedStart, out clippedEnd))
			{

				if(ymin < y[mSelectedPoint] && y[mSelectedPoint] < ymax)
				{
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_UpArrow, 2);
					DrawSinglePoint(PixX(tx0), PixY(ty1), LG.PointType.Pt_DownArrow, 2);
				}
				else if(ymin < y[mSelectedPoint])
					DrawSinglePoint(PixX(tx0), PixY(ty1), LG.PointType.Pt_UpArrow, 2);
				else if(y[mSelectedPoint] < ymax)
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_DownArrow, 2);
			}
			// A horizontal line at the selected value, visible only when that value is within
			// ymin..ymax. It gets inward arrows at both edges when the time is inside the window,
			// otherwise one arrow at the edge nearer the time.
			tx = xmax;
			tx0 = xmin;
			ty = y[mSelectedPoint];
			ty1 = y[mSelectedPoint];
			if(Clip2D(ref tx, ref ty, ref tx0, ref ty1, out clippedStart, out clippedEnd))
			{
				if(xmin < x[mSelectedPoint] && x[mSelectedPoint] < xmax)
				{
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_LeftArrow, 2);
					DrawSinglePoint(PixX(tx0), PixY(ty1), LG.PointType.Pt_RightArrow, 2);
				}
				else if(xmin < x[mSelectedPoint])
					DrawSinglePoint(PixX(tx), PixY(ty), LG.PointType.Pt_RightArrow, 2);
				else if(x[mSelectedPoint] < xmax)
					DrawSinglePoint(PixX(tx0), PixY(ty1), LG.PointType.Pt_LeftArrow, 2);
			}
		}

		/// <summary>
		/// Draws the low alarm (dark orange) and the high alarm (lemon chiffon) as horizontal lines
		/// across the window; Clip2D skips a line whose level is outside ymin..ymax.
		/// </summary>
		public virtual void DrawAlarms()
		{
			double tx0, ty0, tx1, ty1;

			tx0 = xmin;
			ty0 = mAlarmLow;
			tx1 = xmax;
			ty1 = mAlarmLow;
			LGApplyColor(ColorTableToRGB(Colors_EnumColor.COLOR_dark_orange));
			bool clippedStart, clippedEnd;
			if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
			{
				LGMoveTo(PixX(tx0), PixY(ty0));
				LGLineTo(PixX(tx1), PixY(ty1));
			}
			LGRestoreColor();

			tx0 = xmin;
			ty0 = mAlarmHigh;
			tx1 = xmax;
			ty1 = mAlarmHigh;
			LGApplyColor(ColorTableToRGB(Colors_EnumColor.COLOR_lemon_chiffon));
			if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
			{
				LGMoveTo(PixX(tx0), PixY(ty0));
				LGLineTo(PixX(tx1), PixY(ty1));
			}
			LGRestoreColor();
		}

		/// <summary>
		/// Draws a highlight over the series path: translucent black (alpha 64) with the pen 5
		/// pixels wider than the line width. When not in step-with-lines mode it draws the plain
		/// polyline, even if lines are off.
		/// </summary>
		public override void DrawSelected()
		{
			if(mNumPoints == 0)
				return;

			LGApplyColor(Color.FromArgb(64, 0, 0, 0));

			LGApplyPenWidth(mLineWidth + 5);

			// draw line graph
			if(mStepFlag && mLinesFlag)
			{
				if(IsPrinting())
					DrawStepPolyLinesFAST();
				else
					DrawStepPolyLinesFAST();
			}
			else if(IsPrinting())
				DrawPolyLinesFAST();
			else
				DrawPolyLinesFAST();

			if(mNumPoints == 1)
			{
				if(IsPrinting())
					DrawPointsFAST();
				else
					DrawPointsFAST();
			}
			LGRestorePenWidth();
			LGRestoreColor();
		}

		public virtual void DrawIntersectMarker()
		{
		}

		/// <summary>
		/// A vertical line through the selected sample's time, spanning the whole visible y range.
		/// </summary>
		public virtual void DrawIntersectLine()
		{
			double tx0, ty0, tx1, ty1;

			tx0 = x[mSelectedPoint];
			ty0 = ymax;
			tx1 = x[mSelectedPoint];
			ty1 = ymin;
			bool clippedStart, clippedEnd;
			if(Clip2D(ref tx0, ref ty0, ref tx1, ref ty1, out clippedStart, out clippedEnd))
			{
				LGMoveTo(PixX(tx0), PixY(ty0));
				LGLineTo(PixX(tx1), PixY(ty1));
			}
		}

		public virtual void GetRealBounds(out double outXmin, out double outXmax, out double outYmin, out double outYmax)
		{
			outXmin = xmin;
			outXmax = xmax;
			outYmin = ymin;
			outYmax = ymax;
		}
		 
		/// <summary>
		/// Swaps reversed limits and widens a zero-width range by 1 on each side, so
		/// PixX/PixY/RealX/RealY never divide by zero. Example: y limits 5 and 5 become 4 and 6.
		/// </summary>
		public virtual void SetRealBounds(double inXmin, double inXmax, double inYmin, double inYmax)
		{
			double smallerVal, largerVal;
			if(inXmin > inXmax)
			{
				largerVal = inXmin;
				smallerVal = inXmax;
				inXmax = largerVal;
				inXmin = smallerVal;
			}

			if(inYmin > inYmax)
			{
				largerVal = inYmin;
				smallerVal = inYmax;
				inYmax = largerVal;
				inYmin = smallerVal;
			}

			if(inXmin == inXmax)
			{
				inXmin -= 1;
				inXmax += 1;
			}

			if(inYmin == inYmax)
			{
				inYmin -= 1;
				inYmax += 1;
			}

			xmin = inXmin;
			xmax = inXmax;
			ymin = inYmin;
			ymax = inYmax;
		}

		public virtual void GetRealBaseBounds(out double outXmin, out double outXmax, out double outYmin, out double outYmax)
		{
			outXmin = baseXmin;
			outXmax = baseXmax;
			outYmin = baseYmin;
			outYmax = baseYmax;
		}
		 
		/// <summary>
		/// The visible window receives the normalized copy from SetRealBounds, while the base
		/// fields store the arguments as given.
		/// </summary>
		public virtual void SetRealBaseBounds(double inXmin, double inXmax, double inYmin, double inYmax)
		{
			SetRealBounds(inXmin, inXmax, inYmin, inYmax);
			baseXmin = inXmin;
			baseXmax = inXmax;
			baseYmin = inYmin;
			baseYmax = inYmax;
		}

		/// <summary>
		/// Scans every sample for the extent, widens any zero-width range by 1 on each side, and
		/// applies the result as both the base bounds and the visible window. Example: a single
		/// point at (50, 3) gives x 49..51 and y 2..4. With no points the window is
		/// GetNoPointsTime()..+1 by -1..1.
		/// </summary>
		public virtual void CalcBaseBounds()
		{
			double xmin, xmax, ymin, ymax;

			if(GetNumPoints() != 0)
			{
				xmin = x[0];
				xmax = x[0];
				ymin = y[0];
				ymax = y[0];
			
				for(int i = 0 ; i < GetNumPoints(); i++)
				{
					if(xmin > x[i]) xmin = x[i];
					if(xmax < x[i]) xmax = x[i];
					if(ymin > y[i]) ymin = y[i];
					if(ymax < y[i]) ymax = y[i];
				}
			}
			else
			{
				// This handles a case when there are no points in the pane.
				xmin = GetNoPointsTime();
				xmax = GetNoPointsTime() + 1;
				ymin = -1;
				ymax = 1;
			}
			if(xmin == xmax)
			{
				xmin--;
				xmax++;
			}
			if(ymin == ymax)
			{
				ymin--;
				ymax++;
			}

			SetRealBaseBounds(xmin, xmax, ymin, ymax);
		}

		/// <summary>
		/// Returns false, with h and v both 0, when the point lies outside the visible window.
		/// </summary>
		public virtual bool GetPointLocation(int ptIndex, out int h, out int v)
		{
			LGRealPoint p;

			h = v = 0;

			GetLGPoint(ptIndex, out p);
			if(ClipPoint(p.x, p.y))
			{
				h = PixX(p.x);
				v = PixY(p.y);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Finds the sample nearest the mouse by time only; v is ignored. It binary-searches for
		/// the time at pixel h, then compares the neighbours on both sides. It returns true only
		/// when the chosen sample is inside the visible window, but ptIndex is set either way.
		/// </summary>
		public virtual bool FindNearestPoint(out int ptIndex, int h, int v)
		{
			if(mNumPoints == 0)
			{
				ptIndex = 0;
				return false;
			}

			double t = RealX(h);
			int top = mNumPoints-1;
			int bottom = 0;
			int current = 0;


			while(top >= bottom)
			{
				current = (top+bottom)/2;
	
				if(x[current]==t)
					break;

				if(x[current] < t)
					bottom = current + 1;
				else
					top = current - 1;
			}

			if(current >= mNumPoints - 1)
			{
				current = mNumPoints - 1;
			}
			else if(current <= 0)
			{
				current = 0;
			}

			double here = Math.Abs(x[current] - t);
			double next = (current == (mNumPoints-1))?here:Math.Abs(x[current+1]- t);
			double prev = (current == 0)?here:Math.Abs(x[current-1] - t);

			if(next < here && next < prev)
				current++;

			if(prev < here && prev < next)
				current--;

			ptIndex = current;

			if(ClipPoint(x[ptIndex], y[ptIndex]))
				return true;
				
			return false;
		}

		/// <summary>
		/// Gives the graph's value at the mouse's time: the sample's own value on an exact match,
		/// the left sample's value in step mode, or otherwise a linear interpolation between the
		/// two samples around it. Example: (10,2) and (20,6) at time 15 give slope 0.4 and y =
		/// 6+2-4 = 4. Before the first or after the last sample it snaps to that sample and returns
		/// false. If FindNearestPoint fails, the raw mouse coordinates are returned with false.
		/// </summary>
		public virtual bool NearestIntersect(out LGRealPoint outPt, int inPixH, int inPixV)
		{
			outPt.x = RealX(inPixH);
			outPt.y = RealY(inPixV);
			
			int index;
			if(FindNearestPoint(out index, inPixH, inPixV))
				if(x[index] == outPt.x)		// Do these in log(n) not n
				{
					outPt.y = y[index];
					return true;
				}
				else if(x[index] > outPt.x)
				{
					if(index < 1) // if mouse is beofore first sample 
 					{
						outPt.y = y[index];
						outPt.x = x[index];
						return false;
					}
					if(mStepFlag)
						outPt.y = y[index - 1];
					else
					{
						double x0, y0, x1, y1, slope;
						x0 = x[index - 1];
						y0 = y[index - 1];
						x1 = x[index];
						y1 = y[index];
						slope = (y1 - y0)/(x1-x0);
						outPt.y = slope*outPt.x + y0 - slope*x0;
					}
					return true;
				}
				else if(x[index] < outPt.x)
				{
					if(index+1 > mNumPoints - 1) // if mouse is after last sample 
					{
						outPt.y = y[index];
						outPt.x = x[index];
						return false;
					}

					if(mStepFlag)
						outPt.y = y[index];
					else
					{
						double x0, y0, x1, y1, slope;
						x0 = x[index];
						y0 = y[index];
						x1 = x[index + 1];
						y1 = y[index + 1];
						slope = (y1 - y0)/(x1-x0);
						outPt.y = slope*outPt.x + y0 - slope*x0;
					}
					return true;
				}
			return false;
		}


		public virtual void SetSelectedPointIndex(int ptIndex)
		{
			mSelectedPoint = ptIndex;
		}

		public virtual int GetSelectedPointIndex()
		{
			return mSelectedPoint;
		}

		public virtual void GetLGPoint(int ptIndex, out LGRealPoint outPoint)
		{
			outPoint.x = x[ptIndex];
			outPoint.y = y[ptIndex];
		}

		public virtual LGAxis GetAxis(ChanTypes inChan)
		{
			return (mAxis[(int)inChan]);
		}

		public virtual void SetAxis(ChanTypes inChan, LGAxis inAxis)
		{
			mAxis[(int)inChan] = inAxis;
		}

		/// <summary>
		/// Linear map of the window to the border. Example: window 0..100 and border 10..210 map 50
		/// to 50*200/100+10 = 110. The int cast truncates toward zero.
		/// </summary>
		public int PixX(double x)
		{
			return (int)(((x-xmin)*(mBorder.right-mBorder.left))/(xmax-xmin) + mBorder.left);
		}
		 
		/// <summary>
		/// y is inverted: ymax maps to mBorder.top and ymin to mBorder.bottom.
		/// </summary>
		public int PixY(double y)
		{
			return (int)(((y-ymax)*(mBorder.top-mBorder.bottom))/(ymax-ymin) + mBorder.top);
		}

		/// <summary>
		/// The inverse of PixX: it returns the real x at the pixel without truncating.
		/// </summary>
		public double RealX(int x)
		{
			return ((x-mBorder.left)*(xmax-xmin))/(mBorder.right-mBorder.left) + xmin;
		}
		 
		public double RealY(int y)
		{
			return ((y-mBorder.top)*(ymax-ymin))/(mBorder.top-mBorder.bottom) + ymax;
		}

										 
		/// <summary>
		/// These overrides answer the pane's coordinate questions with this series' own window and
		/// mappings.
		/// </summary>
		public override void CommonRealBounds(out double outXmin, out double outXmax, out double outYmin, 
			out double outYmax)
		{
			GetRealBounds(out outXmin, out outXmax, out outYmin, out outYmax);
		}

		public override double CommonRealX(int x)
		{
			return RealX(x);
		}

		public override double CommonRealY(int y)
		{
			return RealY(y);
		}

		/// <summary>
		/// Binary-searches for xmin and xmax, then steps one index outward on each side so segments
		/// crossing the window edges are still drawn; clipping drops the extra part. Example: x =
		/// {0,10,20,30,40} with window 15..25 gives 0..4. With fewer than 3 points it returns the
		/// full range.
		/// </summary>
		public virtual void FindVisibleLimits(out int outStart, out int outEnd)
		{
			int top, bottom, current;

			// Default full range
			outEnd = mNumPoints - 1;
			outStart = 0;

			if(mNumPoints < 3)
				return;

			//Left Limit
			top = mNumPoints-1;
			bottom = 0;
			current = 0;

			while(top >= bottom)
			{
				current = (top+bottom)/2;
	
				if(x[current]==xmin)
					break;

				if(x[current] < xmin)
					bottom = current + 1;
				else
					top = current - 1;
			}

			current--;
			if(current < 0)
				outStart = 0;
			else
				outStart = current;


			// Right Limit
			top = mNumPoints-1;
			bottom = 0;
			current = 0;

			while(top >= bottom)
			{
				current = (top+bottom)/2;
	
				if(x[current]==xmax)
					break;

				if(x[current] < xmax)
					bottom = current + 1;
				else
					top = current - 1;
			}
			current ++;
			if(current > mNumPoints - 1)
				outEnd = mNumPoints - 1;
			else
				outEnd = current;


		}

		public virtual void SetNoPointsTime(double inNoPointsTime)
		{
			mNoPointsTime = inNoPointsTime;
		}

		public virtual double GetNoPointsTime()
		{
			return mNoPointsTime;
		}	

		/// <summary>
		/// The bounds are inclusive, so a point exactly on an edge counts as visible.
		/// </summary>
		protected bool ClipPoint(double x0, double y0)
		{
			if( xmin <= x0	&& x0 <= xmax	&&
				ymin <= y0	&& y0 <= ymax)
				return true;
			return false;
		}

		/// <summary>
		/// Handles one window edge. num/denom is the parameter t where the line meets that edge: a
		/// positive denom means entering, which can raise tE, and a negative denom means leaving,
		/// which can lower tL. It fails when the entry would come after the exit, or when a line
		/// parallel to the edge (denom 0) lies outside it (num &gt; 0).
		/// </summary>
		protected bool CLIPt(double denom, double num, ref double tE, ref double tL)	// parametric clip routine from Foley and van Dam text 
		{

			double t;
			if( denom > 0 )
			{
				t = num/denom;
				if(t > tL) return false;
				else if(t > tE) tE = t;
			}
			else if( denom < 0 )
			{
				t = num/denom;
				if(t < tE) return false;
				else if(t < tL) tL = t;
			}
			else if(num > 0) 
				return false;
			return true;
		}

		/// <summary>
		/// Clips the segment (x0,y0)-(x1,y1), taken as t = 0..1, to the window, overwriting the
		/// endpoints in place and flagging which end moved. Example: (-10,0)-(10,0) in window x
		/// 0..100, y -1..1 gets tE = 0.5 and becomes (0,0)-(10,0) with clippedStart true. A
		/// zero-length segment is visible only if its point is inside the window.
		/// </summary>
		protected bool Clip2D(ref double x0, ref double y0, ref double x1, ref double y1, out bool clippedStart, out bool clippedEnd)
		{
			double tE, tL;
			double dx, dy;
			bool visible = false;
			clippedStart = false;
			clippedEnd = false;

			dx = x1 - x0;
			dy = y1 - y0;
			if(dx == 0 && dy == 0 && ClipPoint(x0, y0))
				visible = true;
			else
			{
				tE = 0.0;
				tL = 1.0;
		
				if( CLIPt(dx, xmin - x0, ref tE, ref tL)	&& 
					CLIPt(-dx, x0 - xmax, ref tE, ref tL)	&& 
					CLIPt(dy, ymin - y0, ref tE, ref tL)	&&
					CLIPt(-dy, y0 - ymax, ref tE, ref tL)	)
				{
					visible = true;

					// The end is moved first because it is computed from the original x0 and y0,
					// which the start update overwrites.
					if(tL < 1.0)
					{
						x1 = x0 + tL*dx;
						y1 = y0 + tL*dy;
						clippedEnd = true;
					}
					if(tE > 0.0)
					{
						x0 = x0 + tE*dx;
						y0 = y0 + tE*dy;
						clippedStart = true;
					}

				}
			}
			return visible;
		}

		public void SetLabel(string label)
		{
			mLabel = label;
		}

		public string GetLabel()
		{
			return mLabel;
		}

		/// <summary>
		/// Exposes the protected mPointsFlag, which turns point markers on in Draw.
		/// </summary>
		public bool ShowPoints
		{
			get{return mPointsFlag;}
			set{mPointsFlag = value;}
		}

		public virtual void InitSpecialCases()
		{
			for(int i = 0; i < (int)SpecialCases.NUM_CASES; i++)
				SpecialCase[i] = false;
		}

		public virtual bool GetSpecialCase(SpecialCases inCase)
		{
			return SpecialCase[(int)inCase];
		}

		public virtual void SetSpecialCase(SpecialCases inCase, bool inVal)
		{
			SpecialCase[(int)inCase] = inVal;
		}

		/// <summary>
		/// Allocates new channels each time it is called, so any earlier samples are dropped. It
		/// also clears the special-case flags. The x and y shortcuts are rebound only for a
		/// two-channel series, and drawing and bounds code need that binding.
		/// </summary>
		protected void InitSeriesChannelData()
		{
			mChannelAP = new SeriesChannel[mNumChannels];
			for(ushort i = 0; i < mNumChannels; i++)
			{
				mChannelAP[i] = new SeriesChannel(mNumPoints);
			}
			
			if(mNumChannels == (int)Channels.NUM_CHANNELS)
			{
				x = mChannelAP[(int)ChanTypes.CHAN_TIME].mPtA;
				y = mChannelAP[(int)ChanTypes.CHAN_VALUE].mPtA;
			}
			
			InitSpecialCases();
		}


		/// <summary>
		/// Releases each channel and the channel array; the finalizer calls this.
		/// </summary>
		protected void DestroySeriesChannelData()
		{
			for(ushort i = 0; i < mNumChannels; i++)
			{
				mChannelAP[i] = null;
			}
			
			mChannelAP = null;
		}
	}
}
