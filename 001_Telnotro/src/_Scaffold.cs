// TEMPORARY SCAFFOLD: declarations only, so the program compiles while the real classes are written.
// Each section is replaced by its real class; this file is deleted before landing.
using System;
using System.Windows.Forms;

// ===== SECTION issue3: WSModel, MD =====
namespace Telnotro.Core
{
    class WSModel
    {
        public string part = "?";
        public string model = "";
        public string[] props = new string[0];
        public string[] units = new string[0];
        protected int[] prSz, prOf, cSz, cOf;
        protected uint[] pr;
        protected Gui_Wizard.MD[] md;
        public WSModel(byte[] pramBytes) { }
        protected uint[] Prams(byte[] data0) { throw new NotImplementedException(); }
        public static WSModel GetModel(uint model, byte[] data0, DisplayMode dispMode) { throw new NotImplementedException(); }
        public double[] RealValues(byte[] data1) { throw new NotImplementedException(); }
        public double[] RawValues(byte[] data1) { throw new NotImplementedException(); }
        public string[] Props() { throw new NotImplementedException(); }
        public string[] Units() { throw new NotImplementedException(); }
        public string[] Sources() { throw new NotImplementedException(); }
    }
}
namespace Gui_Wizard
{
    class MD
    {
        public MD(Telnotro.Core.Measurement m, Telnotro.Core.DisplayMode d, int chan) { }
        public MD(Telnotro.Core.Measurement m, Telnotro.Core.DisplayMode d, int chan, int chan2) { }
    }
}
// ===== END issue3 =====






// ===== SECTION issue6: CampfireUserInformation, Wizard_Form =====
namespace Telnotro.Campfire.Main.Encryption
{
    public class CampfireUserInformation
    {
        public static CampfireUserInformation Instance { get { throw new NotImplementedException(); } }
        public bool InfoAvailble;
        public string EmailAddress, SMTP_Address, Port, Use_SSL, EmailUserName, Password;
    }
}
namespace Setup_Wizard
{
    public class Wizard_Form : Form { }
}
// ===== END issue6 =====



// ===== SECTION issue7: UsbLibrary devices, Comm_Ser, PacketSS =====
namespace UsbLibrary
{
    public class HIDDevice { public int OutputReportLength; }
    public class UsbHidPort { public int VendorId, ProductId; }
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



// ===== SECTION issue8: CampfireForm =====
namespace Telnotro.Campfire
{
    public class CampfireForm : Form
    {
        public ListView serialNumbersLV = new ListView(), slotsLV = new ListView(), pointsLV = new ListView(), rawSNLV = new ListView();
        public TableLayoutPanel unitTLP = new TableLayoutPanel(), nodeTLP = new TableLayoutPanel();
        public ToolStripMenuItem useSIUnitsMenuItem = new ToolStripMenuItem();
        public int rowNum;
        public static SimpleNET_Network_Tree.NetworkTree device_tree;
        public static TimeSpan LocalTZOffset, TZOffset;
        public static bool GetUnits() { throw new NotImplementedException(); }
        public static void setLabel(string label, string serial) { throw new NotImplementedException(); }
        public static void setAlarm(string type, double low, double high, bool siUnits, int samples, string note, string serial, string label, bool email, bool audible) { throw new NotImplementedException(); }
        public string SensorLabel(string serial) { throw new NotImplementedException(); }
        public void DoCommand(string cmd) { throw new NotImplementedException(); }
        public void UpdateSerialNumbers(string[] arr) { throw new NotImplementedException(); }
        public void ChangeListViewText(ListView lv, int row, int col, string[] arr) { throw new NotImplementedException(); }
        public void AppendToRealListView(ListView lv, bool a, bool b, string[] arr) { throw new NotImplementedException(); }
        public void RawAppendToListView(ListView lv, bool a, bool b, string[] arr) { throw new NotImplementedException(); }
        public string GetHeader(ListView lv) { throw new NotImplementedException(); }
        public void AppendToLogFile(string s) { throw new NotImplementedException(); }
        public void AppendToPacketLogFile(string s) { throw new NotImplementedException(); }
        public void USBWrite(string s) { throw new NotImplementedException(); }
    }
}
// ===== END issue8 =====
