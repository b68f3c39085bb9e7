using System;

namespace Telnotro.Graphing
{
	/// <summary>
	/// Summary description for LGLogValueAxis.
	/// </summary>
	[Serializable()]
    class LGLogValueAxis : LGValueAxis
    {
        public LGLogValueAxis()
        { }

    }
}
