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









