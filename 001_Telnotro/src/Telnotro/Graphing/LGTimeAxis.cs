/*
 * Abstract layer between LGAxis and the time axes; it adds no members and only passes construction
 * arguments on to LGAxis.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Telnotro.Graphing
{
    /// <summary>
    /// Summary description for LGTimeAxis.
    /// </summary>
	[Serializable()]
	abstract class LGTimeAxis : LGAxis
	{
		public LGTimeAxis()
		{
		}

        public LGTimeAxis(LGBorderPane.Location inLoc, String inName, double inMinReal, double inMaxReal)
            : base (inLoc, inName, inMinReal, inMaxReal)
        {
        }
    }
}
