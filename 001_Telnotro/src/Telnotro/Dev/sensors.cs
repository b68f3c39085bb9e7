using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Telnotro.Dev
{
    /// <summary>
    /// Sensors.xml as read and written by ConsoleUtilities, shaped by its blank Sensors.xsd. Only the
    /// elements the program uses are kept, in the schema's order.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class sensors
    {
        private sensorsSensor[] sensorField;

        [XmlElement("sensor")]
        public sensorsSensor[] sensor
        {
            get { return sensorField; }
            set { sensorField = value; }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class sensorsSensor
    {
        private string serialNumberField;
        // A new sensor, or one read without an alarm element, has a blank alarm.
        private sensorsSensorAlarm alarmField = new sensorsSensorAlarm();
        private string locationField;

        public string serialNumber
        {
            get { return serialNumberField; }
            set { serialNumberField = value; }
        }

        public sensorsSensorAlarm alarm
        {
            get { return alarmField; }
            set { alarmField = value; }
        }

        public string location
        {
            get { return locationField; }
            set { locationField = value; }
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class sensorsSensorAlarm
    {
        // The placeholders of SensorInfo, so a blank alarm is written with every element the
        // schema requires.
        private string alarmTypeField = "Select";
        private double lowLimitField;
        private double highLimitField;
        private bool unitsField;
        private int countField;
        private string alarmNoteField = "n/a";
        private bool sendEmailField;
        private bool audibleAlarmField;

        public string alarmType
        {
            get { return alarmTypeField; }
            set { alarmTypeField = value; }
        }

        public double lowLimit
        {
            get { return lowLimitField; }
            set { lowLimitField = value; }
        }

        public double highLimit
        {
            get { return highLimitField; }
            set { highLimitField = value; }
        }

        public bool units
        {
            get { return unitsField; }
            set { unitsField = value; }
        }

        public int count
        {
            get { return countField; }
            set { countField = value; }
        }

        public string alarmNote
        {
            get { return alarmNoteField; }
            set { alarmNoteField = value; }
        }

        public bool sendEmail
        {
            get { return sendEmailField; }
            set { sendEmailField = value; }
        }

        public bool audibleAlarm
        {
            get { return audibleAlarmField; }
            set { audibleAlarmField = value; }
        }
    }
}
