using System.Collections;

namespace Telnotro.Campfire.Graphing
{
    class SeriesBitArray
    {
        public BitArray b;
        public SeriesBitArray(int inNumPoints)
        {
            b = new BitArray(inNumPoints);
            // Every point starts out shown.
            b.SetAll(true);
        }

        public bool GetValueAtIndex(int idx)
        {
            return b[idx];
        }
         
        public bool SetValueAtIndex(int idx, bool inValue)
        {
            b[idx] = inValue;
            // Returns the stored bit as read back; an index outside the array throws.
            return this.GetValueAtIndex(idx);
        }
    }
}
