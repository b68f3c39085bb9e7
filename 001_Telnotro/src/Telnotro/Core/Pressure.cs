using System;

namespace Telnotro.Core
{
    /// <summary>
    /// The three pressure classes share the same Linear reading and differ only in the factor:
    /// 0.75006 for mmHg, 100 for Pa, 0.1 for kPa, which treats that reading as hPa.
    /// </summary>
    class Pressure_mmHg : Measurement
    {
        public Pressure_mmHg() : base()
        {
            this.longProp = "Pressure";
            this.prop = "Pressure";
            this.unit = "mmHg";
        }

        // NOTE: The calibration data is not up to date.
        //  Placed holding data in the useable range 
        public override double Xfer(params uint[] raw)
        {
            return Math.Round(0.75006 * Measurement.Linear(raw[0], fullRaw, 660, 1069.5), 3); // Q & D conversion factor
        }
    }

    class Pressure_Pascals : Measurement
    {
        public Pressure_Pascals() : base()
        {
            this.longProp = "Pressure";
            this.prop = "Pressure";
            this.unit = "Pascals";
        }

        // NOTE: The calibration data is not up to date.
        //  Placed holding data in the useable range 
        public override double Xfer(params uint[] raw)
        {
            return Math.Round(100 * Measurement.Linear(raw[0], fullRaw, 660, 1069.5), 3);
        }
    }

    class Pressure_KPascals : Measurement
    {
        public Pressure_KPascals() : base()
        {
            this.longProp = "Pressure";
            this.prop = "Pressure";
            this.unit = "KPascals";
        }

        // NOTE: The calibration data is not up to date.
        //  Placed holding data in the useable range 
        public override double Xfer(params uint[] raw)
        {
            return Math.Round(0.1 * Measurement.Linear(raw[0], fullRaw, 660, 1069.5), 3);
        }
    }

    class Alititude : Measurement
    {
        public Alititude(bool usUnits)
        {
            this.metric = !usUnits;
            this.longProp = "Altitude";
            this.prop = "Alt";
            this.unit = (metric ? "m" : "ft");
        }

        /// <summary>
        /// Standard barometric formula against 1013.25 hPa at sea level: a reading of 900 hPa gives
        /// about 989 m. The feet constant is 44330 m expressed in feet.
        /// </summary>
        public override double Xfer(params uint[] raw)
        {
            if (metric)
                return Math.Round(44330 * (1 - Math.Pow(Measurement.Linear(raw[0], fullRaw, 660, 1069.5) / 1013.25, 0.1904)), 2);

            return Math.Round(145439.63254535 * (1 - Math.Pow(Measurement.Linear(raw[0], fullRaw, 660, 1069.5) / 1013.25, 0.1904)), 2);
        }
    }
}
