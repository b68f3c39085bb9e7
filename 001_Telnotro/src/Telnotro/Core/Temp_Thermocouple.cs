/*
 * Converts a raw ADC count from a thermocouple amplifier into temperature. Xfer first maps the
 * count to millivolts with GetMV, using a gain and offset chosen by thermocouple type, then
 * evaluates that type's piecewise polynomial to get Celsius, converts to Fahrenheit for US units
 * and rounds to three decimals. Each polynomial picks its coefficient column from the millivolt
 * range; JustMilliVolts reuses GetMV with the same per-type constants.
 */
using System;

namespace Telnotro.Core
{
    class Temp_Thermocouple : Measurement
    {
        public enum Type { K, J, S, T }
        /// <summary>
        /// Fixed at construction; selects both the GetMV constants and the polynomial that Xfer
        /// uses.
        /// </summary>
        Type type;

        #region Constructors
        public Temp_Thermocouple(bool usUnits, Type type)
        {
            this.metric = !usUnits;
            this.type = type;
            this.longProp = "Temperature";
            this.prop = "Temp";
            this.unit = (metric ? Measurement.sDegrees + "C" : Measurement.sDegrees + "F");
        }
        #endregion Constructors

        public override double Xfer(params uint[] raw)
        {
            // Stays 0 if type holds a value outside the four named cases.
            double temp = 0;

            switch (type)
            {
                case Type.K:
                    // These gain and offset pairs are repeated in JustMilliVolts; change both
                    // together or the two readings disagree.
                    temp = TC_K_MV_to_Temp(GetMV(raw[0], fullRaw, 45.0141, 3468));                                        
                    break;
                case Type.J:
                    temp = TC_J_MV_to_Temp(GetMV(raw[0], fullRaw, 52.0998, 5091));                    
                    break;
                case Type.S:
                    temp = TC_S_MV_to_Temp(GetMV(raw[0], fullRaw, 125.7958, 2246));                    
                    break;
                case Type.T:
                    temp = TC_T_MV_to_Temp(GetMV(raw[0], fullRaw, 177.5556, 42133));
                    break;
            }

            // The polynomials yield Celsius, so the conversion for US units happens only after the
            // type switch.
            return Math.Round(metric ? temp : Temp_Thermistor.CtoF(temp), 3);
        }

        public static double GetMV(double raw, double fullRaw, double gain, double offset)
        {
            // The offset is in sixteenths of a count, and the added 0.5 takes the middle of the
            // raw count. If fullRaw were 4096, a type K raw of 1000 gives (1000.5 - 216.75) × 2500
            // / (4096 × 45.0141) ≈ 10.63 mV.
            return (raw + 0.5 - offset / 16.0) * 2500 / (fullRaw * gain);
        }

        public static double TC_K_MV_to_Temp(double mv)
        {
            int segment=0;

            // Row n holds the coefficient of mv to the power n and each column is one voltage
            // segment, so row 0 is the constant term.
            double[,] C_K = { 
                                  {0, 0, -131.8058},
                                  {    25.173462,      25.08355,        48.30222},
                                  {    -1.1662878,     0.07860106,      -1.646031},
                                  {   -1.0833638,     -0.2503131,     0.05464731},
                                  {   -0.8977354,      0.0831527,    -0.0009650715},
                                  {   -0.37342377,   -0.01228034,      8.802193e-06},
                                  {  -0.086632643,   0.0009804036,    -3.11081e-08},
                                  {   -0.010450598,  -4.41303e-05,      0},
                                  {  -0.00051920577, 1.057734e-06,      0},
                                  {   0,             -1.052755e-08,     0}
                              };

            // Everything at or below 0 mV uses column 0 and everything from 20.644 mV up uses
            // column 2, extrapolating beyond the end ranges. Only NaN fails every comparison and
            // reaches the throw.
            if (mv <= -5.891) segment = 0;
            else if (-5.891 <= mv && mv <= 0) segment = 0;
            else if (0 <= mv && mv <= 20.644) segment = 1;
            else if (20.644 <= mv && mv <= 54.886) segment = 2;
            else if (54.886 <= mv) segment = 2;
            else throw new System.Exception("Internal Error: Voltage out of range");

            // Example: mv = 10 falls in column 1 and the nine terms sum to about 246 °C; mv = 0
            // picks column 0 and gives 0.
            double temp =
                C_K[0, segment] +
                C_K[1, segment] * mv +
                C_K[2, segment] * mv * mv +
                C_K[3, segment] * mv * mv * mv +
                C_K[4, segment] * mv * mv * mv * mv +
                C_K[5, segment] * mv * mv * mv * mv * mv +
                C_K[6, segment] * mv * mv * mv * mv * mv * mv +
                C_K[7, segment] * mv * mv * mv * mv * mv * mv * mv +
                C_K[8, segment] * mv * mv * mv * mv * mv * mv * mv * mv +
                C_K[9, segment] * mv * mv * mv * mv * mv * mv * mv * mv * mv;

            return temp;
        }

        public static double TC_J_MV_to_Temp(double mv)
        {
            int segment=0;

            // Nine rows, so the polynomial is of degree 8, with the same row and column layout as
            // the K table.
            double[, ] C_J={{0, 0, -3113.58187},
{    19.528268,      19.78425,        300.543684},
{    -1.2286185,     -0.2001204,      -9.9477323},
{    -1.0752178,     0.01036969,      0.17027663},
{    -0.59086933,    -0.0002549687,   -0.00143033468},
{    -0.17256713,    3.585153e-06,    4.73886084e-06},
{    -0.028131513,   -5.344285e-08,   0},
{    -0.002396337,    5.09989e-10,    0},
{    -8.3823321e-05,  0,              0}
};

            // Same pattern as type K: below 0 mV uses column 0, from 42.919 mV up uses column 2,
            // and only NaN reaches the throw.
            if (mv <= -8.095) segment = 0;
            else if (-8.095 <= mv && mv <= 0) segment = 0;
            else if (0 <= mv && mv <= 42.919) segment = 1;
            else if (42.919 <= mv && mv <= 69.553) segment = 2;
            else if (69.553 <= mv) segment = 2;
            else throw new System.Exception("Internal Error: Voltage out of range");

            double temp =
                C_J[0, segment] +
                C_J[1, segment] * mv +
                C_J[2, segment] * mv * mv +
                C_J[3, segment] * mv * mv * mv +
                C_J[4, segment] * mv * mv * mv * mv +
                C_J[5, segment] * mv * mv * mv * mv * mv +
                C_J[6, segment] * mv * mv * mv * mv * mv * mv +
                C_J[7, segment] * mv * mv * mv * mv * mv * mv * mv +
                C_J[8, segment] * mv * mv * mv * mv * mv * mv * mv * mv;

            return temp;
        }

        public static double TC_S_MV_to_Temp(double mv)
        {
            int segment = 0;

            // Four columns for four segments and ten rows for terms up to degree 9.
            double[,] C_S = {{0, 12.91507177, -80.87801117, 53338.75126}, 
                { 184.94946,      146.6298863,      162.1573104,    -12358.92298},
                { -80.0504062,    -15.34713402,     -8.536869453,   1092.657613},
                { 102.23743,      3.145945973,      0.4719686976,   -42.65693686},
                { -152.248592,    -0.4163257839,    -0.01441693666, 0.624720542},
                { 188.821343,     0.03187963771,    0.000208161889, 0},
                { -159.085941,    -0.0012916375,    0,              0},
                { 82.302788,      2.183475087e-05,  0,              0},
                { -23.4181944,    -1.447379511e-07, 0,              0},
                { 2.7978626,      8.211272125e-09,  0,              0}};

            // The column 1 branch runs up to 11.95 and is tested first, so values between 10.332
            // and 11.95 take column 1; 17.536 mV and above use column 3.
            if (mv <= -0.235) segment = 0;
            else if (-0.235 <= mv && mv <= 1.874) segment = 0;
            else if (1.874 <= mv && mv <= 11.95) segment = 1;
            else if (10.332 <= mv && mv <= 17.536) segment = 2;
            else if (17.536 <= mv && mv <= 18.693) segment = 3;
            else if (18.693 <= mv) segment = 3;
            else throw new System.Exception("Internal Error: Voltage out of range");

            double temp =
                C_S[0, segment] +
                C_S[1, segment] * mv +
                C_S[2, segment] * mv * mv +
                C_S[3, segment] * mv * mv * mv +
                C_S[4, segment] * mv * mv * mv * mv +
                C_S[5, segment] * mv * mv * mv * mv * mv +
                C_S[6, segment] * mv * mv * mv * mv * mv * mv +
                C_S[7, segment] * mv * mv * mv * mv * mv * mv * mv +
                C_S[8, segment] * mv * mv * mv * mv * mv * mv * mv * mv +
                C_S[9, segment] * mv * mv * mv * mv * mv * mv * mv * mv * mv;

            return temp;
        }

        public static double TC_T_MV_to_Temp(double mv)
        {
            int segment=0;

            // Two columns and eight rows, so type T uses a degree-7 polynomial over two segments.
            double[,] C_T = { 
                                  {    0,                0},
                                  {    25.949192,      25.928},
                                  {    -0.21316967,     -0.7602961},
                                  {   0.79018692,     0.04637791},
                                  {   0.42527777,    -0.002165394},
                                  {   0.13304473,   6.048144e-05},
                                  {  0.020241446,   -7.293422e-07},
                                  {   0.0012668171,  0},
                            };

            // Column 0 covers everything at or below 0 mV and column 1 everything above it; only
            // NaN reaches the throw.
            if (mv <= -5.603) segment = 0;
            else if (-5.603 <= mv && mv <= 0) segment = 0;
            else if (0 <= mv && mv <= 20.872) segment = 1;
            else if (20.872 <= mv) segment = 1;
            else throw new System.Exception("Internal Error: Voltage out of range");

            double temp =
                C_T[0, segment] +
                C_T[1, segment] * mv +
                C_T[2, segment] * mv * mv +
                C_T[3, segment] * mv * mv * mv +
                C_T[4, segment] * mv * mv * mv * mv +
                C_T[5, segment] * mv * mv * mv * mv * mv +
                C_T[6, segment] * mv * mv * mv * mv * mv * mv +
                C_T[7, segment] * mv * mv * mv * mv * mv * mv * mv;

            return temp;
        }
    }
}
