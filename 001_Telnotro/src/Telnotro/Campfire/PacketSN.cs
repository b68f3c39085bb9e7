using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using Telnotro.Core;
using Telnotro.Campfire.Properties;
using Telnotro.Cumulous.Persistence.Pocos;

namespace Telnotro.Campfire
{
/// <summary>
///
///	                       PacketSN
///
///  Serial number packets are proprietary data packets that 
///  are transmitted from wireless measurement sensors to wireless
///  network nodes.  They are received by the PC Receiver dongle to
///  be shown in HOBOnode Viewer software.
///
/// </summary>
    class PacketSN : Packet
    {
        private static uint mNetworkId = 0xFFFF;

        public static uint NetworkId
        {
	        get { return mNetworkId; }
	        set { mNetworkId = value;  }
        }

        #region fakePackets

        /**
         * Fake packets can be created by sniffing some real packets from the PC Receiver dongle 
         * and parsing out the relevant data in a program like 'Fake PacketsGUI Gen_3.0'.
         */
        public static byte[] FAKE_W_RCVR_USB = {
            0x20,0xC1,0x33,  // hop
            0xE0,0x0C,0x01, // slot 0
            0x00,0x00,0x02,0x00,0xFF,0xFF,0xFF,0xFF,0x10,0x01,0x01,0x50, // Radio details (always same for PC Receiver dongle)
            0x28,0x00,0x00,0x03,0x01,0x11,0x40,0x00,0x1F,0x28,0x04,0x7F,0x7F,0x7F,0x00 // last 3 bytes is timestamp; seconds, minutes, hours
            }; 
        public static byte[] FAKE_W_REPEATER = {
            0x20,0xC1,0x33, // hop
            0x40,0x0E,0x01, // slot 0
            0x00,0x00,0x90,0x00,0x00,0x00,0x00,0x0E,0x10,0x10,0x05,0x9F,0x2F,
            0x00, // id - not actually included in SN packets, but used in software to track sensors
            0x00, // options
            0x03,0x01,0xEB,0x9F, // unknown header
            0x00, // rssi (?)
            0x79,0x0F, // CRC
            0x04, // battery
            0x00,0x00,0x00,0x00 // last 3 bytes is timestamp; seconds, minutes, hours
            }; 
        public static byte[] FAKE_W_TMP = {
            0x22,0xC1,0x33, // hop
            0x40,0x0E,0x01, // slot 0
            0x00,0x00,0x27,0x00,0x00,0x00,0x0B,0xBC,0x10, // NETWORK ID (hop) - not actually included in SN packets, but used in software to track sensors
            0x30, // id - not actually included in SN packets, but used in software to track sensors
            0x05,0x98, // header
            0x39,0x00,0x00,0x05,0x08,0x28,0x01, // unknown header
            0xFC,0x98, // firmware/model code
            0x00, // status (unused)
            0x6C,0x80,	// Tair
            0x04, // battery percentage
            0x3C,0x00,0x02,0x07 // last 3 bytes is timestamp; seconds, minutes, hours
            }; 
        public static byte[] FAKE_W_SMC = {
            0x22,0xC1,0x33, // hop
            0x40,0x0E,0x01, // slot 0
            0x00,0x00,0x28,0x00,0x00,0x00,0x0B,0xD5,0x10, // NETWORK ID (hop) - not actually included in SN packets, but used in software to track sensors
            0x31, // id - not actually included in SN packets, but used in software to track sensors
            0x05,0x98, // header
            0x45,0x00,0x00,0x05,0x03,0xE8,0x02, // unknown header
            0x01,0x98, // firmware/model code
            0x00, // status (unused)
            0x59,0x4A,	// CRC
            0x04, // battery percentage
            0x43,0x00,0x02,0x06 // last 3 bytes is timestamp; seconds, minutes, hours
            }; 		
        #endregion

	    /**
	     * Parse the serial number packet. Grab interesting data, and set up a spot of readings.
	     */
	    public static void Build(byte[] pkt, CampfireForm f, DateTime rcvTime)
	    {
		    // A ConfigurationException from reading the settings leads to the reset prompt below.
		    // Any other exception ends this packet with no message and leaves whatever rows were
		    // already added.
		    try
		    {
			    // UseBothUnitTypes wins over UseMetric, and English applies only when both are
			    // off.
			    DisplayMode dispMode;
			    if( Settings.Default.UseBothUnitTypes ){
				        dispMode = DisplayMode.All;
			    }
			    else if( Settings.Default.UseMetric ){
				        dispMode = DisplayMode.Metric;
			    }
			    else {
				        dispMode = DisplayMode.English;
			    }
			    // The settings are read once, so every observation in this packet is handled with
			    // the same choices.
			    bool unitsTabEnabled = Settings.Default.UnitTabEnabled;
			    bool nodeTabEnabled = Settings.Default.NodeTabEnabled;
			    bool realTabEnabled = Settings.Default.RealTabEnabled;
			    bool snRawTabEnabled = Settings.Default.snRawTabEnabled;
			    bool logToFile = Settings.Default.LogToFile;

			    // bitIndex counts bits, not bytes (the CRC step divides it by 8). Each read
			    // advances it, so the reads below must stay in the order the fields are sent.
			    uint bitIndex = 0;

			    // Parse out bytes, increment the index.
			    uint radioId = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint nwkCtlId = LGHelp.IncXBits( 16, ref bitIndex, pkt );
			    uint destId = LGHelp.IncXBits( 16, ref bitIndex, pkt );
			    uint radioCtl = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint srcSlot = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint destSlot = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint slotId = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint hdrDestSlot = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint srcId = LGHelp.IncXBits( 32, ref bitIndex, pkt );

			    uint model = LGHelp.IncXBits( 16, ref bitIndex, pkt );
			    uint options = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint batt = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint rssi = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint repeaterOptions = LGHelp.IncXBits( 8, ref bitIndex, pkt );

			    // Each count byte comes right before its block. nObs sets the size of data0, nObs2
			    // of data1 and nUnk of data2.
			    uint nObs = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    byte[] data0 = LGHelp.IncXBytes( nObs, ref bitIndex, pkt );
			    uint nObs2 = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    byte[] data1 = LGHelp.IncXBytes( nObs2, ref bitIndex, pkt );

			    uint nUnk = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    byte[] data2 = LGHelp.IncXBytes( nUnk, ref bitIndex, pkt );

			    uint snCRC = LGHelp.IncXBits( 16, ref bitIndex, pkt );

			    /*
			     * Calculate the CRC of the passed payload.
			     */
			    uint crc = 0;
			    // The CRC covers the bytes from index 1 up to the CRC field, so radioId and the
			    // two CRC bytes are left out. For example, if bitIndex/8 is 40, crcBytes is 37 bytes,
			    // copied from pkt[1] to pkt[37]. This must run before the tail reads move bitIndex
			    // on.
			    byte[] crcBytes = new byte[(bitIndex/8)-1-2];
			    Array.Copy( pkt, 1, crcBytes, 0, crcBytes.Length );		// Get byte array to calculate CRC.
			    crc = F.CalcCRC16Bytes( crcBytes, (ushort)crcBytes.Length );
			    // A packet whose CRC field matches neither byte order of crc is corrupt, and nothing of
			    // it is shown, logged or stored (FAKE_W_TMP carries its CRC low byte first,
			    // FAKE_W_RCVR_USB high byte first).
			    if( snCRC != F.SWAP( (ushort)crc ) && snCRC != crc )
				    return;

			    uint tail0 = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint tail1 = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint tail2 = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint tail3 = LGHelp.IncXBits( 8, ref bitIndex, pkt );
			    uint tailSlot = LGHelp.IncXBits( 8, ref bitIndex, pkt );

			    // This is a static field, so every packet overwrites NetworkId with its destId.
			    mNetworkId = destId;

    // ***********************   RAW TABLE   ***********************
			    if( snRawTabEnabled ){
				        string[] rawRow = {
					        string.Format("{0:X02}", radioId),
					        string.Format("{0:X04}", nwkCtlId),
					        string.Format("{0:X04}", destId),
					        string.Format("{0:X02}", radioCtl), string.Format("{0:X02}", srcSlot), string.Format("{0:X02}", destSlot),
					        string.Format("{0:X02}", slotId), string.Format("{0:X02}", hdrDestSlot), string.Format("{0:D08}", srcId),
					        string.Format("{0:X04}", model), string.Format("{0:D02}",options),
					        string.Format("{0:X02}", batt),	string.Format("{0:D02}", rssi), string.Format("{0:X02}",repeaterOptions),
					        string.Format("{0:X02}",nObs),
					        LGHelp.GetByteString( data0 ), string.Format("{0:X02}", nObs2), LGHelp.GetByteString( data1 ),
					        string.Format("{0:X02}", nUnk), LGHelp.GetByteString( data2 ),
					        string.Format("{0:X04}", snCRC),
					        string.Format("{0:X02}", tail0),
					        string.Format("{0:X02}", tail1),
					        string.Format("{0:X02}", tail2),
					        string.Format("{0:X02}", tail3),
					        string.Format("{0:X02}", tailSlot)
				        };

				        // The raw log is stamped with the current UTC time plus LocalTZOffset, not
				        // with rcvTime.
				        DateTime rawTime = DateTime.UtcNow + CampfireForm.LocalTZOffset;
				        f.RawAppendToListView( f.rawSNLV, true, false, rawRow );
				        // The first column is replaced only after the list view row has been
				        // added, so the log line carries the time where the table shows radioId.
				        rawRow[0] = string.Format("{0}",rawTime);
				        f.AppendToPacketLogFile(LGHelp.StringArrayToTSV(rawRow));
			    }
    // ***********************   END: RAW TABLE   ***********************


			    int signalStrength = F.SN_RSSI2Bars(rssi);		// This is the signalStrength
			    // The model is picked from the model code and data0, while the values come from
			    // data1. The loop indexes props, units and sources by position in tmpobs, so each
			    // must have at least as many entries.
			    WSModel wsModel = WSModel.GetModel(model, data0, dispMode);
			    double[] tmpobs = wsModel.RealValues(data1);
			    string[] props = wsModel.Props();
			    string[] units = wsModel.Units();
			    string[] sources = wsModel.Sources();
			    string sensorData = "";

			    #region POINT DISPLAY

			    for(int i=0;i<tmpobs.Length;i++)
			    {	
				    string propsUnits = props[i] + " (" + units[i] + ")";
				    string theObs;
				    // W-TMB values are shown with 2 decimals and W-SMC values with 3. Other parts
				    // use the default double format.
				    if( wsModel.part == "W-TMB" ){
					    theObs = string.Format("{0:F02} {1} ", tmpobs[i], units[i] );
				    }
				    else if( wsModel.part == "W-SMC" ){
					    theObs = string.Format("{0:F03} {1} ", tmpobs[i], units[i] );
				    }
				    else {
					    theObs = string.Format("{0} {1} ", tmpobs[i], units[i] );
				    }

				    sensorData = sensorData + theObs + " ";

				    DateTime cookTime = rcvTime;

				    // The time is cut down to the whole minute, for example 10:42:37.250 becomes
				    // 10:42:00.000.
				    cookTime = cookTime.AddSeconds( -rcvTime.Second );
				    cookTime = cookTime.AddMilliseconds( -rcvTime.Millisecond );

    // ***********************   SENSOR GRAPHS   ***********************
				    // show sensor graphs?
				    if( unitsTabEnabled )
					    TryAddPointToPlot(f, cookTime, srcId, propsUnits,  propsUnits, tmpobs[i], 0, sources[i] );  // Tab 0 from right

				    // show sensor graphs?
				    if( nodeTabEnabled )
					    TryAddPointToPlot(f, cookTime, srcId, srcId.ToString(), propsUnits, tmpobs[i], 1, sources[i] );  // Tab 1 from right
    // ***********************   END: SENSOR GRAPHS   ***********************

    // ***********************   POINTS TABLE   ***********************
				    string[] pointRow = {
					        (i == 0) ? rcvTime.ToString() : "",				// Receive Time
					        srcId.ToString(),									// Sensor ID
					        slotId.ToString(),								// Slot No
					        rcvTime.ToString(),								// Time of last reading
					        sources[i], 									// "Current" (current measurement page) or "Older" (older measurements)
					        props[i],										// sensor type
					        tmpobs[i].ToString(),							// sensor value
					        units[i],										// sensor units
					        (i == 0) ? F.HWSBattString(batt) : "",			// Battery percentage
					        (i == 0) ? signalStrength.ToString() : ""		// Signal Strength
				        };
    
				    // show points table?
				    if( realTabEnabled ){
					    // Only the first row of a packet is flagged, and only that row carries the
					    // receive time, battery and signal strength.
					    f.AppendToRealListView( f.pointsLV, false, (i==0), pointRow );
				    }

				    // log to file?
				    if( logToFile ){
					    // Have the logging file use the appropriate header.
					    if(f.rowNum == 0)
					    {
						    // rowNum counts every observation row whether logging is on or not. So
						    // the header is written only if logging is on for the very first row.
						    f.AppendToLogFile( f.GetHeader(f.pointsLV) );
					    }
					    f.AppendToLogFile(LGHelp.StringArrayToCSV(pointRow));
				    }
            f.rowNum++;
    // ***********************   END: POINTS TABLE   ***********************
			    }

			    #endregion POINT DISPLAY

			    #region SERIAL_NUMBERS

			    // Get whatever is already in the Parent column for this ESN item.
			    string dad = f.slotsLV.Items[(int)srcSlot].SubItems[2].Text;

			    // if dad = 'self', make it = '-'
			    if( dad == srcId.ToString() ) {
				        // A sensor whose parent column holds its own id is shown with "-" as its
				        // parent. The original value still goes in the column used by RePair.
				        dad = "-";
			    }

			    // Parse up serial numbers page of interface.
			    f.UpdateSerialNumbers(
				        new string[] {
					        f.SensorLabel( srcId.ToString() ),						// Sensor Label
					        srcId.ToString(),									// Electronic Serial Number
					        (wsModel.part == "?") ? string.Format("0x{0:X02}", model) : string.Format("{0}", wsModel.part), 		// Product id flag - relies on correct functioning of 'model' variable!
                            rcvTime.ToString(),									// Time being updated.
					        sensorData,											// Display of the last IN-BOUND readings
					        F.HWSBattString( batt ),							// Battery display.
					        (wsModel.part == "W-RCVR-USB") ? "N/A" : signalStrength.ToString() + "/5",	// Signal Strength (using bracket display)
					        slotId.ToString(),									// Slot ID
					        "",													// Parent ID
					        "",													// Parent ESN
					        "",													// Parent Label
					        "",													// Empty
					        f.SensorLabel( dad )==  "<none>" ? dad : f.SensorLabel( dad ),	// Parent's sensor label
					        tailSlot.ToString(),
					        string.Format("0x{0:X02} {1:X02} {2:X02}", radioCtl, hdrDestSlot, options),
					        repeaterOptions.ToString(),
					        dad,												// Original dad, used for reference by RePair.
					        ""
				        }
				    );
				    // The parent lookup above reads the row at srcSlot, while this line marks the
				    // row at tailSlot.
				    f.ChangeListViewText(f.slotsLV, (int)tailSlot, 1,
				        new string[] { "Active", srcId.ToString(), rcvTime.ToString() });

			    #endregion SERIAL_NUMBERS


			    #region DATABASE IN

			    // Trend points into database
    // ***********************   DATABASE IN PORT   ***********************
			    if (wsModel.part.Equals("W-TMB") || wsModel.part.Equals("W-SMC") /* If it's a sensor */)
			    {
				    // Only W-TMB and W-SMC packets reach the database. A new request is built for
				    // each packet and given to its own thread, so later packets never change it.
				    var request = new DataBaseQuery();
				    request._In_Request.Deployment.Devices = new ArrayList();

				    #region PARENTS AS SENSORS
				    // This is (unfortunately) the only way for the database to persist base station/repeater SN packets properly
					    SimpleSensor sensorParent = new SimpleSensor();
					    // The device and its single sensor share one serial number, and the
					    // sensor's SubSerialNumber is always "1".
					    SimpleDevice pd = new SimpleDevice();
					    pd.SerialNumber = srcId.ToString();
					    pd.BatteryPercentage = batt;
					    pd.SignalStrength = signalStrength;
					    pd.Product = new SimpleProduct();
					    pd.Product.ProductName = wsModel.part;
					    pd.Product.ProductCode = wsModel.model;
					    pd.Product.Manufacturer = "Example Instruments";
					    pd.Position = new SimplePosition();
					    pd.Position.Name = f.SensorLabel(srcId.ToString());
					    pd.Position.X = 0.0M;
					    pd.Position.Y = 0.0M;
					    pd.Position.Z = 0M;
					    pd.Sensors = new ArrayList();

					    sensorParent.SerialNumber = srcId.ToString();
					    sensorParent.SubSerialNumber = 1.ToString();
					    sensorParent.MeasurementType = new SimpleMeasurementType();
					    // The sensor's measurement type comes from the first channel only, while
					    // the observations below cover every channel.
					    sensorParent.MeasurementType.MeasurementType = wsModel.props[0];
					    sensorParent.MeasurementType.MeasurementTypeShort = wsModel.units[0];
					    sensorParent.Product = new SimpleProduct();
					    sensorParent.Product.ProductName = wsModel.part;
					    sensorParent.Product.ProductCode = wsModel.model;
					    sensorParent.Product.Manufacturer = "Example Instruments";
					    sensorParent.Position = new SimplePosition();
					    sensorParent.Position.Name = f.SensorLabel(srcId.ToString());
					    sensorParent.Position.X = 0.0M;
					    sensorParent.Position.Y = 0.0M;
					    sensorParent.Position.Z = 0M;
					    sensorParent.GroupTags = new ArrayList(); // must be included for grouping to be set up properly on the server
					    var pg1tag = new SimpleGroupTag();
					    pg1tag.Name = "Group 1"; // must be included for grouping to be set up properly on the server
					    sensorParent.GroupTags.Add(pg1tag); // must be included for grouping to be set up properly on the server
					    sensorParent.Observations = new ArrayList();

					    var rawValues = wsModel.RawValues(data1);
					    for (int i = 0; i < tmpobs.Length; i++)
					    {
						    // stolen directly from above
						    string propsUnits = props[i] + " (" + units[i] + ")";
						    string theObs;
						    // Unlike the display strings, this value has no space before the unit
						    // and no fixed number of decimals.
						    theObs = string.Format("{0}{1} ", tmpobs[i], units[i]);

						    DateTime cookTime = rcvTime;
						    cookTime = cookTime.AddSeconds(-rcvTime.Second);
						    cookTime = cookTime.AddMilliseconds(-rcvTime.Millisecond);

						    var obs = new SimpleObservation();
						    // The stored timestamp is the Ticks of rcvTime cut down to the whole
						    // minute, the same as the plotted points.
						    obs.Timestamp = cookTime.Ticks;
						    obs.Value = theObs;
						    // If RawValues returns fewer entries than tmpobs, each missing raw
						    // value is stored as 0.
						    obs.RawValue = i < rawValues.Length ? rawValues[i] : 0;
						    obs.UnitOfMeasurement = propsUnits;
						    sensorParent.Observations.Add(obs);
					    }

					    pd.Sensors.Add(sensorParent); // add the sensor to the device
					    request._In_Request.Deployment.Devices.Add(pd); // add the device to the request
				    #endregion // PARENTS AS SENSORS

				    try
				    {
					    // The insert runs on its own thread so the receive path does not wait on
					    // the database. The thread is not a background thread, so a pending insert
					    // keeps the process alive until it returns.
					    var t = new Thread(new ParameterizedThreadStart(InsertObservations));
					    t.Name = "database_in";
					    t.Start(request);
				    }
				    catch (Exception /*ex*/)
				    {
				    }
			    }
    // ***********************   END: DATABASE IN PORT   ***********************
    
			    #endregion DATABASE IN
		    }
	        catch (ConfigurationException ex)  // If we catch the correct exception type
            {
                // Find the exception's filename.
                string fn = "";
                // The filename is taken from the exception, or else from an inner
                // ConfigurationException. It stays empty when neither has one.
                if (!string.IsNullOrEmpty(ex.Filename) )
                {
                    fn = ex.Filename;
                }
                else if(ex.InnerException is ConfigurationException)
                {
                    ConfigurationException innerEx = ex.InnerException as ConfigurationException;
                    if ( !string.IsNullOrEmpty(innerEx.Filename) )
                    {
                        fn = innerEx.Filename;
                    }
                }

                // Ask about how to fix it.
                DialogResult result = MessageBox.Show("HOBOnode Viewer has detected that your user settings file has become corrupted. This may be due to a crash or improper exiting of the program. HOBOnode Viewer must reset your user settings in order to continue.\n\nClick Yes to reset your user settings and continue.\n\nClick No if you wish to attempt manual repair or to rescue information before proceeding.", "Corrupt user settings", MessageBoxButtons.YesNo, MessageBoxIcon.Error);

                if (result == DialogResult.Yes)  
                {
                    if(File.Exists(fn) )
                    {
                        File.Delete( fn );
                    }

                    // Restart starts a new instance and closes this one.
                    System.Windows.Forms.Application.Restart();
                }
                else // quit program
                {
                    // Kill ends the process at once, without closing forms or finishing log
                    // writes.
                    Process.GetCurrentProcess().Kill();
                }
            }
		    catch(Exception /*ex*/)
		    {
		    }
	    }

	    /// <summary>
	    /// Holding theRequest.Lock stops inserts that share the same lock object from overlapping.
	    /// An insert that throws is dropped without any report.
	    /// </summary>
	    static void InsertObservations(object request)
	    {
		    var theRequest = request as DataBaseQuery;

		    try
		    {
			    System.Threading.Monitor.Enter(theRequest.Lock);

    			theRequest._In_Facade.InsertObservation( theRequest._In_Request );
		    }
		    catch (Exception /*ex*/)
		    {

		    }
		    finally {System.Threading.Monitor.Exit(theRequest.Lock);theRequest=null;}
	    }

    }
}
