/*
 * Supports the developer console and the sensor settings store. Sensor labels and alarm settings
 * live in Support\Sensors.xml beside the executable; LoadSensorLocations creates that file and its
 * schema when missing, then reads every entry into a Hashtable of SensorInfo keyed by serial
 * number, while SaveSensorLabel and SaveAlarm reload the whole file, change or append one entry
 * and write the full list back. All XML passes through ValidatedXMLLoad and ValidatedXMLSave,
 * which print failures to the console instead of throwing, so callers detect a failed load by a
 * null result. The remaining helpers print exceptions and hex dumps and move byte arrays to and
 * from user-chosen files.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using Telnotro.Core;
using Telnotro.Core.GUI;

namespace Telnotro.Dev
{
    #region UTILITY DECLARATIONS...

    /// <summary>
    /// One console macro read from Support\Commands.xml: a command name, its bytes written as text,
    /// and a description.
    /// </summary>
    class Macro
    {
        public string COMMAND;
        public string HEX_BYTES;
        public string DESCRIPTION;

        public Macro(string inCOMMAND, string inHEX_BYTES, string inDESCRIPTION)
        {
            COMMAND = inCOMMAND;
            HEX_BYTES = inHEX_BYTES;
            DESCRIPTION = inDESCRIPTION;
        }
    }

    /// <summary>
    /// One entry from Sensors.xml: serial number, location label and the alarm settings stored with
    /// it.
    /// </summary>
    class SensorInfo
    {
        public string SERIAL_NUMBER;
        public string LOCATION;
        public string ALARMTYPE;
        public double LOWLIMIT;
        public double HIGHLIMIT;
        public bool UNITS;
        public int COUNT;
        public string NOTE;
        public bool SENDEMAIL; 
        public bool AUDIBLEALARM;

        /// <summary>
        /// An empty or null alarm type becomes "Select" and an empty or null note "n/a", the same
        /// defaults SaveSensorLabel and SaveAlarm write.
        /// </summary>
        public SensorInfo(string inSerialNumber, string inLocation, string alarmType, double lowLimit, double highLimit, bool units, int count, string note, bool sendEmail, bool audibleAlarm) 
        {
            if (alarmType == "" || alarmType == null)
                alarmType = "Select";

            if (note == "" || note == null)
                note = "n/a";


            SERIAL_NUMBER = inSerialNumber;
            LOCATION = inLocation;
            ALARMTYPE = alarmType;
            LOWLIMIT = lowLimit;
            HIGHLIMIT = highLimit;
            UNITS = units;
            COUNT = count;
            NOTE = note;
            SENDEMAIL = sendEmail;
            AUDIBLEALARM = audibleAlarm;
        }

        /// <summary>
        /// Sets only serial number and location; the alarm fields keep their type defaults (null
        /// strings, zero limits, false flags).
        /// </summary>
        public SensorInfo(string inSerialNumber, string inLocation)
        {
            SERIAL_NUMBER = inSerialNumber;
            LOCATION = inLocation;
        }
    }

    class ConsoleUtilities
    {
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region STATIC METHODS...

        public static void ShowException(Exception ex)
        {
            // Prints the message of each exception in the InnerException chain, outermost first,
            // then the stack trace of the innermost one only.
            Console.Write("Exception: ");

            Exception innerEx = ex;
            while (innerEx != null)
            {
                Console.WriteLine(innerEx.Message);
                innerEx = innerEx.InnerException;
            }

            innerEx = ex;
            while (innerEx.InnerException != null) { innerEx = innerEx.InnerException; }
            Console.Write("\r\nStack Trace of Innermost Exception:\r\n" + innerEx.StackTrace);

            Console.WriteLine();
        }

        public static void ShowArray(byte[] inArray, bool showFirst)
        {
            ShowArray(inArray, showFirst, inArray.Length);
        }
        /// <summary>
        /// Prints size bytes as hex followed by a bracketed column of their characters; size must
        /// not exceed inArray.Length. For more than nine bytes a new row starts every 16 bytes, so
        /// 20 bytes print as a row of 16 and a row of 4. With showfirst set, the first byte is
        /// followed by "| " and left out of the character column.
        /// </summary>
        public static void ShowArray(byte[] inArray, bool showfirst, int size)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder ASCII = new StringBuilder();

            for (int i = 0; i < size; i++)
            {
                if (size > 9 && i % 16 == 0 && i != 0)
                {
                    sb.Append(" [" + ASCII.ToString() + "]\r\n");
                    ASCII = new StringBuilder();
                }
                if (i == 0 && showfirst != false)
                {
                    sb.Append(String.Format("{0:X2} | ", inArray[i]));
                }
                else
                {
                    sb.Append(String.Format("{0:X2} ", inArray[i]));
                    ASCII.Append(ToASCII(inArray[i]));
                }
            }

            Console.Write(sb + " [" + ASCII.ToString() + "]");

        }

        public static void SaveArrayAsFile(byte[] data, string filename)
        {
            // Does nothing for null data or an empty file name; filename itself must not be null,
            // since its Length is read.
            if ((data != null) && (filename.Length != 0))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "All Files (*.*)|*.*";
                sfd.FileName = LGHelp.MakeNicePath(filename);
                sfd.Title = "Save Attachment As...";

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // File.Create replaces any file already at the chosen path.
                    BinaryWriter bw = new BinaryWriter(File.Create(sfd.FileName));
                    try
                    {
                        bw.Write(data);
                    }
                    finally
                    {
                        bw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when Commands.xml or Commands.xsd is missing, and throws
        /// InvalidDataException when both exist but the load fails.
        /// </summary>
        public static Hashtable LoadCommandMacros()
        {
            Hashtable macros = null;

            if (File.Exists(Application.StartupPath + @"\Support\Commands.xml") &&
                File.Exists(Application.StartupPath + @"\Support\Commands.xsd"))
            {
                usbCommands usbCommands = (usbCommands)ValidatedXMLLoad(@"\Support\Commands.xml", @"\Support\Commands.xsd", typeof(usbCommands));
                if (usbCommands == null)
                    throw new InvalidDataException(@"Support\Commands.xml could not be read; the console shows why.");
                macros = new Hashtable(usbCommands.macro.Length);

                for (int i = 0; i < usbCommands.macro.Length; i++)
                {
                    // Keyed by command name; a duplicate name makes Hashtable.Add throw
                    // ArgumentException.
                    macros.Add(usbCommands.macro[i].command, new Macro(usbCommands.macro[i].command, usbCommands.macro[i].hexBytes, usbCommands.macro[i].description));
                }

            }

            return macros;
        }

        /// <summary>
        /// Both paths are appended directly to Application.StartupPath, so they must begin with a
        /// backslash. Because a ValidationEventHandler is attached, schema violations are only
        /// printed by ValidationCallBack and do not stop deserialization, and the success line is
        /// printed even after such messages. Any exception is printed and swallowed, leaving a null
        /// return.
        /// </summary>
        public static object ValidatedXMLLoad(string xmlPath, string schemaPath, System.Type objType)
        {
            XmlReader reader = null;
            object obj = null;

            try
            {
                XmlSerializer x = new XmlSerializer(objType);

                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(null, Application.StartupPath + schemaPath);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = schemas;
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);

                reader = XmlReader.Create(Application.StartupPath + xmlPath, settings);

                obj = x.Deserialize(reader);

                Console.WriteLine(xmlPath + " validated with " + schemaPath);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Closing here runs on success and failure alike, so the file is not left open
                // after an exception.
                if (reader != null) reader.Close();
            }
            return obj;
        }

        public static Hashtable LoadSensorLocations()
        {
            Hashtable locations = null;

            // Missing files are created from the blank templates below so the first run has
            // something to load; existing files are never overwritten.
            if (!File.Exists(Application.StartupPath + @"\Support\Sensors.xml"))
            {
                StreamWriter stream = null;

                stream = new StreamWriter(File.Create(Application.StartupPath + @"\Support\Sensors.xml"), Encoding.Default);
                stream.WriteLine(blankSensorsXmlFile);

                stream.Close();
            }

            if (!File.Exists(Application.StartupPath + @"\Support\Sensors.xsd"))
            {
                StreamWriter stream = null;

                stream = new StreamWriter(File.Create(Application.StartupPath + @"\Support\Sensors.xsd"), Encoding.Default);
                stream.WriteLine(blankSensorsXsdFile);

                stream.Close();
            }

            // ValidatedXMLLoad has already printed the reason by the time it returns null.
            sensors sensors = (sensors)ValidatedXMLLoad(@"\Support\Sensors.xml", @"\Support\Sensors.xsd", typeof(sensors));
            if (sensors == null)
                throw new InvalidDataException(@"Support\Sensors.xml could not be read; the console shows why.");

            locations = new Hashtable(sensors.sensor.Length);

            for (int i = 0; i < sensors.sensor.Length; i++)
            {
                // Keyed by serial number as text; two entries with the same serial number make
                // Hashtable.Add throw ArgumentException.
                locations.Add(sensors.sensor[i].serialNumber.ToString(), (new SensorInfo(sensors.sensor[i].serialNumber.ToString(), sensors.sensor[i].location.ToString(), sensors.sensor[i].alarm.alarmType, sensors.sensor[i].alarm.lowLimit, sensors.sensor[i].alarm.highLimit, sensors.sensor[i].alarm.units, sensors.sensor[i].alarm.count, sensors.sensor[i].alarm.alarmNote, sensors.sensor[i].alarm.sendEmail, sensors.sensor[i].alarm.audibleAlarm)));
            }

            return locations;
        }

        /// <summary>
        /// Serializes obj to the path under Application.StartupPath, replacing the file there.
        /// Errors are printed and swallowed, so callers cannot tell whether the file was written.
        /// </summary>
        public static void ValidatedXMLSave(object obj, string xmlPath, string schemaPath, System.Type objType)
        {
            XmlWriter writer = null;

            try
            {
                XmlSerializer x = new XmlSerializer(objType);

                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(null, Application.StartupPath + schemaPath);

                XmlWriterSettings settings = new XmlWriterSettings();
                writer = XmlWriter.Create(Application.StartupPath + xmlPath, settings);

                x.Serialize(writer, obj);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Rewrites the whole of Sensors.xml: every entry whose serial number matches gets the new
        /// location and keeps its alarm settings, and the alarm arguments are used only when no
        /// entry matches and a new one is appended. If the load returns null, the access to
        /// sensors.sensor throws and the error is reported through NotifyForm.
        /// </summary>
        public static void SaveSensorLabel(string serialNumber, string label, string alarmType, double lowLimit, double highLimit, bool units, int count, string note, bool sendEmail, bool audibleAlarm)
        {
            try
            {
                bool match = false;

                if (alarmType == null || alarmType == "")
                    alarmType = "Select";

                if (note == null || note == "")
                    note = "n/a";

                // Collects every existing entry in file order plus any new one, since the
                // deserialized array has a fixed length.
                ArrayList updateSensors = new ArrayList();
                sensors sensors = (sensors)ValidatedXMLLoad(@"\Support\Sensors.xml", @"\Support\Sensors.xsd", typeof(sensors));

                for (int i = 0; i < sensors.sensor.Length; i++)
                {
                    if (sensors.sensor[i].serialNumber.ToString() == serialNumber)
                    {
                        sensors.sensor[i].location = label;
                        match = true;
                    }
                    updateSensors.Add(sensors.sensor[i]);
                }

                if (!match)
                {
                    sensorsSensor sensor = new sensorsSensor();
                    sensor.location = label;
                    sensor.serialNumber = serialNumber;
                    sensor.alarm.alarmType = alarmType;
                    sensor.alarm.lowLimit = lowLimit;
                    sensor.alarm.highLimit = highLimit;
                    sensor.alarm.units = units;
                    sensor.alarm.count = count;
                    sensor.alarm.alarmNote = note;
                    sensor.alarm.sendEmail = sendEmail;
                    sensor.alarm.audibleAlarm = audibleAlarm;
                    updateSensors.Add(sensor);
                }

                sensors updatedSensors = new sensors();
                updatedSensors.sensor = (sensorsSensor[])updateSensors.ToArray(typeof(sensorsSensor));
                // A failure while writing is printed by ValidatedXMLSave rather than reaching the
                // catch below.
                ValidatedXMLSave(updatedSensors, @"\Support\Sensors.xml", @"\Support\Sensors.xsd", typeof(sensors));
               
            }
            catch (Exception ex)
            {
                NotifyForm.ExceptionError("Error Writing New Label", "There was an error writing the label to the sensors.xml file", ex);


            }
        }
        //Save the alarm.
        public static void SaveAlarm(string alarmType, double value, double rangeValue, bool units, int samples, string note, string serialNumber, string label, bool sendEmail, bool audibleAlarm)
        {
            // Same read, change and write as SaveSensorLabel, except that matching entries get
            // every alarm field replaced and keep their location; label is used only for a newly
            // appended entry.
            try
            {
                bool match = false;

                if (alarmType == null || alarmType == "")
                    alarmType = "Select";

                if (note == null || note == "")
                    note = "n/a";

                ArrayList updateSensors = new ArrayList();
                sensors sensors = (sensors)ValidatedXMLLoad(@"\Support\Sensors.xml", @"\Support\Sensors.xsd", typeof(sensors));

                for (int i = 0; i < sensors.sensor.Length; i++)
                {
                    if (sensors.sensor[i].serialNumber.ToString() == serialNumber)
                    {
                        sensors.sensor[i].alarm.alarmType = alarmType;
                        sensors.sensor[i].alarm.lowLimit = value;
                        sensors.sensor[i].alarm.highLimit = rangeValue;
                        sensors.sensor[i].alarm.units = units;
                        sensors.sensor[i].alarm.count = samples;
                        sensors.sensor[i].alarm.alarmNote = note;
                        sensors.sensor[i].alarm.sendEmail = sendEmail;
                        sensors.sensor[i].alarm.audibleAlarm = audibleAlarm;
                        match = true;
                    }
                    updateSensors.Add(sensors.sensor[i]);
                }

                if (!match)
                {
                    sensorsSensor sensor = new sensorsSensor();
                    sensor.location = label;
                    sensor.serialNumber = serialNumber;
                    sensor.alarm.alarmType = alarmType;
                    sensor.alarm.lowLimit = value;
                    sensor.alarm.highLimit = rangeValue;
                    sensor.alarm.units = units;
                    sensor.alarm.count = samples;
                    sensor.alarm.alarmNote = note;
                    sensor.alarm.sendEmail = sendEmail;
                    sensor.alarm.audibleAlarm = audibleAlarm;
                    updateSensors.Add(sensor);
                }

                sensors updatedSensors = new sensors();
                updatedSensors.sensor = (sensorsSensor[])updateSensors.ToArray(typeof(sensorsSensor));
                // As in SaveSensorLabel, a write failure is printed to the console and does not
                // reach the catch below.
                ValidatedXMLSave(updatedSensors, @"\Support\Sensors.xml", @"\Support\Sensors.xsd", typeof(sensors));

            }
            catch (Exception ex)
            {
                NotifyForm.ExceptionError("Error Writing New Label", "There was an error writing the label to the sensors.xml file", ex);
            }
        }

        #endregion
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region HELPER METHODS...

        private static void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            // Only prints the message; returning normally lets the reader carry on past the
            // violation.
            Console.WriteLine("Validation Error: {0}", e.Message);
        }

        /// <summary>
        /// Returns the bytes of a file the user picks, or null if the dialog is cancelled or the
        /// file cannot be read.
        /// </summary>
        public static byte[] LoadBinary()
        {
            byte[] data = null;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "All Files (*.*)|*.*";
            ofd.FileName = "";
            // Appended when the user types a name without an extension.
            ofd.DefaultExt = ".jpg";
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                BinaryReader br = null;
                try
                {
                    br = new BinaryReader(File.Open(ofd.FileName, FileMode.Open, FileAccess.Read));
                    data = br.ReadBytes((int)br.BaseStream.Length);
                }
                catch (Exception ex)
                {
                    NotifyForm.ExceptionError("File Open Error", "An error occurred while parsing or opening the file.", ex);
                }
                finally
                {
                    if (br != null) br.Close();
                }
            }
            return data;
        }

        /// <summary>
        /// Control characters (0x00 to 0x1F and 0x7F to 0x9F) become '.', and every other byte is
        /// shown as the character with the same code: 0x41 gives 'A', 0x0A gives '.'.
        /// </summary>
        public static char ToASCII(byte inByte)
        {
            if (!Char.IsControl((char)inByte))
            {
                return (char)inByte;
            }
            else
            {
                return '.';
            }
        }

        #endregion
        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        #region BLANK ITEMS...

        static string blankSensorsXmlFile = "<?xml version=\"1.0\" encoding=\"utf-8\"?> \r\n" +
            "<sensors> \r\n" +
            "   <sensor> \r\n" +
            "       <serialNumber>1</serialNumber> \r\n" +
            "       <location>default</location> \r\n" +
            "   </sensor> \r\n" +
            "</sensors>\r\n";

        /// <summary>
        /// Written to Sensors.xsd by LoadSensorLocations when that file is absent.
        /// </summary>
        static string blankSensorsXsdFile = "<?xml version=\"1.0\" encoding=\"utf-8\"?> \r\n" +
            "<xs:schema attributeFormDefault=\"unqualified\" elementFormDefault=\"qualified\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"> \r\n" +
            "  <xs:element name=\"sensors\" \r\n" +
            ">    <xs:complexType> \r\n" +
            "      <xs:sequence> \r\n" +
            "        <xs:element maxOccurs=\"unbounded\" name=\"sensor\"> \r\n" +
            "          <xs:complexType> \r\n" +
            "            <xs:sequence> \r\n" +
            "              <xs:element name=\"serialNumber\" type=\"xs:string\" /> \r\n" +
            "              <xs:element minOccurs=\"0\" name=\"name\" type=\"xs:string\" /> \r\n" +
            "              <xs:element minOccurs=\"0\" name=\"alarm\" > \r\n" +
            "                <xs:complexType> \r\n" +
            "                  <xs:sequence> \r\n" +
            "                    <xs:element name=\"alarmType\" type=\"xs:string\" /> \r\n" +
            "                    <xs:element name=\"lowLimit\" type=\"xs:double\" /> \r\n" +
            "                    <xs:element name=\"highLimit\" type=\"xs:double\" /> \r\n" +
            "                    <xs:element name=\"units\" type=\"xs:boolean\" /> \r\n" +
            "                    <xs:element name=\"count\" type=\"xs:int\" /> \r\n" +
            "                    <xs:element name=\"alarmNote\" type=\"xs:string\" />\t\t\t\t\t <xs:element name=\"sendEmail\" type=\"xs:boolean\" /> \r\n" +
            "\t\t\t\t\t <xs:element name=\"audibleAlarm\" type=\"xs:boolean\" /> \r\n" +
            "                  </xs:sequence> \r\n" +
            "                </xs:complexType> \r\n" +
            "              </xs:element> \r\n" +
            "              <xs:element name=\"location\" type=\"xs:string\" /> \r\n" +
            "                <xs:element minOccurs=\"0\" name=\"bitmapPosition\"> \r\n" +
            "                  <xs:complexType> \r\n" +
            "                    <xs:sequence> \r\n" +
            "                      <xs:element name=\"x\" type=\"xs:unsignedByte\" /> \r\n" +
            "                      <xs:element name=\"y\" type=\"xs:unsignedByte\" /> \r\n" +
            "                    </xs:sequence> \r\n" +
            "                  </xs:complexType> \r\n" +
            "              </xs:element> \r\n" +
            "              <xs:element minOccurs=\"0\" name=\"notes\" type=\"xs:string\" /> \r\n" +
            "            </xs:sequence> \r\n" +
            "          </xs:complexType> \r\n" +
            "        </xs:element> \r\n" +
            "      </xs:sequence> \r\n" +
            "    </xs:complexType> \r\n" +
            "  </xs:element> \r\n" +
            "</xs:schema> \r\n";
        #endregion
    }
    #endregion

}
