/*
 * Keeps one boolean flag per series point in a BitArray that starts with every bit true; reading
 * or writing an index outside 0..inNumPoints-1 throws.
 */
using System.Collections;

namespace Telnotro.Campfire.Graphing
{
    class SeriesBitArray
    {
        public BitArray mBits;
        public SeriesBitArray(int inNumPoints)
        {
            mBits = new BitArray(inNumPoints);
            mBits.SetAll(true);
        }

        public bool GetValueAtIndex(int idx)
        {
            return mBits[idx];
        }
         
        public bool SetValueAtIndex(int idx, bool inValue)
        {
            mBits[idx] = inValue;
            return this.GetValueAtIndex(idx);
        }
    }
}
