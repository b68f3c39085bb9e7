/*
 * A time axis whose label, tick, tick-label and grid-line hooks are all empty, so LGAxis.Draw only
 * runs the base pane drawing and the colour apply and restore. Its range goes through
 * SetRealBounds with the LGAxis ValidBounds, which accepts any pair.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Summary description for LGElapsedTimeAxis.
    /// </summary>
    [Serializable()]
    class LGElapsedTimeAxis : LGTimeAxis
    {
        public LGElapsedTimeAxis(LGBorderPane.Location inLoc, string inName, double inMinReal, double inMaxReal)
            : base(inLoc, inName, inMinReal, inMaxReal)
        {
        }

        protected override void DrawGridLines(ULGMarker.TickStyle inStyle)
        {
        }

        protected override void DrawLabel()
        {
        }

        protected override void DrawTickLabels()
        {
        }

        protected override void DrawTicks(ULGMarker.TickStyle inStyle, short inPixLength)
        {
        }
    }
}
