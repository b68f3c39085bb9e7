using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Telnotro.Core;
using Telnotro.Dev;
using Telnotro.Campfire.Properties;
using SimpleNET_Network_Tree;
using UsbLibrary;

namespace Telnotro.Campfire
{
    /// <summary>
    /// The main window: lists, plots, USB log and network tree of the receiver's packets.
    /// </summary>
    public partial class CampfireForm : Form
    {
        /// <summary>
        /// Held as object so that the class loads where WPF does not exist.
        /// </summary>
        private static object deviceTree;
        private static Hashtable locations = new Hashtable();
        private Hashtable macros;
        private UsbHidPort usb;
        private ArrayList pktAL = new ArrayList();
        private Queue reportsQueue = Queue.Synchronized(new Queue());
        public int rowNum;

        public CampfireForm()
        {
            InitializeComponent();
            for (int slot = 0; slot <= byte.MaxValue; slot++)
            {
                slotsLV.Items.Add(new ListViewItem(new string[] { slot.ToString(), "", "", "" }));
            }
            useSIUnitsMenuItem.Checked = Settings.Default.UseMetric;
            unitTabMenuItem.Checked = Settings.Default.UnitTabEnabled;
            nodeTabMenuItem.Checked = Settings.Default.NodeTabEnabled;
            realTabMenuItem.Checked = Settings.Default.RealTabEnabled;
            snRawTabMenuItem.Checked = Settings.Default.snRawTabEnabled;
            logToFileMenuItem.Checked = Settings.Default.LogToFile;
            plotPointsEnabledMenuItem.Checked = Settings.Default.plotPointsEnabled;
            ShowTabs();

            locations = ConsoleUtilities.LoadSensorLocations();
            macros = ConsoleUtilities.LoadCommandMacros();
            if (Type.GetType("Mono.Runtime") == null)
            {
                CreateTree();
            }

            usb = new UsbHidPort();
            usb.OnSpecifiedDeviceArrived += usb_OnSpecifiedDeviceArrived;
            usb.OnSpecifiedDeviceRemoved += usb_OnSpecifiedDeviceRemoved;
            usb.OnDataRecieved += usb_OnDataRecieved;
            usb.VendorId = (int)RCV_VID.TELNOTRO_VID;
            // Arrival, not SpecifiedDevice, tells that the lookup found the receiver: its reports
            // may already have run out and removed it again.
            bool arrived = false;
            usb.OnSpecifiedDeviceArrived += delegate { arrived = true; };
            foreach (int pid in new int[] { (int)RCV_PID.SN_RECEIVER, (int)RCV_PID.SS_RECEIVER })
            {
                usb.ProductId = pid;
                usb.CheckDevicePresent();
                if (arrived) break;
            }
            if (!arrived)
            {
                statusBar.Text = "Receiver not found";
            }
        }

        #region static members

        public static NetworkTree device_tree
        {
            get { return (NetworkTree)deviceTree; }
            set { deviceTree = value; }
        }

        public static TimeSpan TZOffset
        {
            get { return Settings.Default.TZOffset; }
        }

        public static TimeSpan LocalTZOffset
        {
            get { return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now); }
        }

        public static bool GetUnits()
        {
            return Settings.Default.UseMetric;
        }

        public static void setLabel(string label, string serial)
        {
            SensorInfo info = (SensorInfo)locations[serial];
            if (info == null)
            {
                info = new SensorInfo(serial, label, "", 0, 0, false, 0, "", false, false);
            }
            ConsoleUtilities.SaveSensorLabel(serial, label, info.ALARMTYPE, info.LOWLIMIT, info.HIGHLIMIT, info.UNITS, info.COUNT, info.NOTE, info.SENDEMAIL, info.AUDIBLEALARM);
            locations = ConsoleUtilities.LoadSensorLocations();
        }

        public static void setAlarm(string type, double low, double high, bool siUnits, int samples, string note, string serial, string label, bool email, bool audible)
        {
            ConsoleUtilities.SaveAlarm(type, low, high, siUnits, samples, note, serial, label, email, audible);
            locations = ConsoleUtilities.LoadSensorLocations();
        }

        #endregion

        #region lists and logs

        public string SensorLabel(string serial)
        {
            SensorInfo info = (SensorInfo)locations[serial];
            return (info == null) ? "<none>" : info.LOCATION;
        }

        /// <summary>
        /// Adds the row of a new serial number (column 1) or updates its row, then the network tree.
        /// </summary>
        public void UpdateSerialNumbers(string[] arr)
        {
            ListViewItem row = null;
            foreach (ListViewItem item in serialNumbersLV.Items)
            {
                if (item.SubItems[1].Text == arr[1]) row = item;
            }
            if (row == null)
            {
                serialNumbersLV.Items.Add(new ListViewItem(arr));
            }
            else
            {
                ChangeListViewText(serialNumbersLV, row.Index, 0, arr);
            }
            if (deviceTree != null)
            {
                UpdateTree(arr);
            }
        }

        /// <summary>
        /// Writes arr into the sub-items of the row from column col on.
        /// </summary>
        public void ChangeListViewText(ListView lv, int row, int col, string[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                lv.Items[row].SubItems[col + i].Text = arr[i];
            }
        }

        /// <summary>
        /// Adds a reading row; flagged marks the first row of a packet.
        /// </summary>
        public void AppendToRealListView(ListView lv, bool fixedFont, bool flagged, string[] arr)
        {
            ListViewItem item = new ListViewItem(arr);
            if (fixedFont) item.Font = usbLogTB.Font;
            if (flagged) item.BackColor = System.Drawing.Color.LightYellow;
            lv.Items.Add(item);
            // The oldest rows go first once the table holds more than MaxPlotTableRows.
            while (lv.Items.Count > Settings.Default.MaxPlotTableRows)
            {
                lv.Items.RemoveAt(0);
            }
            if (Settings.Default.AutoScrollOnUpdate)
            {
                item.EnsureVisible();
            }
        }

        /// <summary>
        /// Adds a raw packet row, hex bytes shown in a fixed font.
        /// </summary>
        public void RawAppendToListView(ListView lv, bool fixedFont, bool flagged, string[] arr)
        {
            AppendToRealListView(lv, fixedFont, flagged, arr);
        }

        public string GetHeader(ListView lv)
        {
            string[] header = new string[lv.Columns.Count];
            for (int i = 0; i < header.Length; i++)
            {
                header[i] = lv.Columns[i].Text;
            }
            return LGHelp.StringArrayToCSV(header);
        }

        public void AppendToLogFile(string line)
        {
            File.AppendAllText(Path.Combine(Application.StartupPath, "ReadingsLog.csv"), line + Environment.NewLine);
        }

        /// <summary>
        /// The packet log is written only when logging to file is on.
        /// </summary>
        public void AppendToPacketLogFile(string line)
        {
            if (Settings.Default.LogToFile)
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "PacketLog.txt"), line + Environment.NewLine);
            }
        }

        /// <summary>
        /// Adds a line to the USB log, which keeps the last ConsoleCharBufferSize characters once it
        /// has grown past that by ConsoleCharBufferSlack.
        /// </summary>
        public void USBWrite(string line)
        {
            usbLogTB.AppendText(line + Environment.NewLine);
            int size = Settings.Default.ConsoleCharBufferSize;
            if (usbLogTB.TextLength > size + Settings.Default.ConsoleCharBufferSlack)
            {
                usbLogTB.Text = usbLogTB.Text.Substring(usbLogTB.TextLength - size);
            }
        }

        private void LogReport(Report r)
        {
            USBWrite(r.pktTime.ToString("HH:mm:ss.fff") + " " + r.pktType + ": " + LGHelp.GetByteString(r.pkt));
        }

        #endregion

        #region receiver

        /// <summary>
        /// Sends a command such as "IO 05 00 41 23": after the report id, the bytes of the macro in
        /// Support\Commands.xml whose command word begins the text, then the hex arguments. The first
        /// argument is the slot of the device addressed, whose command is then in progress.
        /// </summary>
        public void DoCommand(string command)
        {
            Macro macro = null;
            if (macros != null)
            {
                foreach (Macro m in macros.Values)
                {
                    if (command == m.COMMAND || command.StartsWith(m.COMMAND + " ")) macro = m;
                }
            }
            if (macro == null)
            {
                USBWrite("Unknown command: " + command);
                return;
            }
            if (usb.SpecifiedDevice == null)
            {
                USBWrite("No receiver for command: " + command);
                return;
            }
            string[] args = command.Substring(macro.COMMAND.Length).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] data = new byte[usb.SpecifiedDevice.OutputReportLength];
            int n = 1;
            foreach (string hex in (macro.HEX_BYTES + " " + string.Join(" ", args)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                data[n++] = Convert.ToByte(hex, 16);
            }
            LogReport(new Report(DateTime.UtcNow + LocalTZOffset, Report.ReportType.Output, data));
            usb.SpecifiedDevice.SendData(data);
            if (deviceTree != null && args.Length > 0)
            {
                UpdateCommandStatus(Convert.ToByte(args[0], 16), 0);
            }
        }

        private void usb_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            SetStatus("Receiver connected");
        }

        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            SetStatus("Receiver removed");
        }

        private void SetStatus(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), text);
                return;
            }
            statusBar.Text = text;
            USBWrite(text);
        }

        /// <summary>
        /// Input reports arrive on the receiver's thread; they are queued and handled on the UI thread.
        /// </summary>
        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {
            reportsQueue.Enqueue(new Report(DateTime.UtcNow + LocalTZOffset, Report.ReportType.Input, args.data));
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(ProcessReports));
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Reports read before the window existed are still queued.
            ProcessReports();
        }

        private void ProcessReports()
        {
            while (reportsQueue.Count > 0)
            {
                Report r = (Report)reportsQueue.Dequeue();
                LogReport(r);
                // A reply to a command sent by DoCommand repeats its header: [1] command, [2] its
                // number, [3] the slot of the device, whose command has then finished.
                if (deviceTree != null && r.pkt.Length > 3 && r.pkt[1] != (byte)Comm_Ser.Commands.COMMAND_NONE &&
                    r.pkt[1] != (byte)Comm_Ser.Commands.COMMAND_NW_STATUS)
                {
                    UpdateCommandStatus(r.pkt[3], 1);
                }
                Packet.RoutePacket(this, usb, pktAL, r.pkt, r.pktTime);
            }
        }

        #endregion

        #region network tree

        private void CreateTree()
        {
            ElementHost host = new ElementHost();
            host.Dock = DockStyle.Fill;
            treeTab.Controls.Add(host);
            device_tree = new NetworkTree(ref host);
        }

        /// <summary>
        /// Kept out of DoCommand and ProcessReports, which Mono could not compile with a reference
        /// to the WPF tree in them.
        /// </summary>
        private void UpdateCommandStatus(int slot, int finished)
        {
            device_tree.Update_Command_Status(slot, finished);
        }

        /// <summary>
        /// Adds a device for a serial number the tree does not hold yet, or updates its entry.
        /// </summary>
        private void UpdateTree(string[] arr)
        {
            bool found = false;
            lock (device_tree.current_devices.SyncRoot)
            foreach (SimpleNET_Device device in device_tree.current_devices)
            {
                if (device.SerialNumber == arr[1]) found = true;
            }
            if (!found)
            {
                SensorInfo info = (SensorInfo)locations[arr[1]];
                Alarm alarm = new Alarm();
                if (info != null && info.ALARMTYPE != null)
                {
                    alarm = new Alarm(info.ALARMTYPE, info.LOWLIMIT, info.HIGHLIMIT, info.UNITS, info.COUNT, info.NOTE);
                    alarm.Send_Email = info.SENDEMAIL;
                    alarm.Audible_Alarm = info.AUDIBLEALARM;
                }
                lock (device_tree.current_devices.SyncRoot)
                device_tree.current_devices.Add(new SimpleNET_Device(arr[0], arr[1], arr[16], arr[13], arr[14], "",
                    arr[2], arr[5], arr[4], arr[6], "Idle", this, alarm));
            }
            else
            {
                device_tree.Update_Device_Info(arr);
            }
            device_tree.UpdateTree(this);
        }

        #endregion

        #region menu

        private void ShowTabs()
        {
            ShowTab(unitTab, Settings.Default.UnitTabEnabled, 0);
            ShowTab(nodeTab, Settings.Default.NodeTabEnabled, 1);
            ShowTab(pointsTab, Settings.Default.RealTabEnabled, 2);
            ShowTab(rawSNTab, Settings.Default.snRawTabEnabled, 3);
        }

        private void ShowTab(TabPage tab, bool enabled, int index)
        {
            if (!enabled)
            {
                mainTabs.TabPages.Remove(tab);
            }
            else if (!mainTabs.TabPages.Contains(tab))
            {
                mainTabs.TabPages.Insert(Math.Min(2 + index, mainTabs.TabPages.Count), tab);
            }
        }

        private void settingMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            item.Checked = !item.Checked;
            Settings.Default.UseMetric = useSIUnitsMenuItem.Checked;
            Settings.Default.UnitTabEnabled = unitTabMenuItem.Checked;
            Settings.Default.NodeTabEnabled = nodeTabMenuItem.Checked;
            Settings.Default.RealTabEnabled = realTabMenuItem.Checked;
            Settings.Default.snRawTabEnabled = snRawTabMenuItem.Checked;
            Settings.Default.LogToFile = logToFileMenuItem.Checked;
            Settings.Default.plotPointsEnabled = plotPointsEnabledMenuItem.Checked;
            Settings.Default.Save();
            ShowTabs();
        }

        private void plotPointsMenuItem_Click(object sender, EventArgs e)
        {
            PlotPoints f = new PlotPoints();
            f.InstanceRef = this;
            // PlotPoints hides itself on OK or Cancel; only OK sets the value.
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                Settings.Default.MaxPlotPoints = f.PlotPointsValue;
                Settings.Default.Save();
            }
            f.Dispose();
        }

        private void emailMenuItem_Click(object sender, EventArgs e)
        {
            new Setup_Wizard.Wizard_Form().ShowDialog(this);
        }

        private void setNetworkIdMenuItem_Click(object sender, EventArgs e)
        {
            SetPanIDForm f = new SetPanIDForm();
            f.InstanceRef = this;
            f.ShowDialog(this);
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CampfireForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Settings.Default.CloseAppConfirmation && e.CloseReason == CloseReason.UserClosing &&
                MessageBox.Show(this, "Do you want to quit?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        #endregion
    }
}
