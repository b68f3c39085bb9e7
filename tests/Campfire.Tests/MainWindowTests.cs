/*
 * Drives a shown CampfireForm through its menus, packet handling, logs, storage, CSV export,
 * dialogs and USB receiver, checking its lists, plots, files and settings. Each test gets a fresh
 * form, and Settings.Default is reset before and after. Labels and stored readings outlive a form,
 * which is why some tests count before and after. Modal dialogs are answered from Application.Idle
 * handlers that wait for the visible dialog, act, and unhook themselves. Receiver tests set
 * UsbLibrary.Receiver.Plugged before creating the form that uses it. The xUnit collection keeps
 * these tests from running in parallel with others in the same collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telnotro.Campfire;
using Telnotro.Campfire.Properties;
using Telnotro.Core.GUI;
using Pocos = Telnotro.Cumulous.Persistence.Pocos;
using Xunit;

namespace Campfire.Tests
{
    /// <summary>
    /// The main window as the program opens it, fed with PacketSN's own fake packets.
    /// </summary>
    [Collection("Support folder")]
    public class MainWindowTests : IDisposable
    {
        readonly CampfireForm f;

        public MainWindowTests()
        {
            // Reset before the form is built, so it starts from default settings whatever an
            // earlier test saved.
            Settings.Default.Reset();
            f = new CampfireForm();
            f.Show();
        }

        public void Dispose()
        {
            f.Dispose();
            // Reset again after disposal, so values a test set don't reach the next test.
            Settings.Default.Reset();
        }

        /// <summary>
        /// Receive time in the form's local zone: UTC shifted by CampfireForm.LocalTZOffset.
        /// </summary>
        static DateTime Now { get { return DateTime.UtcNow + CampfireForm.LocalTZOffset; } }

        /// <summary>
        /// Searches only second-level items and matches the exact text, including the &amp;
        /// mnemonic. It returns Checked as read after the click, "True" or "False". First throws
        /// when nothing matches, which fails the test.
        /// </summary>
        static string Menu(CampfireForm form, string text)
        {
            MenuItem item = form.Menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>()).First(m => m.Text == text);
            item.PerformClick();
            return item.Checked.ToString();
        }

        [Fact]
        public void SensorPacketShowsInListsAndPlotsWithItsLabel()
        {
            // The label is set before the packet arrives, so both the serial-number row and the
            // node plot are expected to carry it.
            CampfireForm.setLabel("Greenhouse", "3004");
            // Clicked before any packet, so the reading gets a pointsLV row for the checks below.
            Menu(f, "&Points table");
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);

            ListViewItem sn = f.serialNumbersLV.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "3004");
            Assert.Equal("Greenhouse", sn.Text);
            Assert.Equal("W-TMB", sn.SubItems[2].Text);
            Assert.Contains("°F", sn.SubItems[4].Text);
            Assert.Equal("Active", f.slotsLV.Items[7].SubItems[1].Text);
            Assert.Equal("3004", f.slotsLV.Items[7].SubItems[2].Text);
            Assert.Equal("3004", f.pointsLV.Items[0].SubItems[1].Text);
            Assert.Equal("°F", f.pointsLV.Items[0].SubItems[7].Text);
            Assert.Equal(1, f.rawSNLV.Items.Count);
            Assert.IsType<PlotControl>(f.unitTLP.Controls[0]);
            Assert.Equal("Greenhouse", ((PlotControl)f.nodeTLP.Controls[0]).Label);

            // A second packet of the same sensor updates its row instead of adding one.
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            Assert.Equal(1, f.serialNumbersLV.Items.Cast<ListViewItem>().Count(i => i.SubItems[1].Text == "3004"));
            // Each packet still adds a points row, making two, while the unit plot is reused
            // rather than added again.
            Assert.Equal(2, f.pointsLV.Items.Count);
            Assert.Equal(1, f.unitTLP.Controls.Count);
        }

        [Fact]
        public void SwitchingUnitsChangesTheNextReadings()
        {
            Menu(f, "&Points table");
            // The first click turns SI units on, and the static GetUnits agrees. Only readings
            // built after a switch change unit, so the row after the second click is back in °F.
            Assert.Equal("True", Menu(f, "Use &SI units"));
            Assert.True(CampfireForm.GetUnits());
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            Assert.Equal("°C", f.pointsLV.Items[0].SubItems[7].Text);
            Menu(f, "Use &SI units");
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            Assert.Equal("°F", f.pointsLV.Items[1].SubItems[7].Text);
        }

        [Fact]
        public void LogsAreWrittenOnlyWhenLoggingIsOn()
        {
            // Both logs sit beside the executable. They are deleted first, so a file left by an
            // earlier run can't satisfy the checks.
            string readings = Path.Combine(Application.StartupPath, "ReadingsLog.csv");
            string packets = Path.Combine(Application.StartupPath, "PacketLog.txt");
            File.Delete(readings);
            File.Delete(packets);
            PacketSN.Build(PacketSN.FAKE_W_SMC, f, Now);
            Assert.False(File.Exists(readings) || File.Exists(packets));

            // rowNum is cleared before logging starts, and the first CSV line is then expected to
            // be the pointsLV header.
            f.rowNum = 0;
            Menu(f, "&Log to file");
            PacketSN.Build(PacketSN.FAKE_W_SMC, f, Now);
            string[] lines = File.ReadAllLines(readings);
            Assert.Equal(f.GetHeader(f.pointsLV), lines[0]);
            Assert.StartsWith("Receive Time,Sensor ID,", lines[0]);
            Assert.Contains(",3029,", lines[1]);
            // One packet sent with logging on gives exactly one line in PacketLog.txt.
            Assert.Single(File.ReadAllLines(packets));
            File.Delete(readings);
            File.Delete(packets);
        }

        /// <summary>
        /// Walks deployments, devices, sensors and observations from a query on serial and counts
        /// every observation. Along the way it asserts that each device has that serial and each
        /// unit contains the given text.
        /// </summary>
        static int StoredReadings(string serial, string unit)
        {
            DataBaseQuery db = new DataBaseQuery();
            db.PerformDatabaseQuery(serial);
            int n = 0;
            foreach (Telnotro.Cumulous.Persistence.Pocos.SimpleDeployment dep in db._List_Deployments)
                foreach (Telnotro.Cumulous.Persistence.Pocos.SimpleDevice dev in dep.Devices)
                {
                    Assert.Equal(serial, dev.SerialNumber);
                    foreach (Telnotro.Cumulous.Persistence.Pocos.SimpleSensor sen in dev.Sensors)
                        foreach (Telnotro.Cumulous.Persistence.Pocos.SimpleObservation obs in sen.Observations)
                        {
                            Assert.Contains(unit, obs.UnitOfMeasurement);
                            n++;
                        }
                }
            return n;
        }

        [Fact]
        public void EachReadingIsStoredForItsOwnSensor()
        {
            // Counts are taken first because the store keeps readings from earlier runs. The test
            // then expects exactly one more for each sensor.
            int tmb = StoredReadings("3004", "Temp"), smc = StoredReadings("3029", "VWC");
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            PacketSN.Build(PacketSN.FAKE_W_SMC, f, Now);
            // Storage may finish after Build returns, so this polls up to 100 times at 100 ms,
            // about ten seconds, until both counts have moved.
            for (int i = 0; i < 100 && (StoredReadings("3004", "Temp") == tmb || StoredReadings("3029", "VWC") == smc); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(tmb + 1, StoredReadings("3004", "Temp"));
            Assert.Equal(smc + 1, StoredReadings("3029", "VWC"));
        }

        [Fact]
        public void RelabelledNodePlotGetsEachPointOnce()
        {
            CampfireForm.setLabel("Shed", "3004");
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            PacketSN.Build(PacketSN.FAKE_W_SMC, f, Now);
            CampfireForm.setLabel("Loft", "3004");
            PacketSN.Build(PacketSN.FAKE_W_TMP, f, Now);
            // Relabelling leaves one node plot per sensor. The Loft plot's first series holds the
            // point sent under Shed plus the new one, each added once.
            Assert.Equal(2, f.nodeTLP.Controls.Count);
            PlotControl plot = f.nodeTLP.Controls.Cast<PlotControl>().Single(p => p.Label == "Loft");
            Assert.Equal(2, plot.plotViewState.view.GetSeriesGroup().GetSeriesAtIndex(0).GetNumPoints());
        }

        [Fact]
        public void ExportKeepsGoingPastAnEmptyValue()
        {
            // The query's result as PerformDatabaseQuery leaves it: one sensor, the first value empty.
            var sensor = new Pocos.SimpleSensor { Observations = new System.Collections.ArrayList() };
            // The empty value comes first, so the export has to go on past it to write 76.9.
            foreach (string value in new[] { "", "76.9°F " })
                sensor.Observations.Add(new Pocos.SimpleObservation { Value = value, UnitOfMeasurement = "Temp (°F)", Timestamp = Now.Ticks });
            var device = new Pocos.SimpleDevice { Sensors = new System.Collections.ArrayList { sensor } };
            var db = new DataBaseQuery();
            // observationDeployments is private, so reflection installs the prepared result
            // instead of a database query.
            System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(DataBaseQuery).GetField("observationDeployments", own)
                .SetValue(db, new System.Collections.ArrayList { new Pocos.SimpleDeployment { Devices = new System.Collections.ArrayList { device } } });
            // Save under the name the dialog offers.
            EventHandler save = null;
            // Called on each idle tick while the export waits on its dialog. It does nothing until
            // Save As is visible, then unhooks itself so it clicks only once and presses Save to
            // accept the offered name.
            save = (s, e) =>
            {
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Text == "Save As");
                if (d == null) return;
                Application.Idle -= save;
                d.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            };
            Application.Idle += save;
            // Returns after the dialog closes. The chosen path is then read from the private
            // file_name field.
            db.ExportDataToCSV("3004", "Greenhouse");
            string file = (string)typeof(DataBaseQuery).GetField("file_name", own).GetValue(db);
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            // Only the text from the first tab onward is compared, since the time column depends
            // on Now. The header writes the unit with * for the degree sign, the empty value
            // leaves an empty column, and the unit text is stripped from 76.9.
            Assert.Equal(new[] { "Date Time\tTemp (*F)", "\t", "\t76.9" }, new[] { lines[0], lines[1].Substring(lines[1].IndexOf('\t')), lines[2].Substring(lines[2].IndexOf('\t')) });
        }

        [Fact]
        public void PlotPointsDialogSetsMaxPlotPoints()
        {
            EventHandler pick = null;
            // Once the dialog is visible, this picks the 2880 entry in NumPointsComboBox and
            // presses OK, which is expected to store 2880 in MaxPlotPoints.
            pick = (s, e) =>
            {
                PlotPoints p = Application.OpenForms.OfType<PlotPoints>().FirstOrDefault(x => x.Visible);
                if (p == null) return;
                Application.Idle -= pick;
                p.Controls.Find("NumPointsComboBox", true)[0].Text = "2880 (2 Days)";
                ((Button)p.Controls.Find("OKButton", true)[0]).PerformClick();
            };
            Application.Idle += pick;
            Menu(f, "Plot points...");
            Assert.Equal(2880, Settings.Default.MaxPlotPoints);
        }

        [Fact]
        public void TablesKeepAtMostMaxPlotTableRows()
        {
            // With a limit of 3, appending rows 0 to 4 drops the oldest, leaving 2, 3 and 4.
            Settings.Default["MaxPlotTableRows"] = 3;
            for (int i = 0; i < 5; i++)
            {
                f.AppendToRealListView(f.pointsLV, false, i == 0, new string[] { i.ToString() });
            }
            Assert.Equal(new[] { "2", "3", "4" }, f.pointsLV.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void LabelIsNoneUntilSetAndSetAlarmKeepsIt()
        {
            Assert.Equal("<none>", f.SensorLabel("777001"));
            CampfireForm.setLabel("Barn", "777001");
            CampfireForm.setAlarm("High", 30, 0, true, 2, "warm", "777001", "Barn", false, false);
            Assert.Equal("Barn", f.SensorLabel("777001"));
            using (CampfireForm again = new CampfireForm())
            {
                Assert.Equal("Barn", again.SensorLabel("777001"));
            }
        }

        // A receiver that stays plugged in until the test unplugs it.
        class Unplugged : StringReader
        {
            /// <summary>
            /// Set by the test to release the blocked read.
            /// </summary>
            readonly System.Threading.ManualResetEvent unplug;
            public Unplugged(System.Threading.ManualResetEvent unplug) : base("") { this.unplug = unplug; }
            /// <summary>
            /// Holds the receiver's read until unplug is set, then returns null as at end of input.
            /// </summary>
            public override string ReadLine() { unplug.WaitOne(); return null; }
        }

        [Fact]
        public void CommandsGoToTheReceiverAsOutputReports()
        {
            StringWriter output = new StringWriter();
            System.Threading.ManualResetEvent unplug = new System.Threading.ManualResetEvent(false);
            // The form created below picks up this receiver. output collects each output report as
            // one line of hex text.
            UsbLibrary.Receiver.Plugged = new UsbLibrary.Receiver(new Unplugged(unplug), output);
            using (CampfireForm g = new CampfireForm())
            {
                // IO commands go out as reports starting 00 02 followed by the command bytes. XX
                // is only logged as unknown and sends nothing.
                g.DoCommand("IO 05 00 41 23");
                g.DoCommand("IO 01 0A");
                g.DoCommand("XX 01");
                // Releases the reader so the receiver stops before the log is checked.
                unplug.Set();
                TextBox log = g.Controls.Find("usbLogTB", true).Cast<TextBox>().Single();
                Assert.Contains("Unknown command: XX 01", log.Text);
                Assert.Contains("Output: 0x00 02 05 00 41 23", log.Text);
            }
            // Both reports come to 65 bytes: 6 given bytes plus 59 zeros, and 4 given bytes plus
            // 59 and then 2 more zeros.
            string zeros = string.Concat(Enumerable.Repeat(" 00", 59));
            Assert.Equal("00 02 05 00 41 23" + zeros + Environment.NewLine + "00 02 01 0A" + zeros + " 00 00" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void ReportsReadBeforeTheWindowOpensShowOnceItDoes()
        {
            // Two reports are queued before any form exists. The loop waits up to five seconds for
            // the form to take the receiver and clear Plugged. The sensor must appear once the
            // form is shown and its messages are processed.
            UsbLibrary.Receiver.Plugged = new UsbLibrary.Receiver(new StringReader(
                "00 00 00 01 02 00 22 C1 33 40 0E 01 00 00 27 00 00 00 0B BC 10 30 05 98 39 00\n" +
                "00 00 00 02 02 00 05 08 28 01 FC 98 00 6C 80 04 3C 00 02 07\n"), new StringWriter());
            using (CampfireForm g = new CampfireForm())
            {
                for (int i = 0; i < 100 && UsbLibrary.Receiver.Plugged != null; i++)
                    System.Threading.Thread.Sleep(50);
                g.Show();
                Application.DoEvents();
                Assert.Contains(g.serialNumbersLV.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "3004");
            }
        }

        [Fact]
        public void SetNetworkIdMenuSendsTheLastPacketsIdAfterConfirmation()
        {
            StringWriter output = new StringWriter();
            System.Threading.ManualResetEvent unplug = new System.Threading.ManualResetEvent(false);
            UsbLibrary.Receiver.Plugged = new UsbLibrary.Receiver(new Unplugged(unplug), output);
            // Works on a copy, so the shared packet stays unchanged for other tests.
            byte[] packet = (byte[])PacketSN.FAKE_W_TMP.Clone();
            packet[3] = 0x6A;   // destId
            packet[4] = 0xBC;
            // The checksum covers bytes 1 to 27 and goes in 28 and 29. Without this the edited
            // packet would no longer match its checksum.
            ushort crc = Telnotro.Core.F.ComputeChecksum(packet.Skip(1).Take(27).ToArray());
            packet[28] = (byte)crc;   // the CRC that goes with it, low byte first
            packet[29] = (byte)(crc >> 8);
            decimal channel = 0, id = 0;
            // Answers whichever dialog is up. For the NotifyForm confirmation it presses Set ID.
            // For the first SetPanIDForm it records the channel and ID shown and presses OK, and
            // the channel == 0 test stops it answering twice.
            EventHandler answer = (s, e) =>
            {
                SetPanIDForm p = Application.OpenForms.OfType<SetPanIDForm>().FirstOrDefault(x => x.Visible);
                NotifyForm n = Application.OpenForms.OfType<NotifyForm>().FirstOrDefault(x => x.Visible);
                if (n != null)
                    n.Controls.OfType<Button>().Single(b => b.Visible && b.Text == "Set ID").PerformClick();
                else if (p != null && channel == 0)
                {
                    channel = ((NumericUpDown)p.Controls.Find("RFChanUD", true)[0]).Value;
                    id = ((NumericUpDown)p.Controls.Find("SubnetUD", true)[0]).Value;
                    ((Button)p.Controls.Find("OKbutton", true)[0]).PerformClick();
                }
            };
            Application.Idle += answer;
            using (CampfireForm g = new CampfireForm())
            {
                g.Show();
                PacketSN.Build(packet, g, Now);
                Menu(g, "Set Network ID...");
                unplug.Set();
            }
            Application.Idle -= answer;
            // 2748 is 0xABC, the low 12 bits of the packet's 0x6ABC. The report sent still carries
            // both bytes, 6A BC, padded to 65 bytes.
            Assert.Equal(17, channel);
            Assert.Equal(2748, id);
            Assert.Equal("00 02 05 00 6A BC" + string.Concat(Enumerable.Repeat(" 00", 59)) + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void UsbLogKeepsTheNewestCharacters()
        {
            Settings.Default["ConsoleCharBufferSize"] = 50;
            Settings.Default["ConsoleCharBufferSlack"] = 20;
            for (int i = 0; i < 20; i++)
            {
                f.USBWrite("line " + i);
            }
            TextBox log = f.Controls.Find("usbLogTB", true).Cast<TextBox>().Single();
            Assert.InRange(log.TextLength, 50, 70);
            Assert.EndsWith("line 19" + Environment.NewLine, log.Text);
        }
    }
}
