/*
 * Models one node of a sensor network tree: a collector, a repeater or a temperature or
 * soil-moisture endpoint. It also gives a WPF view the text, colours, pictures and context menu
 * for that node. The constructor decodes the status, colour and model strings it is given into a
 * state, a health word and a device type, and that type then selects the picture, the tooltip
 * heading, the alarm status and the menu layout. MyMenu builds its WPF context menu on first use
 * and keeps it; each click handler acts through the owning form reference passed to the
 * constructor. They send "IO nn ss" command strings, edit the label or alarm through dialogs,
 * export data, or remove rows from the form's list view. The search and removal handlers walk the
 * shared current_devices collection while holding its SyncRoot lock.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;

namespace SimpleNET_Network_Tree
{
  internal class SimpleNET_Device
  {
    /// <summary>
    /// Model number compared in Picture to pick the thermometer icon, and in AddAlarm_Click to
    /// label limits in degrees.
    /// </summary>
    private const string sTEMP_ENDPOINT = "W-TMB";
    /// <summary>
    /// Model number excluded from the Celsius/Fahrenheit conversion in AddAlarm_Click, whose limits
    /// are shown as a volume ratio.
    /// </summary>
    private const string sSOIL_MOISTURE_ENDPOINT = "W-SMC";
    /// <summary>
    /// The constructor compares this and the collector model number with the incoming model string;
    /// any other string makes the device an Endpoint.
    /// </summary>
    private const string sREPEATER_MODEL_NUMBER = "W-REPEATER";
    private const string sCOLLECTOR_MODEL_NUMBER = "W-RCVR-USB";
    private const uint iROUTER_MODEL_NUMBER = 1010;
    private const uint iCOLLECTOR_MODEL_NUMBER = 1001;
    
    private string label;
    private readonly string serial_number;
    private string parent_serial_number;
    private string slot_number;
    /// <summary>
    /// Set by the constructor's decoding or by the Status setter. The search handlers compare every
    /// device's value with "Searching" to allow only one search at a time.
    /// </summary>
    private string status;
    private readonly string model_number;
    private string battery_voltage;
    private string current_readings;
    private string rssi;
    /// <summary>
    /// Holds the health word "Lost", "Missing" or "OK" that the constructor derives, not the raw
    /// colour name passed in.
    /// </summary>
    private string color;
    /// <summary>
    /// A search or stop command is sent only while this equals "Idle".
    /// </summary>
    private string command_status;
    private bool mark_for_removal;
    /// <summary>
    /// Built once by MyMenu and returned on every later get.
    /// </summary>
    private System.Windows.Controls.ContextMenu menu;
    /// <summary>
    /// Scratch reference reused for each submenu item while MyMenu builds the menu.
    /// </summary>
    private System.Windows.Controls.MenuItem sub_menu1;
    private System.Windows.Controls.TextBlock menu_label;
    /// <summary>
    /// Owning form, used for DoCommand, its serialNumbersLV list view and its SI units menu item.
    /// </summary>
    private Telnotro.Campfire.CampfireForm campfire_ref;
    /// <summary>
    /// Per-device alarm settings; LabelColor, Picture, AlarmStatus, Check_Alarm and AddAlarm_Click
    /// all read it through this reference.
    /// </summary>
    private Telnotro.Campfire.Alarm alarm;

    /// <summary>
    /// Written through sDevType by the constructor. Picture, AlarmStatus, LastToolTipEntry and
    /// MyMenu switch on it.
    /// </summary>
    private DeviceType device_type;

    /// <summary>
    /// Leaves every field at its default: null strings, a null alarm and device_type at the enum's
    /// zero value.
    /// </summary>
    public SimpleNET_Device()
    {
    }

    /// <summary>
    /// Copies most arguments as given, then derives status, current_readings, color and the device
    /// type from Status, CurrentReadings, Color and ModelNumber.
    /// </summary>
    public SimpleNET_Device(string Label, string SerialNumber, string ParentSerialNumber, string SlotNumber, string Status, string Color, string ModelNumber, string BatteryVoltage, string CurrentReadings, string RSSI, string CommandStatus, Telnotro.Campfire.CampfireForm f, Telnotro.Campfire.Alarm ALARM)
    {
      label = Label;
      serial_number = SerialNumber;
      this.parent_serial_number = ParentSerialNumber;
      this.slot_number = SlotNumber;
      this.model_number = ModelNumber;
      this.battery_voltage = BatteryVoltage;
      this.rssi = RSSI;
      this.command_status = CommandStatus;
      campfire_ref = f;
      alarm = ALARM;
      mark_for_removal = false;

      // Only status strings of at least seven characters are decoded; a shorter one leaves status
      // unset.
      if (Status.Length > 6)
      {
        // Takes the two characters starting at index 5 and parses them as a hex number.
        Status = Status.Substring(5, 2);

        // Bit 0x02 of that number marks a node that is searching. For example, "03" gives 3 & 2 =
        // 2, which means Searching. "01" gives 0, which means Normal. "12" gives 0x12 & 2 = 2,
        // which also means Searching, because the digits are read as hex.
        int iTestBit = short.Parse(Status, System.Globalization.NumberStyles.HexNumber) & 0x02;

        if (iTestBit > 0)
        {
          this.status = "Searching";
        }
        else
        {
          this.status = "Normal";
        }
      }

      // An empty CurrentReadings falls back to the decoded status text. For example, a repeater
      // given "" and a status whose hex pair is "03" shows "Searching" where an endpoint would
      // show its readings.
      if (!CurrentReadings.Equals(""))
      {
          this.current_readings = CurrentReadings;
      }
      else
      {
          this.current_readings = status; 
      }

      // Colour names are matched exactly and are case-sensitive: "Red" becomes Lost and "Yellow"
      // becomes Missing. Every other value, such as "Green" or "red", becomes OK.
      if (Color.Equals("Red"))
      {
        this.color = "Lost";
      }
      else if (Color.Equals("Yellow"))
      {
        this.color = "Missing";
      }
      else
      {
        this.color = "OK";
      }

      // Goes through the sDevType setter, which parses the word with Enum.Parse. "Collector",
      // "Repeater" and "Endpoint" must therefore match DeviceType member names.
      if (ModelNumber.Equals(sCOLLECTOR_MODEL_NUMBER))
      {
          sDevType = "Collector";
      }
      else if (ModelNumber.Equals(sREPEATER_MODEL_NUMBER))
      {
          sDevType = "Repeater";
      }
      else
      { 
          sDevType = "Endpoint";
      }
    }
    #region Get/Set Property Values

    public string Label
    {
      get
      {
        if (label.Equals("<none>"))
          return "No Label Set";
        else return label;
      }
      set
      {
        label = value;
      }
    }

    /// <summary>
    /// Reads the Color property, which holds the derived health word. Only a device that is OK and
    /// not in alarm gets white; Lost, Missing or alarming devices get black.
    /// </summary>
    public string LabelColor
    {
      get
      {
        if (Color.Equals("OK") && (!alarm.InAlarm))
            return "White";
        else
            return "Black";
      }
    }

    public string SerialNumber
    {
      get
      {
        return serial_number;
      }
    }

    public string ParentSerialNumber
    {
      get
      {
        return parent_serial_number;
      }
      set
      {
        parent_serial_number = value;
      }
    }

    public string SlotNumber
    {
      get
      {
        return slot_number;
      }
      set
      {
        slot_number = value;
      }
    }

    public string Status
    {
      get
      {
        return status;
      }
      set
      {
        status = value;
      }
    }

    public string ModelNumber
    {
      get
      {
        return model_number;
      }
    }

    public string BatteryVoltage
    {
      get
      {
        return battery_voltage;
      }
      set
      {
        battery_voltage = value;
      }
    }

    public string CurrentReadings
    {
      get
      {
        return current_readings;
      }
      set
      {
        current_readings = value;
      }
    }

    public string RSSI
    {
      get
      {
        return rssi;
      }
      set
      {
        rssi = value;
      }
    }

    public string Color
    {
      get
      {
        return color;
      }
      set
      {
        color = value;
      }
    }

    public string CommandStatus
    {
        get
        {
            return command_status;
        }
        set
        {
            command_status = value;
        }
    }

    /// <summary>
    /// The getter and setter use different spellings. The getter returns the StringValue attribute
    /// text of the current member through GetStringValue, while the setter needs the member name
    /// and throws for an unknown name. RemoveDevices compares the getter result with "Repeater".
    /// </summary>
    public string sDevType
    {
      get
      {
        return GetStringValue(device_type);
      }
      set
      {
        device_type = (DeviceType)Enum.Parse(typeof(DeviceType), value);
      }
    }

    /// <summary>
    /// Reads or writes the enum directly, skipping the name parsing and attribute lookup of
    /// sDevType.
    /// </summary>
    public DeviceType eDevType
    {
      get
      {
        return device_type;
      }
      set
      {
          device_type = value;
      }
    }

    public Telnotro.Campfire.Alarm Alarm
    {
      get
      {
        return alarm;
      }
      set
      {
        alarm = value;
      }
    }

    /// <summary>
    /// Collectors and repeaters never carry alarms here. An endpoint counts as configured once
    /// alarm.Type holds anything but null or the "Select" placeholder, and an unrecognised device
    /// type gives "Unknown".
    /// </summary>
    public string AlarmStatus
    {
      get
      {
        switch (device_type)
        {
          case DeviceType.Collector:
          case DeviceType.Repeater:
            return "N/A";
          case DeviceType.Endpoint:
            if (alarm.Type == null || alarm.Type == "Select")
              return "N/A";
            else
              return "Configured";
          default:
            return "Unknown";
        }
      }
    }

    public bool Removal
    {
      get
      {
        return mark_for_removal;
      }
      set
      {
        mark_for_removal = value;
      }
    }
    #endregion

    /// <summary>
    /// Reads alarm.InAlarm live, so the result follows whatever last updated the shared alarm
    /// object.
    /// </summary>
    public bool Check_Alarm
    {
      get
      {
        return alarm.InAlarm;
      }
    }

    /// <summary>
    /// Gives the heading for the last tooltip line, paired with CurrentReadings. For collectors and
    /// repeaters that value is usually the status text, because of the constructor fallback.
    /// </summary>
    public string LastToolTipEntry
    {
      get
      {
        switch (device_type)
        {
          case DeviceType.Collector:
          case DeviceType.Repeater:
              return "Status: ";
          case DeviceType.Endpoint:
              return "Current Readings: ";
          default:
            return "Unknown";
        }
      }
    }

    /// <summary>
    /// Paths are relative resource names. An endpoint in alarm shows the warning shield before its
    /// model is considered. Any endpoint model other than the temperature one gets the moisture
    /// icon, and an unrecognised device type gets the warning picture.
    /// </summary>
    public string Picture
    {
      get
      {
        switch (device_type)
        {
          case DeviceType.Collector:
            return "Resources/Receiver.tif";
          case DeviceType.Endpoint:
              if (alarm.InAlarm)
                  return "Resources/Warning-Shield.png";
              else
              {
                  if (model_number.Equals(sTEMP_ENDPOINT))
                      return "Resources/Thermometer_dock_icon_red.png";
                  else // must be soil moisture sensor
                      return "Resources/moisture.png";
              }
          case DeviceType.Repeater:
            return "Resources/Repeater.tif";
          default:
            return "Resources/pref-warning.png";
        }
      }
    }

    /// <summary>
    /// Each menu starts with a "Set Label" item and then adds the items for the device type; a
    /// device type outside the three cases gets only that first item. The menu is cached, so
    /// changing eDevType after the first get does not change the menu.
    /// </summary>
    public System.Windows.Controls.ContextMenu MyMenu
    {
      get
      {
        if(menu != null)
          return menu;
        menu = new System.Windows.Controls.ContextMenu();
        menu.Opacity = .9;
        // ThicknessConverter turns "0" into a uniform zero Thickness; later "2" strings give two
        // units of padding on every side.
        menu.BorderThickness = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("0");

        System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
        item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
        // The hover handlers cast Header to TextBlock, so every item wired to them must get a
        // TextBlock header, as each item built here does.
        item.Click += new System.Windows.RoutedEventHandler(setLabel_Click);
        item.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
        item.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
        menu_label = new System.Windows.Controls.TextBlock();
        menu_label.Text = "Set Label";
        menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
        menu_label.FontSize = 12;
        menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
        item.Header = menu_label;
        System.Windows.Controls.Border border1 = new System.Windows.Controls.Border();
        border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
        border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
        border1.Name = "Wrapper";
        border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
        img.Width = 24;
        img.Height = 24;
        //Create source
        System.Windows.Media.Imaging.BitmapImage bi1 = new System.Windows.Media.Imaging.BitmapImage();
        bi1.BeginInit();
        bi1.UriSource = new Uri("Resources/notes-48x48.png", UriKind.Relative);
        bi1.EndInit();
        img.Source = bi1;
        border1.Child = img;
        item.Icon = border1;

        menu.Items.Add(item);

        switch (device_type)
        {
          // The collector gets a "Send Command" parent with no click or hover handlers. Its
          // submenu holds Reset, Start Manual Search, Stop Manual Search, Auto Search and Set
          // Network ID, and each of these is sized on hover.
          case DeviceType.Collector:
            item = new System.Windows.Controls.MenuItem();
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Send Command";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Refresh.png", UriKind.Relative);
            bi1.EndInit();
            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Reset);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Reset";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Start_Manual_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Start Manual Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Stop_Manual_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Stop Manual Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Auto_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Auto Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Set_Network_ID);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Set Network ID";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            // The icon is attached only after all submenus exist; bi1 still holds the Refresh
            // image loaded before them.
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);
            break;
          // Endpoints get Export Sensor Data, Configure Alarm, a Send Command submenu holding only
          // Reset, and Remove Device.
          case DeviceType.Endpoint:
            item = new System.Windows.Controls.MenuItem();
            item.Click += new System.Windows.RoutedEventHandler(exportData_Click);
            item.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            item.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Export Sensor Data";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Refresh.png", UriKind.Relative);
            bi1.EndInit();
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);

            item = new System.Windows.Controls.MenuItem();
            item.Click += new System.Windows.RoutedEventHandler(AddAlarm_Click);
            item.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            item.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Configure Alarm";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Refresh.png", UriKind.Relative);
            bi1.EndInit();
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);

            item = new System.Windows.Controls.MenuItem();
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Send Command";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Refresh.png", UriKind.Relative);
            bi1.EndInit();
            // Only this Reset submenu item also gets zero border thickness and 0.9 opacity,
            // matching the menu itself.
            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.BorderThickness = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("0");
            sub_menu1.Opacity = .9;
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Reset);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Reset";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);

            item = new System.Windows.Controls.MenuItem();
            item.Click += new System.Windows.RoutedEventHandler(RemoveDevice_Click);
            item.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            item.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Remove Device";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Cancel.png", UriKind.Relative);
            bi1.EndInit();
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);
            break;
          // Repeaters get the same Send Command submenu as the collector without Set Network ID,
          // plus Remove Device.
          case DeviceType.Repeater:
            item = new System.Windows.Controls.MenuItem();
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Send Command";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Refresh.png", UriKind.Relative);
            bi1.EndInit();
            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Reset);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Reset";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Start_Manual_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Start Manual Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Stop_Manual_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Stop Manual Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            sub_menu1 = new System.Windows.Controls.MenuItem();
            sub_menu1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            sub_menu1.Click += new System.Windows.RoutedEventHandler(Auto_Search);
            sub_menu1.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            sub_menu1.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Auto Search";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            sub_menu1.Header = menu_label;
            item.Items.Add(sub_menu1);

            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);

            item = new System.Windows.Controls.MenuItem();
            item.Click += new System.Windows.RoutedEventHandler(RemoveDevice_Click);
            item.MouseEnter += new System.Windows.Input.MouseEventHandler(menuItem_MouseEnter);
            item.MouseLeave += new System.Windows.Input.MouseEventHandler(menuItem_MouseLeave);
            item.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("Gray");
            menu_label = new System.Windows.Controls.TextBlock();
            menu_label.Text = "Remove Device";
            menu_label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            menu_label.FontFamily = (System.Windows.Media.FontFamily)(new System.Windows.Media.FontFamilyConverter()).ConvertFromString("Verdana");
            menu_label.FontSize = 12;
            menu_label.Foreground = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("White");
            item.Header = menu_label;
            border1 = new System.Windows.Controls.Border();
            border1.Background = (System.Windows.Media.Brush)(new System.Windows.Media.BrushConverter()).ConvertFromString("LightGray");
            border1.Padding = (System.Windows.Thickness)(new System.Windows.ThicknessConverter()).ConvertFromString("2");
            border1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            img = new System.Windows.Controls.Image();
            img.Width = 24;
            img.Height = 24;
            //Create source
            bi1 = new System.Windows.Media.Imaging.BitmapImage();
            bi1.BeginInit();
            bi1.UriSource = new Uri("Resources/Cancel.png", UriKind.Relative);
            bi1.EndInit();
            img.Source = bi1;
            border1.Child = img;
            item.Icon = border1;

            menu.Items.Add(item);
            break;
        }
        return menu;
      }
    }

    public List<SimpleNET_Device> Children { get; set; }
    #region Misc Methods
    /// <summary>
    /// Reflection lookup of the text attached to an enum member. It finds the field with the same
    /// name as value.ToString() and reads its own StringValue attributes, ignoring inherited ones.
    /// It returns the first attribute's Text, or null when the member has none. The value must be a
    /// named member for the field lookup to find anything.
    /// </summary>
    private static string GetStringValue(Enum value)
    {

      string output = null;

      Type type = value.GetType();

      FieldInfo fieldInfo = type.GetField(value.ToString());

      StringValue[] attribs = fieldInfo.GetCustomAttributes(

          typeof(StringValue), false) as StringValue[];

      if (attribs.Length > 0)
      {
        output = attribs[0].Text;
      }

      return output;

    }

    /// <summary>
    /// Enlarges the hovered item's header from the 12-point size set in MyMenu to 15;
    /// menuItem_MouseLeave restores 12.
    /// </summary>
    void menuItem_MouseEnter(object sender, EventArgs e)
    {
      var item = sender as System.Windows.Controls.MenuItem;
      var textBlock = item.Header as System.Windows.Controls.TextBlock; 
      textBlock.FontSize = 15;
    }

    void menuItem_MouseLeave(object sender, EventArgs e)
    {
      var item = sender as System.Windows.Controls.MenuItem;
      var textBlock = item.Header as System.Windows.Controls.TextBlock;
      textBlock.FontSize = 12;
    }
    #endregion


    /// <summary>
    /// Opens a modeless form linked to the owning form; no command is sent from here.
    /// </summary>
    private void Set_Network_ID(object sender, EventArgs e)
    {
      Telnotro.Campfire.SetPanIDForm f = new Telnotro.Campfire.SetPanIDForm();
      f.InstanceRef = campfire_ref;
      f.Show();
    }

    /// <summary>
    /// slot_number must be a decimal integer string: Convert.ToInt32 throws on other text and turns
    /// null into 0. Slot 0 triggers a confirmation because, as the warning text states, resetting
    /// it loses every node; other slots reset at once. No check on searching nodes or on
    /// command_status is made here.
    /// </summary>
    private void Reset(object sender, EventArgs e)
    {
      int slot_idx = Convert.ToInt32(slot_number);
      if (slot_idx == 0)
      {
        DialogResult dr = Telnotro.Core.GUI.NotifyForm.ContinueConfirmation("Reset Receiver warning", "Yes", "Resetting will cause all network nodes to become lost." + Environment.NewLine + "Are you sure you want to reset the reciever?", MessageBoxIcon.Question);
        if (dr != DialogResult.Yes) return;
      }

      // The slot is written as two uppercase hex digits, for example slot "10" gives "IO 01 0A"
      // and slot "0" gives "IO 01 00".
      campfire_ref.DoCommand("IO 01 " + String.Format("{0:X02}", slot_idx));
    }

    /// <summary>
    /// Recursively removes every list-view row whose column 12 text matches the device's serial
    /// number or label, marks the matching devices for removal, and repeats for removed repeaters.
    /// Column 1 holds each row's serial number. The loop runs from the last row down, so removing a
    /// row does not shift rows not yet visited.
    /// </summary>
    private void RemoveDevices(SimpleNET_Device device)
    {
        for (int i = campfire_ref.serialNumbersLV.Items.Count - 1; i >= 0; i--)
        {
            if (campfire_ref.serialNumbersLV.Items[i].SubItems[12].Text.Equals(device.SerialNumber) || campfire_ref.serialNumbersLV.Items[i].SubItems[12].Text.Equals(device.Label))
            {
                // The lock is re-entered by the recursive call on the same thread, which Monitor
                // allows, so the collection stays locked across the whole subtree.
                lock (Telnotro.Campfire.CampfireForm.device_tree.current_devices.SyncRoot)
                foreach (SimpleNET_Device dev in Telnotro.Campfire.CampfireForm.device_tree.current_devices)
                {
                    if (dev.SerialNumber.Equals(campfire_ref.serialNumbersLV.Items[i].SubItems[1].Text))
                    {
                        campfire_ref.serialNumbersLV.Items[i].Remove();
                        dev.Removal = true;
                        if (dev.sDevType.Equals("Repeater"))
                        {
                            // Setting i to Count restarts the scan from the new last row after the
                            // decrement. The recursive call may have removed rows anywhere, so the
                            // old index can no longer be trusted.
                            RemoveDevices(dev);
                            i = campfire_ref.serialNumbersLV.Items.Count;
                        }
                        // Stops at the first device whose serial matches the row, because the row
                        // has already been removed.
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Removes the subtree before the device's own row, then rebuilds the shared tree. Layout is
    /// suspended so the list view redraws once after all removals.
    /// </summary>
    private void RemoveDevice_Click(object sender, EventArgs e)
    {
        Removal = true;
        campfire_ref.serialNumbersLV.SuspendLayout();
        this.RemoveDevices(this);
        for (int i = campfire_ref.serialNumbersLV.Items.Count - 1; i >= 0; i--)
        {
            if (campfire_ref.serialNumbersLV.Items[i].SubItems[1].Text.Equals(this.SerialNumber))
            {
                campfire_ref.serialNumbersLV.Items[i].Remove();
                break;
            }            
        }
        campfire_ref.serialNumbersLV.ResumeLayout();
        Telnotro.Campfire.CampfireForm.device_tree.UpdateTree(campfire_ref);        
    }
    /// <summary>
    /// Two gates apply before command 02 is sent. No device in the network may be "Searching", and
    /// this device's command_status must be "Idle". For example, slot "3" sends "IO 02 03", but
    /// only if both checks pass.
    /// </summary>
    private void Start_Manual_Search(object sender, EventArgs e)
    {
      int slot_idx = Convert.ToInt32(slot_number);
      bool search_underway = false;

      lock (Telnotro.Campfire.CampfireForm.device_tree.current_devices.SyncRoot)
      foreach(SimpleNET_Device device in Telnotro.Campfire.CampfireForm.device_tree.current_devices)
      {
        // The statuses are the last decoded or assigned values, so the gate reflects the most
        // recent update of each device object.
        if(device.status == "Searching")
        search_underway = true; 
      }

      if (search_underway)
      {
        Telnotro.Core.GUI.NotifyForm.Notification("Warning: Network already has a searching node", "Cannot send a new search command until the prior search is completed", MessageBoxIcon.Warning);
        return;
      }
      if (this.command_status != "Idle")
      {
          Telnotro.Core.GUI.NotifyForm.Notification("Warning: Command already in progress", "Cannot send a command to a device until the prior command is completed", MessageBoxIcon.Warning);
          return;
      }

      campfire_ref.DoCommand("IO 02 " + String.Format("{0:X02}", slot_idx));
    }

    /// <summary>
    /// Only the command_status gate applies, so a stop can be sent while some node is searching.
    /// </summary>
    private void Stop_Manual_Search(object sender, EventArgs e)
    {
      int slot_idx = Convert.ToInt32(slot_number);

      if (this.command_status != "Idle")
      {
        Telnotro.Core.GUI.NotifyForm.Notification("Warning: Command already in progress", "Cannot send a command to a device until the prior command is completed", MessageBoxIcon.Warning);
        return;
      }

      campfire_ref.DoCommand("IO 03 " + String.Format("{0:X02}", slot_idx));
    }

    /// <summary>
    /// Uses the same two gates as Start_Manual_Search before sending command 04, for example "IO 04
    /// 0B" for slot "11".
    /// </summary>
    private void Auto_Search(object sender, EventArgs e)
    {
      int slot_idx = Convert.ToInt32(slot_number);
      bool search_underway = false;

      lock (Telnotro.Campfire.CampfireForm.device_tree.current_devices.SyncRoot)
      foreach (SimpleNET_Device device in Telnotro.Campfire.CampfireForm.device_tree.current_devices)
      {
        if (device.status == "Searching")
        {
          search_underway = true;
        }
      }

      if (search_underway)
      {
        Telnotro.Core.GUI.NotifyForm.Notification("Warning: Network already has a searching node", "Cannot send a new search command until the prior search is completed", MessageBoxIcon.Warning);
        return;
      }
        if (this.command_status != "Idle")
        {
            Telnotro.Core.GUI.NotifyForm.Notification("Warning: Command already in progress", "Cannot send a command to a device until the prior command is completed", MessageBoxIcon.Warning);
            return;
        }
        campfire_ref.DoCommand("IO 04 " + String.Format("{0:X02}", slot_idx));
    }

    /// <summary>
    /// Uses a new query object for each click and holds its Lock across both the query and the CSV
    /// export. Any exception is reported with its message and then the lock is released in finally.
    /// The export is named with Label, which gives "No Label Set" when no label exists.
    /// </summary>
    private void exportData_Click(object sender, EventArgs e)
    {
      Telnotro.Campfire.DataBaseQuery db = new Telnotro.Campfire.DataBaseQuery();
      try
      {
      System.Threading.Monitor.Enter(db.Lock);
      db.PerformDatabaseQuery(this.SerialNumber);
      db.ExportDataToCSV(this.SerialNumber, this.Label);
      }
      catch (Exception ex)
      {
        Telnotro.Core.GUI.NotifyForm.ExceptionError("Export Error", ex.Message, null);
      }
      finally
      {
      System.Threading.Monitor.Exit(db.Lock);
      db = null;
      }

    }

    private void setLabel_Click(object sender, EventArgs e)
    {

      campfire_ref.serialNumbersLV.SuspendLayout();
      Telnotro.Campfire.SetLabelDialog f = new Telnotro.Campfire.SetLabelDialog();
      // Pre-fills the text box only for a real label, so the placeholder text is never offered as
      // the new label.
      if (!this.label.Equals("<none>"))
      {
        f.labelTB.Text = Label;

      }
      // On OK, each list-view row whose column 1 matches this serial number gets the new text in
      // its first column, and the new label and serial go to the form's static setLabel. The label
      // field of this object is not assigned here.
      if (f.ShowDialog() == DialogResult.OK)
      {
        f.Dispose();
        for (int i = 0; i < campfire_ref.serialNumbersLV.Items.Count; i++)
        {
          if (this.SerialNumber.Equals(campfire_ref.serialNumbersLV.Items[i].SubItems[1].Text))
          {
            campfire_ref.serialNumbersLV.Items[i].Text = f.labelTB.Text;
            Telnotro.Campfire.CampfireForm.setLabel(f.labelTB.Text, this.SerialNumber);
            campfire_ref.serialNumbersLV.ResumeLayout();
          }
        }
        campfire_ref.serialNumbersLV.ResumeLayout();

        return;
      }
      else
      {
        campfire_ref.serialNumbersLV.ResumeLayout();
        f.Dispose();
        return;
      }
    }

    /// <summary>
    /// Shows the alarm dialog with the stored limits converted into the units now selected. Once
    /// the user saves, it passes the new settings to the form's static setAlarm and copies them
    /// into this device's alarm object.
    /// </summary>
    private void AddAlarm_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        double edt_value = 0.0;
        double edt_range_value = 0.0;
        double value = 0.0;
        double range_value = 0.0;
      int samples = 1;
      campfire_ref.serialNumbersLV.SuspendLayout();
      Telnotro.Campfire.AlarmSetupDialog f = new Telnotro.Campfire.AlarmSetupDialog();
      if (this.Alarm.Exists)
        f.ok_Button_Text = "Save Changes";
      else
        f.ok_Button_Text = "Save Alarm";

      f.deviceLabel.Text = this.Label;
      f.currentReadingLabel.Text = "Current reading = " + this.CurrentReadings;

      // Alarm limits are stored in the units they were saved with: alarm.Units is true for SI.
      // Temperature limits are converted for display into the units currently selected; moisture
      // is the same ratio in both.
      if (campfire_ref.useSIUnitsMenuItem.Checked)
      {
          // Stored Fahrenheit limits are converted to Celsius only when an alarm type is set and
          // the device is not a moisture sensor. For example, a stored low limit of 50 shows as
          // (50 - 32) / 1.8 = 10.
          if ((!alarm.Units) && (alarm.Type != null) && (this.ModelNumber != sSOIL_MOISTURE_ENDPOINT))
          {
              edt_value = (alarm.LowLimit - 32) / 1.8;
              edt_range_value = (alarm.HighLimit - 32) / 1.8;
          }
          else
          {
              edt_value = alarm.LowLimit;
              edt_range_value = alarm.HighLimit;
          }
        // Only the two known endpoint models get a unit label; other models keep the dialog's own
        // text.
        if (this.ModelNumber == sTEMP_ENDPOINT)
          f.unitLabel.Text = "°C";
        else if (this.ModelNumber == sSOIL_MOISTURE_ENDPOINT)
          f.unitLabel.Text = "m³/m³";
      }
      else
      {
          // Stored Celsius limits are shown in Fahrenheit for temperature devices, for example 10
          // shows as 1.8 * 10 + 32 = 50. Moisture limits pass through unchanged in both
          // directions.
          if (alarm.Units && (this.ModelNumber != sSOIL_MOISTURE_ENDPOINT))
          {
              edt_value = 1.8 * alarm.LowLimit + 32;
              edt_range_value = 1.8 * alarm.HighLimit + 32;
          }
          else
          {
              edt_value = alarm.LowLimit;
              edt_range_value = alarm.HighLimit;
          }
        if (this.ModelNumber == sTEMP_ENDPOINT)
          f.unitLabel.Text = "°F";
        else if (this.ModelNumber == sSOIL_MOISTURE_ENDPOINT)
          f.unitLabel.Text = "ft³/ft³";
      }

      if (alarm != null)
      {
          // The "Select" placeholder type is shown as "Outside range" in the combo box.
          if (alarm.Type == "Select")
              f.alarmTypeCB.Text = "Outside range";
          else
              f.alarmTypeCB.Text = alarm.Type;
          f.valueTB.Text = Convert.ToString(edt_value);
          f.rangeValueTB.Text = Convert.ToString(edt_range_value);
        // A count of zero or less is raised to 1 on the alarm itself before it fills the selector.
        if (alarm.Count <= 0)
          alarm.Count = 1;
        f.SampleSelector.Value = alarm.Count;
        f.noteTB.Text = alarm.Note;
        f.emailAlarmChkBox.Checked = alarm.Send_Email;
        f.audibleAlarmCB.Checked = alarm.Audible_Alarm;
      }
      // Reopens the dialog until it closes with OK or Cancel; any other result refreshes it and
      // shows it again.
      for(;;)
      {
        f.ShowDialog();
      if (f.DialogResult == DialogResult.OK)
      {
        for (int i = 0; i < campfire_ref.serialNumbersLV.Items.Count; i++)
        {
          if (this.SerialNumber.Equals(campfire_ref.serialNumbersLV.Items[i].SubItems[1].Text))
          {
            campfire_ref.serialNumbersLV.ResumeLayout();
            // Blank entries become -88888.0 for the low value and 8888.0 for the high value.
            // Samples that are blank or not positive become 1, while non-numeric text makes the
            // Convert calls throw.
            if (f.value == "")
              value = -88888.0;
            else
              value = Convert.ToDouble(f.value);
            if(f.rangeValue == "")
              range_value = 8888.0;
            else
              range_value = Convert.ToDouble(f.rangeValue);
            if (f.samples == "" || Convert.ToInt32(f.samples) <= 0)
              samples = 1;
            else
              samples = Convert.ToInt32(f.samples);
            // The static setAlarm gets the values exactly as entered, with the SI flag saying
            // which units they are in.
            Telnotro.Campfire.CampfireForm.setAlarm(f.alarmType, value, range_value, campfire_ref.useSIUnitsMenuItem.Checked, samples, f.note, this.SerialNumber, this.Label, f.emailAlarmChkBox.Checked, f.audibleAlarmCB.Checked);
            alarm.Send_Email = f.emailAlarmChkBox.Checked;
            alarm.Audible_Alarm = f.audibleAlarmCB.Checked;
            if ((f.removeAlarm) || (alarm.Type != f.alarmType))	// if alarm is turned off or the alarm type changes, reset InAlarm state and alarm tick count
            {
              alarm.InAlarm = false;
              alarm.AlarmTicks = 0;
              if (f.removeAlarm)
                alarm.Send_Email = false;
            }
            alarm.Type = f.alarmType;
            alarm.LowLimit = value;
            alarm.HighLimit = range_value;
            // Recording the units in force lets the next dialog opening know whether the stored
            // limits need converting.
            alarm.Units = campfire_ref.useSIUnitsMenuItem.Checked;
            alarm.Count = samples;
            alarm.Note = f.note;
            // Marks the alarm as saved, so the next opening labels the button "Save Changes".
            alarm.Exists = true;
          }
        }
        campfire_ref.serialNumbersLV.ResumeLayout();

        f.Dispose();
        return;
      }
      else if (f.DialogResult == DialogResult.Cancel)
      {
        campfire_ref.serialNumbersLV.ResumeLayout();
        f.Dispose();
        return;
      }
      else
        f.Refresh();
      }
    }
  }
}
