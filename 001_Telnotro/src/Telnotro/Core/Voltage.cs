/*
 * Converts raw readings to volts for two shuttle batteries against a 3.3 V reference on a
 * 1024-count scale, and reports thermocouple amplifier output in millivolts without turning it
 * into temperature. The battery classes expose dead and low thresholds in the same volt units as
 * their Voltage results.
 */
using System;

namespace Telnotro.Core
{
    #region "Measurement Classes"

    class Voltage_ShuttleMainBattery : Measurement
    {
        /// <summary>
        /// Public static and writable, so any assignment changes the threshold for every user of
        /// this class.
        /// </summary>
        public static double DEAD_BATTERY = 2.2;
        public static double LOW_BATTERY = 2.4;

        public Voltage_ShuttleMainBattery() : base()
        {
            this.fullRaw = 1024; // Overwrite base specification of 4K (256) for Badge.
            this.longProp = "Shuttle's Main Battery Voltage";
            this.prop = "Batt";
            this.unit = "V";
        }

        /* Example: 810 / 1024 * 3.3  = 2.61 Volts */
        public override double Xfer(params uint[] raw)
        {
            return Math.Round(Voltage(raw[0], fullRaw), 2);
        }

        public static double Voltage(double rawBatt, double fullRaw)
        {
            // The 0.5 takes the middle of the raw count: raw 810 gives 3.3 × 810.5 / 1024 ≈ 2.612,
            // shown as 2.61, and the top count 1023 gives about 3.298.
            return 3.3 * (rawBatt + 0.5) / fullRaw;
        }
    }

    class Voltage_ShuttleBackupBattery : Measurement
    {
        /// <summary>
        /// These thresholds sit above the main battery's, so a reading of 2.45 V is above the main
        /// battery's low level but below this dead level.
        /// </summary>
        public static double DEAD_BATTERY = 2.5; 
        public static double LOW_BATTERY = 2.66;

        public Voltage_ShuttleBackupBattery() : base()
        {
            this.fullRaw = 1024; // Overwrite base specification of 4K (256) for Badge.
            this.longProp = "Shuttle's Backup Battery Voltage";
            this.prop = "Batt";
            this.unit = "V";
        }

        /* Example: 810 / 1024 * 3.3  = 2.61 Volts */
        public override double Xfer(params uint[] raw)
        {
            return Math.Round(Voltage(raw[0], fullRaw), 2);
        }

        public static double Voltage(double rawBatt, double fullRaw)
        {
            return 3.3 * (rawBatt + 0.5) / fullRaw;
        }
    }

    class JustMilliVolts : Measurement
    {
        public enum Type { K, J, S, T }
        Type type;

        #region Constructors
        public JustMilliVolts(Type type)
        {
            this.type = type;
            this.longProp = "Voltage";
            this.prop = "Volt";
            this.unit = "mV";
        }
        #endregion Constructors
       
        public override double Xfer(params uint[] raw)
        {
            double outputValue = 0;

            switch (type)
            {
                case Type.K:
                    // Uses the same gain and offset per type as Temp_Thermocouple, so this value
                    // is the millivolt input to its polynomials.
                    outputValue = Temp_Thermocouple.GetMV(raw[0], fullRaw, 45.0141, 3468);
                    break;
                case Type.J:
                    outputValue = Temp_Thermocouple.GetMV(raw[0], fullRaw, 52.0998, 5091);
                    break;
                case Type.S:
                    outputValue = Temp_Thermocouple.GetMV(raw[0], fullRaw, 125.7958, 2246);
                    break;
                case Type.T:
                    outputValue = Temp_Thermocouple.GetMV(raw[0], fullRaw, 177.5556, 42133);
                    break;
            }

            return Math.Round(outputValue, 3);
        }
    }
    #endregion "Measurement Classes"
}
