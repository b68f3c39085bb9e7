/*
 * Turns a sensor ID byte into a Measurement object that carries the conversion parameters for that
 * sensor type. The static tables C, T and P run parallel to the order of enum N, with fourteen
 * entries each, so one index names the code, its display text and its parameter row. Ext finds the
 * measurement class for an ID, attaches the matching P row, and uses 4096 as the default
 * full-scale raw value.
 */
using System;
using System.Linq;

namespace Telnotro.Core
{
    /// <summary>
    /// The XS class defines the external interface of the assembly which executes
    /// sensor-specific conversions on the raw data.
    /// </summary>
    struct XS
    {
        #region members

        // XS.N sensed by system (common)
        public enum N { TMCx_HA, TMCx_HB, TMCx_HC, TMCx_HD, TMCx_1T_Adapter,
                 CABLE_2_5_STEREO, 
                 CTx_A, CTx_B, CTx_C, CTx_D, CTx_E, 
                 CABLE_4_20mA,
                 CABLE_CO2,
                 RawA2D};

        /// <summary>
        /// The constructor stores a code, name and parameter row here. Ext works only from the
        /// static tables and never builds an instance.
        /// </summary>
        byte c;
        string n;
        double[] p;

        // Sensor Table UD values    
        public static byte[] C = new byte[]
            { 136,137,144,149,145,
              132,
              138,139,140,141,142,
              143, 
              194,
              255 } ;

        /// <summary>
        /// Display text for each sensor, indexed like C and N. Keep all three in the same order
        /// when adding a sensor.
        /// </summary>
        public static string[] T = new string[]
            { "TMCx-HA (Wide-Range Temperature)", 
              "TMCx-HB (High-Resolution Temperature)", 
              "TMCx-HC (4\" Stainless Steel Probe)", 
              "TMCx-HD (Water/Soil Temperature)", 
              "TMCx-1T-Adapter (Adapter for TMCx-1T Sensors)", 
              "CABLE-2.5-STEREO (Voltage Input)", 
              "CTx-A (0-20 Amp AC)", 
              "CTx-B (0-50 Amp AC)", 
              "CTx-C (0-100 Amp AC)", 
              "CTx-D (0-200 Amp AC)", 
              "CTx-E (0-600 Amp AC)",
              "CABLE-4-20mA (4-20 mA Input Cable)",
              "CABLE-CO2 (0-2500 ppm CO2)",
              "Raw A/D"};

        /// <summary>
        /// Parameter rows handed to the Measurement constructors, indexed like C; their meaning is
        /// set by those classes. The last row, for raw A/D, is null. Ext never passes it, because
        /// code 255 falls through to the default case.
        /// </summary>
        public static double[][] P = new double[][] 
        { 
            new double[]{ 1.000e4,         Double.PositiveInfinity },
            new double[]{ 1.210e4,         1.6528e4                },
            new double[]{ 1.000e4,         Double.PositiveInfinity },
            new double[]{ 1.000e4,         Double.PositiveInfinity },
            new double[]{ 1.000e4,         Double.PositiveInfinity },

            new double[]{ 0,       2.50               },

            new double[]{ 0,     20                   },
            new double[]{ 0,     50                   },
            new double[]{ 0,    100                   },
            new double[]{ 0,    200                   },
            new double[]{ 0,    600                   },

            new double[]{ 0, 20.1613                  },

            new double[]{ 0,     2500                 },

            null
        };

        #endregion

        #region constructor / destructor

        public XS(byte code, string name, double[] prams)
        {
            c = code;
            n = name;
            p = prams;
        }

        #endregion

        #region interface with CampfireForm    

        /// <summary>
        /// This method returns a Measurement object specialized with
        /// the conversion data specific to the measurement ID parameter.
        /// </summary>
        public static Measurement Ext(bool usUnits, double ID)
        {          
            // Uses 4096 as the full-scale raw count for callers that do not supply one.
            return Ext(usUnits, 4096, ID);
        }


        /// <summary>
        /// This method returns a Measurement object specialized with
        /// the conversion data specific to the measurement ID parameter.
        /// </summary>
        public static Measurement Ext(bool usUnits, double fullRaw, double ID)
        {
            Measurement measurement = null;

            // determine the class of data conversion to use for this packet.
            // determine index of converter from packet's symbol.
            switch ((byte)ID)
            {
                // The cast drops any fraction, so an ID of 136.7 selects case 136. Only the
                // thermistor classes receive usUnits; the other measurement types ignore the unit
                // setting.
                case 136: measurement = new Temp_Thermistor (usUnits, fullRaw, P[0]); break;
                case 137: measurement = new Temp_Thermistor (usUnits, fullRaw, P[1]); break;
                case 144: measurement = new Temp_Thermistor (usUnits, fullRaw, P[2]); break;
                case 149: measurement = new Temp_Thermistor(usUnits, fullRaw, P[3]); break;
                case 145: measurement = new Temp_Thermistor(usUnits, fullRaw, P[4]); break;

                case 132: measurement = new Voltage (              fullRaw, P[5]); break;

                case 138: measurement = new CurrentAmps    (       fullRaw, P[6]); break;
                case 139: measurement = new CurrentAmps    (       fullRaw, P[7]); break;
                case 140: measurement = new CurrentAmps    (       fullRaw, P[8]); break;
                case 141: measurement = new CurrentAmps    (       fullRaw, P[9]); break;
                case 142: measurement = new CurrentAmps    (       fullRaw, P[10]); break;

                case 143: measurement = new CurrentMilliAmps(      fullRaw, P[11]); break;

                case 194: measurement = new CarbonDioxide(         fullRaw, P[12]); break;

                // Any unknown code, including 255 (RawA2D), is treated as a voltage input with row
                // P[5]. The result is therefore never null.
                default : measurement = new Voltage (              fullRaw, P[5]); break;
            }

            return measurement;
        }

        #endregion
    }
}
