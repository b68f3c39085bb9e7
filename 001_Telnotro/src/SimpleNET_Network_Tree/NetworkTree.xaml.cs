using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms.Integration;

namespace SimpleNET_Network_Tree {
    /// <summary>
    /// Interaction logic for NetworkTree.xaml
    /// </summary>
    public partial class NetworkTree : UserControl {
        /// <summary>
        /// Contains the current network in ArrayList form
        /// </summary>
        public ArrayList current_devices;
        /// <summary>
        /// Contains the current network in List (node tree) form
        /// </summary>
        private List< SimpleNET_Device > device_list;
        /// <summary>
        /// Static, so the auto-refresh choice is shared by every NetworkTree instance and survives
        /// re-creating the control.
        /// </summary>
        static bool auto_refresh = true;
        private ElementHost wpf_Host = null;
        private BackgroundWorker b_worker;

        /// <summary>
        /// Default NetworkTree destructor
        /// </summary>
        ~NetworkTree( ) {
            current_devices.Clear();
        }

        /// <summary>
        /// Default SimpleNET_Network_Tree constructor/initializer
        /// </summary>
        public NetworkTree(ref ElementHost host) {
            // Must exist before NewDeviceTree runs below; an empty list yields an empty tree with
            // no receiver node.
            current_devices = new ArrayList();
            // use the passed host reference to the actual host control in the WFA main form:
            wpf_Host = host;

            this.InitializeComponent();

            // create node tree using available devices
            DeviceTree.ItemsSource = NewDeviceTree( current_devices );

            // Setting IsChecked raises the Checked/Unchecked handler, which writes the same value
            // back into auto_refresh.
            refreshCheckBox.IsChecked = auto_refresh;

            // set this class as the child (AND ONLY CHILD) of the wpf host
            wpf_Host.Child = this;

            // DoWork runs on a pool thread; RunWorkerCompleted is raised on the UI thread because
            // the worker is created there.
            b_worker = new BackgroundWorker();
            b_worker.DoWork +=b_worker_DoWork;
            b_worker.RunWorkerCompleted += bw_RunWorkerCompleted;

            // Do CLR garbage collection
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.Collect( );
            GC.WaitForPendingFinalizers( );
            GC.Collect( );
        }

        /// <summary>
        /// As the name implies, this function will update the command status for a device in the visual tree.
        /// </summary>
        /// <param name="slotNumber">Slot number of the device of interest.</param>
        public void Update_Command_Status( int slotNumber, int finished )
        {
            // SlotNumber is held as a string, so the slot is compared in its decimal text form,
            // e.g. 7 becomes "7".
            string  slot = Convert.ToString( slotNumber );
            lock( current_devices.SyncRoot )
            foreach (SimpleNET_Device entry in current_devices)
            {
                if (entry.SlotNumber.Equals(slot))
                {
                    // Any positive value means the command finished; zero or negative marks it as
                    // still running.
                    if( finished > 0 )
                    {
                        entry.CommandStatus = "Idle";
                    }
                    else
                    {
                        entry.CommandStatus = "Command in progress...";
                    }

                    // Force the UI to refresh...
                    DeviceTree.UpdateLayout();
                    wpf_Host.Refresh();

                    // Only the first device with a matching slot is updated.
                    break;
                }
            }
        }

        public void Update_Device_Info( string serialNumber, string status )
        {
            lock( current_devices.SyncRoot )
            foreach( SimpleNET_Device entry in current_devices )
            {
                if( entry.SerialNumber.Equals( serialNumber ) )
                {
                    // Status words other than "Lost" and "Missing" all count as OK;
                    // CurrentReadings is left unchanged in that case.
                    if( status.Equals( "Lost" ) )
                    {
                        entry.CurrentReadings = "Lost";
                        entry.Color = "Lost";
                    }
                    else if( status.Equals( "Missing" ) )
                    {
                        entry.CurrentReadings = "Missing";
                        entry.Color = "Missing";
                        // Better safe than sorry...
                        // Cancel any pending command regarding this device
                        if( entry.sDevType == "Repeater" && entry.Status != "Searching" )
                        {
                            entry.CommandStatus = "Idle";
                        }
                    }
                    else
                    {
                        entry.Color = "OK";
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Expects at least 17 columns: 0 label, 1 serial, 4 readings, 5 battery, 6 RSSI, 13 slot,
        /// 14 status, 15 command-finished flag, 16 parent serial. Fewer columns throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void Update_Device_Info( params string[] column_struct )
        {
            lock( current_devices.SyncRoot )
            foreach( SimpleNET_Device entry in current_devices ) {
                // Check correct device
                if( entry.SerialNumber.Equals( column_struct[1] ) ) {
                    // Extract Device Info

                    // Device Label
                    entry.Label = column_struct[0];
                    entry.ParentSerialNumber = column_struct[16];

                    // Slot Number
                    entry.SlotNumber = column_struct[13];

                    // Battery Voltage
                    entry.BatteryVoltage = column_struct[5];

                    // RSSI
                    entry.RSSI = column_struct[6];

                    // Column 15 must parse as an integer or this throws; zero or less leaves
                    // CommandStatus untouched.
                    if( Convert.ToInt32( column_struct[15] ) > 0 ) {
                        entry.CommandStatus = "Idle";
                    }

                    // Bound Status
                    string status = entry.Status = column_struct[14];

                    // Only a status of at least seven characters is decoded, since two characters
                    // are taken from index 5; e.g. "0x000102" gives "02".
                    if( status.Length > 6 ) {
                        status = status.Substring( 5, 2 );

                        // The two characters are parsed as hex, so "02" becomes 2 and sets the
                        // search bit.
                        int stat = Int16.Parse( status, System.Globalization.NumberStyles.HexNumber );
                        int bit;

                        // Test Search Bit
                        bit = ( stat & 0x0002 );
                        if( bit > 0 ) {
                            entry.Status = "Searching";
                         } else {
                            entry.Status = "Normal";
                        }
                    }

                    // Current Readings
                    if( !column_struct[4].Equals( "" ) )
                    {
                        entry.CurrentReadings = column_struct[4];
                    }
                    else
                    {
                        // With no reading, the status text ("Searching", "Normal" or the raw
                        // column) is shown instead.
                        entry.CurrentReadings = entry.Status;
                    }

                    // Notifications fire only on a change of state: trip when not in alarm, clear
                    // when in alarm. A steady state sends nothing again.
                    if( !entry.Alarm.InAlarm ) // If we're not in alarm then...
                    {
                        if( entry.Alarm.CheckAlarm( entry.CurrentReadings, entry.ModelNumber == "W-SMC" ? entry.Alarm.Units : Telnotro.Campfire.CampfireForm.GetUnits( ) ) ) // ...check for alarm and...
                        {
                            // Passing this forces the rebuild even when auto refresh is off, so a
                            // trip or clear always reaches the tree.
                            UpdateTree( this );
                            if( entry.Alarm.Send_Email ) // ...send e-mail or..
                            {
                                Telnotro.Campfire.Main.Email email = new Telnotro.Campfire.Main.Email( entry, "tripped" );
                                email.SendEmail( );
                            }
                            if( entry.Alarm.Audible_Alarm ) // ...sound alarm
                            {
                                Telnotro.Campfire.Main.AudibleAlarmForm aaf = new Telnotro.Campfire.Main.AudibleAlarmForm( );
                                aaf.Show( );
                            }

                            // Leaves the loop at once; the final break below covers the no-change
                            // paths.
                            break;

                        }
                    } 
                    else // if in alarm presently then...
                    {
                        if( !entry.Alarm.CheckAlarm( entry.CurrentReadings, entry.ModelNumber == "W-SMC" ? entry.Alarm.Units : Telnotro.Campfire.CampfireForm.GetUnits( ) ) ) // and if we've cleared..
                        {
                            UpdateTree( this );
                            if( entry.Alarm.Send_Email ) // ...send e-mail or..
                            {
                                Telnotro.Campfire.Main.Email email = new Telnotro.Campfire.Main.Email( entry, "cleared" );
                                email.SendEmail( );
                            }

                            // A cleared alarm only sends e-mail; no audible notice is raised.
                            break;
                        }
                    }

                    // Break when we've found our device...
                    break;
                }
            }
        }

        /// <summary>
        /// Handler to perform the long duration actions associated with updating the network tree.
        /// </summary>
        [STAThread]
        private void b_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // clean up any devices that were removed; the UI thread walks current_devices under the
            // same lock
            lock (current_devices.SyncRoot)
            for (int i = current_devices.Count - 1; i >= 0; --i)
            {
                // Walks backwards so removing an entry does not shift the ones still to be
                // checked.
                SimpleNET_Device tmp;
                tmp = current_devices[i] as SimpleNET_Device;
                if (tmp.Removal)
                {
                    current_devices.Remove(tmp);
                }
            }

            // create a new device tree
            List<SimpleNET_Device> new_tree = NewDeviceTree(current_devices);

            // Invoke the UI thread to call the RefreshDevices() calback
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                new RefreshDevicesCallback(RefreshDevices), new_tree);
        }

        /// <summary>
        /// Handler invoked once the threaded network tree update is complete.
        /// </summary>
        private void bw_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // First, handle the case in which the user cancelled the operation.
            if (e.Cancelled) {
                // Nothing calls CancelAsync, so this branch is not reached.
                Console.WriteLine("You cancelled!");
                return;
            }

            // Next, handle the case where an exception was raised.
            // If the BackgroundWorker object catches an exception thrown in the 
            // DoWork event-handling method, it stores it in the Error property.
            if (e.Error != null) {
                // The tree was cleared in UpdateTree and the button disabled; on error both stay
                // that way until another update succeeds.
                Console.WriteLine("Worker exception: " + e.Error.ToString());
                return;
            }

            // Everything completed normally.

            DeviceTree.ItemsSource = device_list;
            // The button re-enables only here, which keeps a second refresh from starting while
            // the worker is busy.
            DeviceTree.UpdateLayout( );
            refrestTreeButton.IsEnabled = true;
            // Do CLR garbage collection
            GC.Collect( GC.MaxGeneration, GCCollectionMode.Forced );
            GC.Collect( );
            GC.WaitForPendingFinalizers( );
            GC.Collect( );
        }

        /// <summary>
        /// Update the visual representation of the network.
        /// </summary>
        public void UpdateTree( object caller ) {
            // The control itself always refreshes; other callers only when auto refresh is on.
            // Compares the full type name, so renaming the class or namespace breaks this test.
            // A rebuild still running is not started again; the next update rebuilds the tree.
            if( ( caller.GetType().ToString().Equals( "SimpleNET_Network_Tree.NetworkTree" ) || auto_refresh ) && !b_worker.IsBusy ) {
                // clear the list to force a .NET control refresh (hence the tree-populating thread).
                DeviceTree.ItemsSource = null;
                refrestTreeButton.IsEnabled = false;
               
                // Kick off the tree updating thread
                b_worker.RunWorkerAsync(current_devices);
            }
        }

        /// <summary>
        /// Store a copy of the newly built tree for display.
        /// </summary>
        /// <param name="new_List">The newly built list (tree).</param>
        private void RefreshDevices( List <SimpleNET_Device> new_List ) {
            // Takes a new list so the displayed source is a different instance from the worker's.
            device_list = new List<SimpleNET_Device>( new_List );
        }


        /// <summary>
        /// Recursively construct the network tree 
        /// </summary>
        /// <param name="list">Input ArrayList containing the devices in current network</param>
        /// <param name="index">Current index of the ArrayList to insert as a child.</param>
        [STAThread]
        private SimpleNET_Device addNode( ArrayList list, int index ) {
            SimpleNET_Device root;
            SimpleNET_Device tmp;
            int i;

            // Resets Children each time, so a device reached twice is rebuilt rather than appended
            // to.
            root = list[index] as SimpleNET_Device;

            root.Children = new List<SimpleNET_Device>();

            i = list.Count;
            // Endpoints are added before repeaters; both loops scan from the end, so children
            // appear in reverse list order.
            while ( ( i-- ) > 0 ) {
                tmp = list[i] as SimpleNET_Device;
                if ( tmp.eDevType == DeviceType.Endpoint && tmp.ParentSerialNumber.Equals( root.SerialNumber ) ) {
                    root.Children.Add(tmp);
                }
            }

            i = list.Count;
            while ( ( i-- ) > 0 ) {
                tmp = list[i] as SimpleNET_Device;
                if ( tmp.eDevType == DeviceType.Repeater && tmp.ParentSerialNumber.Equals( root.SerialNumber ) ) {
                    // A parent-serial cycle among repeaters recurses without end and overflows the
                    // stack.
                    root.Children.Add(addNode(list, i)); // recursive function call
                }
            }
            return root;
        }

        /// <summary>
        /// Construct in-memory representation of network as a node tree.
        /// </summary>
        /// <param name="deviceList">Input ArrayList containing the devices in current network</param>
        [STAThread]
        private List<SimpleNET_Device> NewDeviceTree(ArrayList deviceList) {
            // create the top most node which is just an arbitrary node from which the receiver child can be
            // accessed
            SimpleNET_Device _Device = new SimpleNET_Device();
            _Device.Children = new List<SimpleNET_Device>();

            SimpleNET_Device temp = null ;
            int count = deviceList.Count;
            // Only the first receiver in the list becomes the root; devices not reachable from it
            // are not shown.
            for(int i=0; i<count; i++) {
                temp = deviceList[i] as SimpleNET_Device;

                // Find the receiver
                if ( temp.eDevType == DeviceType.Collector ) {
                    _Device.Children.Add(addNode(deviceList, i));
                    break;
                }
            }

            // The placeholder node is dropped; the result holds the receiver alone, or is empty
            // with no receiver.
            return _Device.Children;
        }


        protected override void OnPreviewMouseWheel(MouseWheelEventArgs args)
        {
            base.OnPreviewMouseWheel(args);

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Each wheel notch moves zoom by 0.1; the slider clamps the value to its 0.25–2
                // range.
                zoom.Value += (args.Delta > 0) ? 0.1 : -0.1;
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs args)
        {
            base.OnPreviewMouseDown(args);

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (args.MiddleButton == MouseButtonState.Pressed)
                {
                    // Ctrl plus middle button restores the initial 0.75 zoom set in the slider.
                    zoom.Value = 0.75;
        }
            }
        }


        private void zoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Stops the change from bubbling to parent elements; the scale binds to the slider
            // directly.
            e.Handled = true;
        }

        private void refrestTreeButton_Click(object sender, RoutedEventArgs e) {
            if( !b_worker.IsBusy ) {
                UpdateTree(this);
            }
        }

        private void refreshCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (refreshCheckBox.IsChecked == false ) {
                auto_refresh = false;
            } else {
                auto_refresh = true;
            }

        }

		/// <summary>
		/// Do not allow mouse events to pass through to other devices in
		/// the tree
		/// </summary>
		private void Bd_MouseLeave(object sender, MouseEventArgs e)
		{
			// Marked handled so the event does not bubble up to parent items in the nested tree.
			e.Handled = true;
		}
    }
}
