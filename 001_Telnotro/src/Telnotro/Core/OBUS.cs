/*
 * ParseOBUSData returns an empty string and leaves oLen unchanged.
 */
using System;
using System.Timers;

namespace Telnotro.Core
{
    class OBUS
    {
        #region "USB Code"

        internal static string ParseOBUSData(ref UInt32 oLen)
        {
            return "";
        }

        #endregion

    }
}
