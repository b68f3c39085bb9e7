/*
 * Converts raw A/D counts from logger sensors into engineering values. Measurement holds display
 * names, a unit, a source, a full-scale count defaulting to 4096 and an optional coefficient
 * array; each subclass fills these in its constructor and overrides Xfer to map one or more raw
 * counts to a rounded value. Static helpers such as Linear, Temp_Thermistor.TempC and
 * LightIntensityLumSqFt.SqFtToLux are shared across classes, so RH_Ohmic and Otter_Pressure take
 * their temperature from the thermistor formula. The unit system is fixed per instance by a
 * usUnits flag stored inverted in metric.
 */
using System;


namespace Telnotro.Core
{
        /// <summary>
        /// Xfer here returns the first raw count unchanged, so an instance without an override
        /// reports raw counts under the default "A/D" names.
        /// </summary>
        internal class Measurement
        {
                /// <summary>
                /// Shared symbols used to build unit strings such as "°C" and "m³/m³".
                /// </summary>
                public static string sDegrees = "°";
                public static string cubed = "³";
                /// <summary>
                /// Set by subclasses to !usUnits; true selects SI units both in Xfer and in the
                /// unit label.
                /// </summary>
                protected bool metric    = false;
                /// <summary>
                /// Voltage, CarbonDioxide, CurrentAmps and CurrentMilliAmps read prams[0] as the
                /// zero-scale and prams[1] as the full-scale value; Temp_Thermistor reads them as
                /// RB and RM. It is null in the base, so a constructor must set it before such an
                /// Xfer runs.
                /// </summary>
                protected double[] prams = null;
                protected bool enabled = false;
                protected bool onByDefault = false;
                protected string longProp = "Raw A/D";
                protected string prop = "A/D";
                protected string unit = "";
                protected string source = "";
                /// <summary>
                /// 4096 is 2^12 counts; several subclasses set 256 or 1024 instead.
                /// </summary>
                protected double fullRaw = 4096;

                public Measurement()
                {
                }

                public Measurement(string longProp, string prop, string unit)
                {
                    this.longProp = longProp;
                    this.prop = prop;
                    this.unit = unit;
                }

                public virtual string LongProp
                {
                        get { return longProp; }
                        set { longProp = value; }
                }

                public virtual string Prop
                {
                        get { return prop; }
                        set { prop = value; }
                }

                public virtual string Unit
                {
                        get { return unit; }
                        set { unit = value; }
                }

                public virtual string Source
                {
                    get { return source; }
                    set { source = value; }
                }


                public virtual bool Enabled
                {
                        get { return enabled; }
                        set { enabled = value; }
                }                
               
                public virtual bool OnByDefault
                {
                        get { return onByDefault; }
                        set { onByDefault = value; }
                }

                public virtual string Name
                {
                        get
                        {
                                // e.g. prop "Temp", unit "°F" and an empty source give "Temp °F
                                // c:".
                                return string.Format("{0} {1} c:{2}", prop, unit, source);
                        }
                }

                /// <summary>
                /// raw is variadic: subclasses read raw[0] and some also raw[1], so callers must
                /// pass as many counts as the type reads.
                /// </summary>
                public virtual double Xfer(params uint[] raw)
                {
                    return raw[0];
                }

                public static double Linear(double raw, double fullRaw, double zeroScale, double fullScale)
                {
                        // Maps a count onto zeroScale..fullScale, adding 0.5 to take the middle of
                        // the count's step; e.g. raw 0 over 4096 counts and 0..2.5 gives about
                        // 0.0003, and raw 4095 gives about 2.4997.
                        return ((raw + 0.5) * (fullScale - zeroScale) / fullRaw) + zeroScale;
                }
        }


        internal class Voltage : Measurement
        {
                public Voltage()
                {
                        // Default range 0 to 2.5 V over 4096 counts; e.g. raw 2047 gives
                        // 2047.5*2.5/4096 ≈ 1.24969, reported as 1.25 after rounding to three
                        // places.
                        prams = new double[2] { 0, 2.5 };
                        longProp = "Voltage";
                        prop = "Volt";
                        unit = "V";
                }

                public Voltage(double[] prams)
                {
                        this.prams = prams;
                        longProp = "Voltage";
                        prop = "Volt";
                        unit = "V";
                }

                public Voltage(double fullRaw, double[] prams)
                {
                    this.fullRaw   = fullRaw;
                    this.prams     = prams;
                    longProp    = "Voltage";
                    prop        = "Volt";
                    unit        = "V";
                }

                public override double Xfer(params uint[] raw)
                {
                        return Math.Round( Measurement.Linear(raw[0], fullRaw, prams[0], prams[1]), 3);
                }
        }
        internal class CarbonDioxide : Measurement
        {
           
                public CarbonDioxide(double[] prams)
                {
                        this.prams = prams;
                        longProp = "Carbon Dioxide";
                        prop = "C02";
                        unit = "ppm";
                }

                public CarbonDioxide(double fullRaw, double[] prams)
                {
                    this.fullRaw = fullRaw;
                    this.prams  = prams;
                    longProp = "Carbon Dioxide";
                    prop = "C02";
                    unit = "ppm";
                }

                public override double Xfer(params uint[] raw)
                {
                    // Rounded to whole ppm, where the voltage and current types keep three
                    // decimals.
                    return Math.Round(Measurement.Linear(raw[0], fullRaw, prams[0], prams[1]), 0);
                }
        }
        internal class CurrentAmps : Measurement
        {
                public CurrentAmps(double[] prams)
                {
                        this.prams = prams;
                        longProp = "Current";
                        prop = "Curr";
                        unit = "Amps";
                }

                public CurrentAmps(double fullRaw, double[] prams)
                {
                    this.fullRaw = fullRaw;
                    this.prams = prams;
                    longProp = "Current";
                    prop = "Curr";
                    unit = "Amps";
                }

                public override double Xfer(params uint[] raw)
                {
                    return Math.Round(Measurement.Linear(raw[0], fullRaw, prams[0], prams[1]), 3);
                }
        }
        internal class CurrentMilliAmps : Measurement
        {
                public CurrentMilliAmps(double[] prams)
                {
                        this.prams = prams;
                        longProp = "Current";
                        prop = "Curr";
                        unit = "mA";
                }

                public CurrentMilliAmps(double fullRaw, double[] prams)
                {
                    this.fullRaw = fullRaw;
                    this.prams = prams;
                    longProp = "Current";
                    prop = "Curr";
                    unit = "mA";
                }

                public override double Xfer(params uint[] raw)
                {
                    return Math.Round(Measurement.Linear(raw[0], fullRaw, prams[0], prams[1]), 3);
                }
        }
        internal class LightIntensityLumSqFt : Measurement
        {
                public LightIntensityLumSqFt(bool usUnits)
                {
                        // The unit label is picked here once from metric; Xfer follows the same
                        // flag.
                        metric       = !usUnits;
                        prams        = prams;
                        longProp     = "Light Intensity";
                        prop         = "Intensity";
                        unit         = metric ? "Lux" : "lum/sqf";
                }

                public override double Xfer(params uint[] raw)
                {
                        // Fixed 0..3000 lum/sqf linear range; the metric branch converts to lux
                        // and rounds to a whole number, the US branch keeps one decimal.
                        if (metric)
                                return Math.Round(SqFtToLux(Measurement.Linear(raw[0], fullRaw, 0, 3000)));
                        else
                                return Math.Round(Measurement.Linear(raw[0], fullRaw, 0, 3000), 1);
                }

                public static double SqFtToLux(double inLumSqFt)
                {
                        // Multiplies by the lux per lumen-per-square-foot factor, e.g. 100 lum/sqf
                        // gives 1076.396 lux.
                        return inLumSqFt * 10.76396;
                }
        }
        internal class LightIntensityPendant : Measurement
        {
                public LightIntensityPendant(bool usUnits)
                {
                        metric       = !usUnits;
                        prams        = prams;
                        longProp     = "Light Intensity";
                        prop         = "Intensity";
                        unit         = metric ? "Lux" : "lum/sqf";
                }

                public override double Xfer(params uint[] raw)
                {
                        // Counts below 128 are used as they are. Higher counts take the low 4 bits
                        // plus 16, times 8, times 2 to the power of bits 4 to 6. e.g. 200:
                        // (8+16)*8 = 192, (200>>4)&7 = 4, 192*16 = 3072. Count 128 gives 16*8*1 =
                        // 128, so both ranges meet.
                        double lumsqf = raw[0] < 128 ? raw[0] : (raw[0]%16 + 16)*8*Math.Pow(2, raw[0]>>4 & 7);

                        if (metric)
                                return Math.Round(LightIntensityLumSqFt.SqFtToLux(lumsqf));
                        else
                                return Math.Round(lumsqf);
                }
        }

        internal class Voltage_SimplenetStdBattery : Measurement
        {
            public Voltage_SimplenetStdBattery()
            {
                fullRaw = 256;
                longProp = "Node's Battery Voltage";
                prop = "Batt";
                unit = "V";
            }

            public override double Xfer(params uint[] raw)
            {
                return Math.Round(Voltage(raw[0], fullRaw), 2);
            }

            /// <summary>
            /// The voltage falls as the count rises; e.g. raw 127 with fullRaw 256 gives
            /// 1.74*256/128 = 3.48 V.
            /// </summary>
            public static double Voltage(double rawBatt, double fullRaw)
            {
                return 1.74 * fullRaw / (rawBatt + 1);
            }
        }

        internal class Voltage_StdBattery : Measurement
        {
                public Voltage_StdBattery()
                {
                    fullRaw = 256;
                    longProp = "Logger's Battery Voltage";
                    prop = "Batt";
                    unit = "V";
                }

                public override double Xfer(params uint[] raw)
                {
                    // e.g. raw 127 with fullRaw 256 gives 1.64*256/127.5 ≈ 3.29 V.
                    return Math.Round(Voltage(raw[0], fullRaw), 2);
                }

                public static double Voltage(double rawBatt, double fullRaw)
                {
                    // R 64-byte EEPROM: 1.64
                    // O 128-byte EEPROM: 1.74
                    return 1.64 * fullRaw / (rawBatt + 0.5);
                }
        }

        /// <summary>
        /// Class to handle the reported battery value (measured in millivolts)
        /// from the backchannel for both SimpleStream and SS v3 IP devices
        /// </summary>
        internal class SS_BattVoltage : Measurement
        {
            private double mV;

            /// <summary>
            /// mV is a millivolt reference passed in with the reading; Xfer scales against 1024
            /// counts rather than the fullRaw field.
            /// </summary>
            public SS_BattVoltage(double mV)
            {
                this.mV = mV;
                fullRaw = 256;
                longProp = "Logger's Battery Voltage";
                prop = "Batt";
                unit = "V";
            }

            public override double Xfer(params uint[] raw)
            {
                return Math.Round(Voltage(raw[0], 1024, mV), 2);
            }

            public static double Voltage(double rawBatt, double fullRaw, double mV)
            {
                // Count fraction times the reference in volts, doubled; e.g. raw 512, mV 3300,
                // fullRaw 1024 gives 2*(1689.6/1000... that is 2*(1.6896/1024*1000)) = 3.3 V.
                return 2 * ((rawBatt * mV / 1000) / fullRaw);
            }
        }

        internal class Voltage_StainlessBattery : Measurement
        {
                public Voltage_StainlessBattery()
                {
                        fullRaw = 256;
                        longProp = "Logger's Battery Voltage";
                        prop = "Batt";
                        unit = "V";
                }

                public override double Xfer(params uint[] raw)
                {
                        return Math.Round(Voltage(raw[0], fullRaw), 2);
                }

                public static double Voltage(double rawBatt, double fullRaw)
                {
                        // Same form as the standard battery with 2.5 as the constant; e.g. raw 127
                        // gives 2.5*256/127.5 ≈ 5.02 V.
                        return 2.5 * fullRaw / (rawBatt + 0.5);
                }
        }

        internal class DecagonMilliVolts : Measurement
        {
            public DecagonMilliVolts()
            {
                longProp = "Probe Voltage";
                prop = "Voltage";
                unit = "mV";
            }

            public override double Xfer(params uint[] raw)
            {
                return Math.Round(RawToMV(raw[0]), 2);
            }

            public static double RawToMV(double raw)
            {
                // Always scales against 4096 counts and 2500 mV, whatever fullRaw holds; e.g. raw
                // 2048 gives 1250 mV.
                return ((raw / 4096.0) * 2500);
            }
        }

        internal class DecagonVWC : Measurement
        {
            public DecagonVWC(bool usUnits)
            {
                metric = !usUnits;
                longProp = "Volumetric Water Content";
                prop = "VWC";
                unit = metric ? "m" + cubed + "/m" + cubed : "ft" + cubed + "/ft" + cubed;
            }
            public override double Xfer(params uint[] raw)
            {
                // The label reads m³/m³ or ft³/ft³, but Xfer returns the same number in both cases
                // because it does not read metric.
                return Math.Round(RawToVWC(raw[0]), 5);
            }

            /// <summary>
            /// e.g. raw 1024 gives 625 mV, then 0.00119*625 - 0.401 = 0.34275.
            /// </summary>
            public static double RawToVWC(double raw)
            {
                // f(VWC) = 0.00119 * raw(mV) - 0.401
                return 0.00119 * (DecagonMilliVolts.RawToMV(raw)) - 0.401;
            }
        }
        internal class Temp_Thermistor : Measurement
        {
                public Temp_Thermistor(bool usUnits)
                {
                        metric    = !usUnits;
                        // RB 10000 and RM positive infinity select the plain divider branch in
                        // TempC.
                        prams     = new double[2] { 10000, double.PositiveInfinity };
                        longProp  = "Temperature";
                        prop      = "Temp";
                        unit      = metric ? sDegrees + "C" : sDegrees + "F";
                }

                public Temp_Thermistor(bool usUnits, double fullRaw)
                {
                    this.fullRaw = fullRaw;
                    metric    = !usUnits;
                    prams     = new double[2] { 10000, double.PositiveInfinity };
                    longProp  = "Temperature";
                    prop      = "Temp";
                    unit      = metric ? sDegrees + "C" : sDegrees + "F";
                }


                public Temp_Thermistor(bool usUnits, double fullRaw, double[] prams)
                {
                        this.fullRaw = fullRaw;
                        metric    = !usUnits;
                        this.prams = prams;
                        longProp  = "Temperature";
                        prop      = "Temp";
                        unit      = metric ? sDegrees + "C" : sDegrees + "F";
                }

                public Temp_Thermistor(bool usUnits, double[] prams)
                {
                    metric    = !usUnits;
                    this.prams = prams;
                    longProp  = "Temperature";
                    prop      = "Temp";
                    unit      = metric ? sDegrees + "C" : sDegrees + "F";
                }

                /// <summary>
                /// Computes Celsius first; US units get Fahrenheit through CtoF, and both are
                /// rounded to three places.
                /// </summary>
                public override double Xfer(params uint[] raw)
                {
                        double dTempC = TempC(raw[0], fullRaw, prams[0], prams[1]);
                        return Math.Round( metric ? dTempC : CtoF(dTempC), 3);
                }

                /// <summary>
                /// Fixed at 4096 counts with the default divider values.
                /// </summary>
                public static double Std12BitTempC(double raw)
                {
                        return TempC(raw, 4096, 10000, double.PositiveInfinity);
                }

                public static double StdXBitTempC(double raw, double fullRaw)
                {
                        return TempC(raw, fullRaw, 10000, double.PositiveInfinity);
                }

                /// <summary>
                /// RB scales the divider ratio into a thermistor resistance. RM chooses between a
                /// plain divider and a second form built with a fixed 10000 RA. Counts from 0 to
                /// fullRaw - 1 keep the ratio finite and positive.
                /// </summary>
                public static double TempC(double raw, double fullRaw, double RB, double RM)
                {

                        double l2;
                        raw += 0.5; // correction for .5 offset in ADC readings

                        if (RM == double.PositiveInfinity)
                        {
                                // Ratio of thermistor resistance to RB in a plain divider.
                                double x = raw / (fullRaw - raw);
                                l2 = RB * x;
                        }
                        else
                        {
                                double RA = 10000;
                                // With a finite RM the count spans x2..x1 of the supply, and
                                // X/(1-X) turns that back into a resistance ratio against RB.
                                double x1 = (RA + RM) / (2 * RA + RM);
                                double x2 = (RA) / (2 * RA + RM);
                                double X = x2 + (x1 - x2) * raw / fullRaw;
                                l2 = RB * X / (1 - X);
                        }

                        l2 = Math.Log10(l2);
                        // Celsius as a fourth-order polynomial in log10 of the resistance; e.g.
                        // raw 2047.5 over 4096 counts becomes 2048, ratio 1, resistance 10000, log
                        // 4, and the polynomial gives about 24.98 °C.
                        return 560.112 - 267.344 * l2 + 51.576 * l2 * l2 - 5.539 * l2 * l2 * l2 + 0.24814 * l2 * l2 * l2 * l2;
                }

                public static double CtoF(double C)
                {
                        // e.g. 25 °C gives 77 °F.
                        return C * 9.0 / 5.0 + 32;
                }
        }

    internal class RH_KWon : Measurement
    {
        public RH_KWon()
        {
            longProp = "Relative Humidity";
            prop = "RH";
            unit = "%";
        }

        public override double Xfer(params uint[] raw)
        {
            return Math.Round(RH(raw[0], fullRaw), 3);
        }

        public static double RH(double rawRH, double fullRaw)
        {
            rawRH += 0.5; // correction for .5 offset in ADC readings
            double x = rawRH / (fullRaw - rawRH);
            // The natural log divided by 2.3 is close to log10; at mid-scale (raw 2047.5 over 4096
            // counts) x is 0 and the result is 52.7 %.
            x = Math.Log(x) / 2.3;
            return 52.7 - 20.25 * x + 2.9 * x * x;
        }
    }

    /// <summary>
	/// Class used to convert raw values to relative humidity (%)
	/// for "Ohmic" RH sensors using the RH_Ohmic equation.
	/// </summary>
	internal class RH_Ohmic : Measurement
    {
        public RH_Ohmic()
        {
            longProp = "Relative Humidity";
            prop = "RH";
            unit = "%";
        }

        public RH_Ohmic(double fullRaw)
        {
            this.fullRaw = fullRaw;
            longProp = "Relative Humidity";
            prop = "RH";
            unit = "%";
        }


        /// <summary>
        /// raw[0] is the temperature count and raw[1] the humidity count, so two values must be
        /// passed. The decimals follow the resolution: one up to 256 counts, two up to 1024, three
        /// above.
        /// </summary>
        public override double Xfer(params uint[] raw)
        {
            // rounding to 12 bits for the 12 bit loggers is okay.
            if (fullRaw <= 256)
            {
                return Math.Round(RH(raw[0], raw[1], fullRaw), 1);
            }
            else if (fullRaw <= 1024)
            {
                return Math.Round(RH(raw[0], raw[1], fullRaw), 2);
            }
            else
            {
                return Math.Round(RH(raw[0], raw[1], fullRaw), 3);
            }

        }

        /// <summary>
        /// RH computed using temp in NTC10K3A2 conversion
        /// </summary>
        /// <param name="rawTemp">raw temperature  A/D value </param>
        /// <param name="rawRH">raw RH A/D value  </param>
        /// <param name="fullRaw">10 bit vs 12 bit</param>
        /// <returns>relative humidity %</returns>
        public static double RH(double rawTemp, double rawRH, double fullRaw)
        {
            double tempC = Temp_Thermistor.StdXBitTempC(rawTemp, fullRaw);

            // approximate temperature compensation
            // this is for greater than 25 degrees C
            // adjust RH so readings are not lower than minium of 15%RH 
            double rh;

            // A zero count would give log10 of zero, so it is raised to 1.
            if (rawRH == 0)
                rawRH = 1;

            double x = rawRH / (fullRaw - rawRH);
            x = Math.Log10(x);
            // Temperature correction; at exactly 25 °C the added term is zero and x is unchanged.
            x = x + (x + 1.7) * (tempC - 25.0) * 0.009;

            rh = 45.3762
                    - 18.77 * x
                    + 4.4985 * x * x
                    - 0.0989 * x * x * x
                    - 0.4871 * x * x * x * x;
            // Results below 15 % are raised to 15, with no upper limit; e.g. at 25 °C with x = 0,
            // rh is 45.3762.
            if (rh < 15)
                rh = 15;


            return rh;
        }
    }

        internal class Otter_Pressure : Measurement
        {
            private float[] c;
            private byte[] cal;
            private bool calibrated = false;
            private bool tempComp;
            private int coeffNum = 6;
            private int coeffSize = 4;

            /// <summary>
            /// Calibration is used only when exactly 24 bytes (six 4-byte coefficients) are given.
            /// Otherwise the labels say uncalibrated and Xfer returns raw counts. The unit label
            /// follows usUnits either way.
            /// </summary>
            public Otter_Pressure(bool usUnits, bool tempComp, byte[] calibration)
            {
                metric = !usUnits;
                this.tempComp = tempComp;

                if (calibration != null && calibration.Length == (coeffNum * coeffSize))
                {
                    longProp = "Calibrated Pressure";
                    prop = "Cal Pres";
                    cal = calibration;
                    SetupCalibration();
                    Console.WriteLine( "Pressure Coeff: A:{0} B:{1} C:{2} D:{3} E:{4} F:{5}",c[0],c[1],c[2],c[3],c[4],c[5]);
                }
                else // no calibration data in logger. 
                {
                    longProp = "Uncalibrated Pressure";
                    prop = "UnCal Pres";
                }

                unit = metric ? "kPa" : "psi";
            }

            public void SetupCalibration()
            {
                try
                {
                    // Each coefficient is stored most significant byte first; reversing on
                    // little-endian hosts lets BitConverter read the same float on any platform.
                    byte[] cfb = new byte[coeffSize];
                    c = new float[coeffNum];
                    for (int i = 0; i < coeffNum; i++)
                    {
                        // copy the pressure calibrations into the float buffer
                        // need to preserve the bit ordering for the floats, so it won't be endian dependent.
                        Array.Copy(cal, i * coeffSize, cfb, 0, coeffSize);
                        // now that we have deendianified it into cfb, we can convert it to a single (double)
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(cfb); 
                        c[i] = BitConverter.ToSingle(cfb, 0);
                    }
                    calibrated = true;
                }
                catch
                {
                    // Any exception leaves calibrated false, which switches Xfer to raw counts and
                    // relabels the measurement as a calibration error.
                    longProp = "Error Calibrating Pressure";
                    prop = "ErrorCal Pres";
                    calibrated = false;
                }
            }

            public override double Xfer(params uint[] raw)
            {
                if(calibrated)
                {
                    double P = raw[0];  // sensor raw units
                    // With tempComp the sensor temperature comes from raw[1] as a 1024-count
                    // thermistor reading, otherwise a fixed 15 °C is used, so raw[1] is only
                    // needed when tempComp is set.
                    double dTCsens = tempComp ? Temp_Thermistor.StdXBitTempC(raw[1], 1024) : 15.0; // sensor temp in deg C
                    // Second-order fit in pressure count P and temperature T: c0 + c1 T + c2 P +
                    // c3 T² + c4 P² + c5 T P, giving psi.
                    double dPsiPrel = c[0] +
                                        c[1] * dTCsens +
                                        c[2] * P +
                                        c[3] * dTCsens * dTCsens +
                                        c[4] * P * P +
                                        c[5] * dTCsens * P;

                    // Metric converts psi to kPa, e.g. 10 psi gives about 68.948 kPa.
                    if (metric)
                        dPsiPrel *= 6.89475729316836;
                    return Math.Round(dPsiPrel, 3);
                }
                else
                {
                    // this is a pressure sensor, but it isn't calibrated.  So, we can only return RAW A/D counts.
                    return Math.Round((double)raw[0]);
                }
            }
        }
   
   
        internal class Pressure_mbar : Measurement
        {
                public Pressure_mbar()
                {
                        // from Vendor documentation.
                        longProp = "Pressure";
                        prop = "Pressure";
                        unit = "mBar";
                }

                public override double Xfer(params uint[] raw)
                {
                        // Fixed 660 to 1069.5 mBar over fullRaw counts (4096 unless changed); e.g.
                        // raw 0 gives about 660.05 and raw 4095 about 1069.45.
                        return Math.Round(Measurement.Linear(raw[0], fullRaw, 660, 1069.5),3);
                }
        }
   
        internal class Pressure_inHg : Measurement
        {
                public Pressure_inHg()
                {
                        longProp = "Pressure";
                        prop = "Pressure";
                        unit = "inHg";
                }

                public override double Xfer(params uint[] raw)
                {
                        // Scales the mBar value by 0.0295 per mBar, e.g. 1000 mBar gives 29.5
                        // inHg.
                        double inHg = 0.0295;
                        return Math.Round(inHg * Measurement.Linear(raw[0], fullRaw, 660, 1069.5), 3);
                }
        }
}
