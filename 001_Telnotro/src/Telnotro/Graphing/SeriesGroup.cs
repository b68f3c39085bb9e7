/*
 * Merges several time-indexed series into one shared X axis, where each distinct time, taken in
 * ascending order across the series, is one group index. An LSeriesMap carries a cursor per series
 * plus the group index. IncrementMap advances every series whose current point holds the lowest
 * pending time, and RelocateMap replays those steps to reach any index. Lookups by index build or
 * reuse such a map, so callers walking upward through indices can pass one map instead of
 * restarting from zero. The merged point count is cached until AddSeries or RemoveAll clears the
 * flag.
 */
using System;
using System.Collections;

namespace Telnotro.Graphing
{
	/// <summary>
	/// A series group consists of a group of series objects that have the
	/// the same X axis values. 
	/// </summary>
	[SerializableAttribute]
	internal class SeriesGroup
	{
		////////////////////////////////////
		// Protected Instance Variables
		////////////////////////////////////
		
		protected string mName;							// Name or Title for the series group
		/// <summary>
		/// Merged order is ascending only when each series' own times ascend, since only each
		/// cursor's current point is compared.
		/// </summary>
		protected ArrayList seriesLList;				// Series Objects
		
		/// <summary>
		/// When true, m_nPoints holds the merged point count and GetTotalPoints skips the full
		/// walk.
		/// </summary>
		protected bool mTotalCalculated;	
		protected int m_nPoints;
		

		////////////////////////////////////
		// Constructor
		////////////////////////////////////

		public SeriesGroup()
		{
			seriesLList = new ArrayList();
			mTotalCalculated = false;
			m_nPoints = 0;
		}
		

		////////////////////////////////////
		// Virtual Public Methods
		////////////////////////////////////

		public virtual void DestroyAllSeries()
		{
			seriesLList.Clear();
		}

		public virtual string GetName()
		{
			return mName;
		}

		public virtual string SetName(string inName)
		{
			mName = inName;
			return mName;
		}

		public virtual int GetNumSeries()
		{
			return seriesLList.Count;
		}

		public virtual LGSeries GetSeriesAtIndex(int inSeriesNum)
		{
			return (LGSeries) seriesLList[inSeriesNum];
		}

		public virtual void AddSeries(LGSeries inSeries)
		{
			seriesLList.Add(inSeries);
			mTotalCalculated = false;
		}

		public virtual void RemoveAll()
		{
			// Remove All elements from the ArrayList
			seriesLList.Clear();
			mTotalCalculated = false;
		}

		public virtual int GetTotalPoints()
		{
			if (!mTotalCalculated) {
				LSeriesMap map = new LSeriesMap(GetNumSeries());
				// For A times [0,1,3] and B times [1,2], the walk visits 0, then 1 (both advance),
				// then 2, then 3, so groupLoc ends at 4.
				while (IncrementMap(map))
					;
				m_nPoints = map.groupLoc;
			}

			return m_nPoints;
		}
	
		public virtual double GetTimeAtIndex(int inIndex, LSeriesMap ioMap)
		{
			RelocateMap(inIndex, ioMap);

			double lowest;
			if (LowestTimeInMap(ioMap, out lowest)) {
				return lowest;
			} else {
				// -3 means the index lies beyond the last merged point, because RelocateMap
				// stopped with every cursor exhausted.
				return -3d;
			}
		}

		public virtual double GetTimeAtIndex(int inIndex)
		{
			LSeriesMap tLocMap = new LSeriesMap(GetNumSeries());
		
			return GetTimeAtIndex(inIndex, tLocMap);
		}

		// Find the first instance of a provided time
		public virtual bool GetIndexAtTime(double inTime, out int outIndex)
		{
			outIndex = 0;

			LSeriesMap map = new LSeriesMap(GetNumSeries());
			int tNumPts = GetTotalPoints();
			// Reusing one map lets each step advance from the previous index instead of replaying
			// from zero.
			for (int i = 0; i < tNumPts; ++i) {
				if (GetTimeAtIndex(i, map) == inTime) {
					outIndex = i;
					return true;
				}
			}

			return false;			
		}

		public virtual double GetValueAtIndex(int inIndex, ushort inSeries, LGSeries.ChanTypes inChan, LSeriesMap ioMap)
		{
			RelocateMap(inIndex, ioMap);

			double lowest;
			if (LowestTimeInMap(ioMap, out lowest)) {
				// Times must match exactly. In the example above, index 2 (time 2) for series A
				// returns -1 because A's cursor sits on time 3. A result of -2 means the index is
				// past the end.
				if ((ioMap.locA[inSeries] < GetSeriesAtIndex(inSeries).GetNumPoints()) && (lowest == GetSeriesAtIndex(inSeries).GetTimeAtIndex(ioMap.locA[inSeries]))) {
					return GetSeriesAtIndex(inSeries).GetValueAtIndex(ioMap.locA[inSeries], inChan);
				} else {
					return -1d;
				}
			} else {
				return -2d;
			}
		}

		public virtual double GetValueAtIndex(int inIndex, ushort inSeries, LGSeries.ChanTypes inChan)
		{
			LSeriesMap tLocMap = new LSeriesMap(GetNumSeries());
		
			return GetValueAtIndex(inIndex, inSeries, inChan, tLocMap);
		}

		public virtual bool ValueExistsAtIndex(int inIndex, ushort inSeries)
		{
			LSeriesMap map = new LSeriesMap(GetNumSeries());

			return ValueExistsAtIndex(inIndex, inSeries, map);
		}

		/// <summary>
		/// Uses the same test as GetValueAtIndex but reports false instead of sentinel values.
		/// </summary>
		public virtual bool ValueExistsAtIndex(int inIndex, ushort inSeries, LSeriesMap ioMap)
		{
			RelocateMap(inIndex, ioMap);

			double lowest;
			if (LowestTimeInMap(ioMap, out lowest)) {
				if ((ioMap.locA[inSeries] < GetSeriesAtIndex(inSeries).GetNumPoints()) && (lowest == GetSeriesAtIndex(inSeries).GetTimeAtIndex(ioMap.locA[inSeries]))) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		////////////////////////////////////
		// Protected Methods to Help Traverse Series
		////////////////////////////////////

		protected virtual bool IncrementMap(LSeriesMap ioMap)
		{

			double lowest;
			if (LowestTimeInMap(ioMap, out lowest)) {
				for (ushort i = 0; i < ioMap.nSeries; ++i) {
					// Exact double equality decides which series share the current time. All of
					// them step together, so that time counts as one group index.
					if ((ioMap.locA[i] < GetSeriesAtIndex(i).GetNumPoints()) && (lowest == GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i]))) {
						++ioMap.locA[i];
					}
				}
				++ioMap.groupLoc;
			} else {
				return false;
			}

			return true;
		}

		protected virtual bool LowestTimeInMap(LSeriesMap ioMap, out double lowest)
		{
			bool found = false;
			// This is only a placeholder, since callers read lowest only when found is true.
			lowest = 0;

			for (ushort i = 0; i < ioMap.nSeries; ++i) {
				if (ioMap.locA[i] < GetSeriesAtIndex(i).GetNumPoints()) {
					if (!found) {
						lowest = GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i]);
						found = true;
					} else {
						if (GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i]) < lowest) {
							lowest = GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i]);
						}
					}
				}
			}

			return found;
		}

		protected virtual bool DecrementMap(LSeriesMap ioMap)
		{

			double highest;
			if (HighestTimeInMap(ioMap, out highest)) {
				for (int i = 0; i < ioMap.nSeries; ++i) {
					if (ioMap.locA[i] >= 1) {
						// Mirrors IncrementMap: a series steps back when its previous point holds
						// the highest earlier time.
						if (highest == GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i] - 1)) {
							--ioMap.locA[i];
						}
					}
				}
				--ioMap.groupLoc;
			} else {
				return false;
			}

			return true;
		}

		protected virtual bool HighestTimeInMap(LSeriesMap ioMap, out double highest)
		{
			highest = 0;
			bool found = false;

			for (ushort i = 0; i < ioMap.nSeries; ++i) {
				if (ioMap.locA[i] >= 1) {
					if (!found) {
						highest = GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i] - 1);
						found = true;
					} else {
						if (GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i] - 1) > highest) {
							highest = GetSeriesAtIndex(i).GetTimeAtIndex(ioMap.locA[i] - 1);
						}
					}
				}
			}

			return found;
		}

		protected virtual void RelocateMap(int inIndex, LSeriesMap ioMap)
		{
			// IncrementMap only moves cursors forward, so a map already past the target is reset
			// to zero and replayed.
			if (ioMap.groupLoc > inIndex) {
				// We have to go back to the beginning
				ioMap.groupLoc = 0;
				for (ushort i = 0; i < ioMap.nSeries; ++i) {
					ioMap.locA[i] = 0;
				}
			}
			while (ioMap.groupLoc < inIndex) {
				// Stops early once all series are exhausted, which leaves groupLoc below inIndex.
				if (!IncrementMap(ioMap))
					break;
			}
		}

	}
}
