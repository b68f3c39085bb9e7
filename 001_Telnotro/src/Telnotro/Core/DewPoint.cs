/*
 * Computes dew point from a raw temperature in raw[0] and a raw humidity in raw[1]; the three
 * classes differ only in which temperature and humidity conversions feed the shared StdDewPointC.
 * Each result is in Celsius, turned into Fahrenheit when the caller asked for US units, then
 * rounded to three decimals.
 */
using System;

namespace Telnotro.Core
{
    class DewPoint_KWon : Measurement
    {
        public DewPoint_KWon(bool usUnits)
        {
            this.metric = !usUnits;
            this.longProp = "Dew Point";
            this.prop = "DewPt";
            this.unit = (metric ? Measurement.sDegrees + "C" : Measurement.sDegrees + "F");
        }

        public override double Xfer(params uint[] raw)
        {
            double dewPoint = StdDewPointC(Temp_Thermistor.Std12BitTempC(raw[0]), RH_KWon.RH(raw[1], fullRaw));
            return Math.Round(metric ? dewPoint : Temp_Thermistor.CtoF(dewPoint), 3);
        }

        public static double StdDewPointC(double realTempC, double realRH)
        {
            // Saturation vapour pressure in hPa; at 20 °C this is about 23.38.
            double saturationPressure = 6.1078 * Math.Pow(10, realTempC * 7.5 / (realTempC + 237.3));
            double vaporPressure = realRH * saturationPressure / 100;
            // Inverts the same relation: at 20 °C and 100% RH the vapour pressure is 23.38 and its
            // ln is 3.152, giving (-430.22 + 749.2) / 15.928 ≈ 20.0 °C. An RH of 0 makes both
            // logarithms infinite and the result NaN.
            return (-430.22 + 237.7 * Math.Log(vaporPressure)) / (-Math.Log(vaporPressure) + 19.08);
        }
    }

    class DewPoint_Sensirion : Measurement
    {
        public DewPoint_Sensirion(bool usUnits)
        {
            this.metric = !usUnits;
            this.longProp = "Dew Point";
            this.prop = "DewPt";
            this.unit = (metric ? Measurement.sDegrees + "C" : Measurement.sDegrees + "F");
        }

        public override double Xfer(params uint[] raw)
        {
            // RH_Sensirion.RH also takes the raw temperature for compensation and never returns
            // below 1, so the logarithms here stay finite.
            double dewPoint = DewPoint_KWon.StdDewPointC(Temp_Thermistor.Std12BitTempC(raw[0]), RH_Sensirion.RH(raw[0], raw[1], fullRaw));
            return Math.Round(metric ? dewPoint : Temp_Thermistor.CtoF(dewPoint), 3);
        }
    }

    class DewPoint_Ohmic : Measurement
    {
        public DewPoint_Ohmic(bool usUnits)
        {
            this.metric = !usUnits;
            this.longProp = "Dew Point";
            this.prop = "DewPt";
            this.unit = (metric ? Measurement.sDegrees + "C" : Measurement.sDegrees + "F");
        }

        public DewPoint_Ohmic(bool usUnits, double fullRaw)
        {
            // Xfer passes this value to both the temperature and the humidity conversion; the
            // one-argument constructor keeps the base value.
            this.fullRaw = fullRaw;
            this.metric = !usUnits;
            this.longProp = "Dew Point";
            this.prop = "DewPt";
            this.unit = (metric ? Measurement.sDegrees + "C" : Measurement.sDegrees + "F");
        }

        public override double Xfer(params uint[] raw)
        {
            double dewPoint = DewPoint_KWon.StdDewPointC(Temp_Thermistor.StdXBitTempC(raw[0], fullRaw), RH_Ohmic.RH(raw[0], raw[1], fullRaw));
            return Math.Round(metric ? dewPoint : Temp_Thermistor.CtoF(dewPoint), 3);
        }
    }
}
