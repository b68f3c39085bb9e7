/*
 * Holds a fixed-length array of doubles sized at construction and accessed by index, where an
 * out-of-range index throws.
 */
using System;

namespace Telnotro.Graphing
{
	[Serializable]
	class SeriesChannel
	{
		#region Fields (1) 

		public double[] mPtA;

		#endregion Fields 

		#region Constructors (1) 

		public SeriesChannel(int inNumPoints)
		{
			mPtA = new double[inNumPoints];
		}

		#endregion Constructors 

		#region Methods (2) 

		public double GetValueAtIndex(int idx)
		{
			return mPtA[idx];
		}

		public double SetValueAtIndex(int idx, double inValue)
		{
			mPtA[idx] = inValue;
			// Reads the stored element back, so the caller gets the value just written.
			return GetValueAtIndex(idx);
		}

		#endregion Methods 
	}
}
