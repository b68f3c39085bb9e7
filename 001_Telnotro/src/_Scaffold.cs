// TEMPORARY SCAFFOLD: declarations only, so the program compiles while the real classes are written.
// Each section is replaced by its real class; this file is deleted before landing.
using System;
using System.Windows.Forms;




// ===== SECTION issue5: NotifyForm, sensors =====
namespace Telnotro.Core.GUI
{
    public class NotifyForm : Form
    {
        public static void ExceptionError(string title, string message, Exception ex) { throw new NotImplementedException(); }
        public static void Notification(string title, string message, MessageBoxIcon icon) { throw new NotImplementedException(); }
        public static DialogResult ContinueConfirmation(string title, string buttonText, string message, MessageBoxIcon icon) { throw new NotImplementedException(); }
        public static DialogResult ContinueError(string title, string message, MessageBoxIcon icon, Exception ex) { throw new NotImplementedException(); }
    }
}
namespace Telnotro.Dev
{
    public class sensors { public sensorsSensor[] sensor; }
    public class sensorsSensor { public string serialNumber, location; public sensorsSensorAlarm alarm = new sensorsSensorAlarm(); }
    public class sensorsSensorAlarm { public string alarmType, alarmNote; public double lowLimit, highLimit; public bool units, sendEmail, audibleAlarm; public int count; }
}
// ===== END issue5 =====






// ===== SECTION issue7: UsbLibrary devices, Comm_Ser, PacketSS =====
namespace UsbLibrary
{
    public class HIDDevice { public int OutputReportLength; public void SendData(byte[] d) { } }
    public class SpecifiedDevice : HIDDevice { }
    public class UsbHidPort { public int VendorId, ProductId; public SpecifiedDevice SpecifiedDevice; public event EventHandler OnSpecifiedDeviceArrived, OnSpecifiedDeviceRemoved; public event DataRecievedEventHandler OnDataRecieved; public void CheckDevicePresent() { } }
}
namespace Telnotro.Campfire
{
    class Comm_Ser
    {
        public enum Commands : byte { COMMAND_NONE = 0, COMMAND_NW_STATUS = 1 }
        public enum Echos : byte { ECHO_NORMAL = 0, ECHO_DEBUG = 1 }
    }
    class PacketSS : Packet
    {
        public static void Build(byte[] pkt, CampfireForm f, DateTime rcvTime) { throw new NotImplementedException(); }
    }
}
// ===== END issue7 =====



