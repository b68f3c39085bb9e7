/*
 * Turns a raw humidity reading into percent relative humidity: a quadratic in the raw count,
 * corrected for the temperature derived from raw[0], then floored at 1. The two classes differ
 * only in how the raw temperature becomes Celsius.
 */
using System;

namespace Telnotro.Core
{
    class RH_Sensirion : Measurement
    {
        public RH_Sensirion()
        {
            this.longProp = "Relative Humidity";
            this.prop = "RH";
            this.unit = "%";
        }

        public override double Xfer(params uint[] raw)
        {
            return Math.Round(RH(raw[0], raw[1], fullRaw), 3);
        }

        public static double RH(double rawTemp, double rawRH, double fullRaw)
        {
            // Example: raw 1000 gives -4 + 40.5 - 2.8 = 33.7%, which is also the final value at
            // exactly 25 °C, where the correction term is zero.
            double linearRH = -4 + 0.0405 * rawRH - 2.8e-06 * rawRH * rawRH;
            double rh = (Temp_Thermistor.Std12BitTempC(rawTemp) - 25) * (0.01 + 8e-05 * rawRH) + linearRH;
            return (rh < 1) ? 1 : rh;
        }
    }

    class RH_Sensirion10BitTemp : Measurement
    {
        public RH_Sensirion10BitTemp()
        {
            this.longProp = "Relative Humidity";
            this.prop = "RH";
            this.unit = "%";
        }

        public override double Xfer(params uint[] raw)
        {
            return Math.Round(RH(raw[0], raw[1], fullRaw), 3);
        }

        public static double RH(double rawTemp, double rawRH, double fullRaw)
        {
            double linearRH = -4 + 0.0405 * rawRH - 2.8e-06 * rawRH * rawRH;
            double rh = (Temp_Thermistor.TempC(rawTemp, 1024, 10000, double.PositiveInfinity) - 25) * (0.01 + 8e-05 * rawRH) + linearRH;
            return (rh < 1) ? 1 : rh;
        }
    }
}
