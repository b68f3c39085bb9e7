/*
 * Converts a single raw accelerometer reading to g, rounded to three decimals; the X, Y and Z
 * classes reuse that conversion and only prefix their labels.
 */
using System;

namespace Telnotro.Core
{
    class Acceleration_Gs : Measurement
    {
        public Acceleration_Gs()
        {
            fullRaw = 256;
            longProp = "Acceleration";
            prop = "Accel";
            unit = "g";
        }

        public override double Xfer(params uint[] raw)
        {
            return Math.Round(G(raw[0]), 3);
        }

        public static double G(double rawAcc)
        {
            // Raw 127 is zero g and every 120 counts is 3 g: raw 247 gives 3.0 and raw 7 gives
            // -3.0.
            return (rawAcc - 127) * 3.0 / 120.0;
        }
    }

    class Acceleration_X : Acceleration_Gs
    {
        public Acceleration_X()
            : base()
        {
            // The base constructor has already run, so the labels become "X Acceleration" and "X
            // Accel".
            longProp = "X " + longProp;
            prop = "X " + prop;
        }
    }

    class Acceleration_Y : Acceleration_Gs
    {
        public Acceleration_Y()
            : base()
        {
            longProp = "Y " + longProp;
            prop = "Y " + prop;
        }
    }

    class Acceleration_Z : Acceleration_Gs
    {
        public Acceleration_Z()
            : base()
        {
            longProp = "Z " + longProp;
            prop = "Z " + prop;
        }
    }
}
