/*
 * Decides whether one sensor is in alarm from successive readings. Each CheckAlarm call parses one
 * reading string, converts the stored limits when their scale differs from the one the caller
 * passes, and moves a tick counter kept between calls. The alarm state changes only when that
 * counter reaches Count or falls back to zero, so one instance must be kept and called once per
 * reading.
 */
using System;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    public class Alarm
    {
        #region Fields 

        /// <summary>
        /// Only "Below", "Above" and "Outside range" are evaluated; null, "Select" or any other
        /// text makes CheckAlarm return false.
        /// </summary>
        private string AlarmType;
        private double limit;
        private double rangeLimit;
        /// <summary>
        /// Compared with the selectedUnits argument of CheckAlarm; the limits are converted only
        /// when the two differ.
        /// </summary>
        private bool units;
        private int count;
        private string note;
        private string emailAddr;
        private bool send_email;
        private bool audible_alarm;
        private bool configured;
        private bool inAlarm;
        /// <summary>
        /// Shared by every CheckAlarm call and reset only through the AlarmTicks property.
        /// </summary>
        private int alarmTicks;
        /// <summary>
        /// Trimmed from the end of a reading's first token, so "23.5°C" parses as 23.5.
        /// </summary>
        private static char[] trimChars = new [] { 'C', 'F', '/', ' ', '°', '³', 'm','f', 't'};
        #endregion
        #region Constructors
        /// <summary>
        /// With the type left as "Select", CheckAlarm returns false until a real type is set;
        /// limits and Count stay zero.
        /// </summary>
        public Alarm()
        {
            AlarmType = "Select";
            note = "n/a";
        }

        public Alarm(string type, double low, double high, bool units, int samples, string alarmNote)
        {
            AlarmType = type;
            limit = low;
            rangeLimit = high;
            count = samples;
            note = alarmNote;
            this.units = units;
            inAlarm = false;
            alarmTicks = 0;
        }
        #endregion
        #region Properties

        public string Type
        {
            get { return AlarmType; }
            set { AlarmType = value; }
        }

        public double LowLimit
        {
            get { return limit; }
            set { limit = value; }
        }

        public double HighLimit
        {
            get { return rangeLimit; }
            set { rangeLimit = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        public bool Send_Email
        {
            get
            {
                return send_email;
            }
            set
            {
                send_email = value;
            }
        }
           

        public bool Audible_Alarm
        {
            get
            {
                return audible_alarm;
            }
            set
            {
                audible_alarm = value;
            }
        }

        public bool Exists
        {
            get { return configured; }
            set { configured = value; }
        }
        public bool InAlarm
        {           
            get { return inAlarm; }
            set { inAlarm = value; }            
        }

        public string AlarmEmail
        {
            get { return emailAddr; }
            set { emailAddr = value; }
        }

        public int AlarmTicks
        {
            get { return alarmTicks; }
            set { alarmTicks = value; }
        }

        public bool Units
        {
            get { return units; }
            set { units = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Parses values from string.
        /// Compares parsed value agains alarm set point or range.
        /// </summary>
        /// <param name="value">Data string from sensor.</param>
        public bool CheckAlarm(string value, bool selectedUnits)
        {
            // Always true; used only in the comparison with units below.
            bool ret_value = true;
            double val = this.limit;
            double rangeval = this.rangeLimit;
            double data_val = 0.0;

            if (AlarmType == null || AlarmType == "Select")
                return false;
            else
            {
                string[] split_string = value.Split(' ');
                string trimmed_string = split_string[0].TrimEnd(Alarm.trimChars);
                data_val = Convert.ToDouble(trimmed_string);
                // With units false and selectedUnits true, a limit of 77 becomes (77 − 32) / 1.8 =
                // 25; with units true and selectedUnits false, 25 becomes 1.8 × 25 + 32 = 77; when
                // they match, the limits are used as stored.
                if (this.units == false)
                {
                    if (selectedUnits == true)
                    {
                        val = (this.limit - 32) / 1.8;
                        rangeval = (this.rangeLimit - 32) / 1.8;

                    }

                }
                else if (this.units == ret_value)
                {
                    if (selectedUnits == false)
                    {
                        val = (1.8 * this.limit) + 32;
                        rangeval = (1.8 * this.rangeLimit) + 32;
                    }
                }

                // While clear, readings beyond the limit add a tick and other readings do nothing,
                // so exceedances need not be consecutive; while in alarm, readings back inside
                // remove one. With Count 3 and "Below" at 10, readings 8, 12, 9, 7 raise the alarm
                // on the fourth call, and three later readings above 10 clear it.
                switch (AlarmType)
                {
                    #region "Below"
                    case "Below":
                        {
                            if (!inAlarm)
                            {
                                if (data_val < val) alarmTicks += 1;
                                // With Count zero or less, this sets the alarm on the first call
                                // while clear, whatever the reading.
                                if (alarmTicks >= count) inAlarm = true;
                            }
                            else
                            {
                                // A reading equal to the limit neither adds nor removes a tick.
                                if (data_val > val) alarmTicks -= 1;
                                if (alarmTicks <= 0) inAlarm = false;
                            }
                            break;
                        }

                    #endregion

                    #region "Above"
                    case "Above":
                        {
                            if (!inAlarm)
                            {
                                if (data_val > val) alarmTicks += 1;
                                if (alarmTicks >= count) inAlarm = true;
                            }
                            else
                            {
                                if (data_val < val) alarmTicks -= 1;
                                if (alarmTicks <= 0) inAlarm = false;
                            }
                            break;
                        }
                    #endregion

                    #region "Outside range"
                    case "Outside range":
                        {
                            if (!inAlarm)
                            {
                                // A reading equal to either bound neither adds nor removes a tick.
                                if ((data_val < val) || (data_val > rangeval)) alarmTicks += 1;
                                if (alarmTicks >= count) inAlarm = true;
                            }
                            else
                            {

                                if ((data_val > val) && (data_val < rangeval)) alarmTicks -= 1;
                                if (alarmTicks <= 0) inAlarm = false;

                            }
                            break;
                        }
                    #endregion
                    // Leaves the tick count and alarm state untouched.
                    default:
                        return false;
                }
            }
           
                return inAlarm;
        }

        #endregion
    }
}
