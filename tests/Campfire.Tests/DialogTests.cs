/*
 * Exercises ConsoleUtilities' loading and saving of support files, the program's dialogs, and the
 * answers NotifyForm's buttons give, using the real Windows Forms stack. A collection fixture
 * copies the built Support files into the folder the program reads under Application.StartupPath.
 * Every test that touches that folder joins the collection. Console_ captures console output so
 * that validation and exception messages can be asserted. Modal dialogs are driven from
 * Application.Idle, because ShowDialog blocks the test thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telnotro.Campfire;
using Telnotro.Campfire.Main;
using Telnotro.Core.GUI;
using Telnotro.Dev;
using Xunit;

// Mono's Windows Forms is not safe to drive from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Campfire.Tests
{
    /// <summary>
    /// The program joins its paths to Application.StartupPath, which under the test runner is the
    /// runner's own folder, not this output folder. The fixture gives that folder a Support folder
    /// holding the files the build shipped here, and takes it away again if it made it. Test classes
    /// that use the Support folder join this collection, so they do not run at the same time.
    /// </summary>
    [CollectionDefinition("Support folder")]
    public class SupportCollection : ICollectionFixture<SupportFolder> { }

    public class SupportFolder : IDisposable
    {
        /// <summary>
        /// This is the folder the program itself reads, which may differ from the test output
        /// folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Application.StartupPath, "Support");
        readonly bool made;

        public SupportFolder()
        {
            // The folder is deleted on Dispose only if this fixture created it. A folder that
            // already existed is kept, although the copy below overwrites files of the same name
            // in it.
            made = !Directory.Exists(Dir);
            Directory.CreateDirectory(Dir);
            // The source is the Support folder that the build placed next to the test assembly.
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Support")))
                File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)), true);
        }

        public void Dispose()
        {
            if (made) Directory.Delete(Dir, true);
        }
    }

    [Collection("Support folder")]
    public class DialogTests
    {
        readonly SupportFolder support;
        public DialogTests(SupportFolder support) { this.support = support; }

        // Runs the program's own code with its console output caught, so schema warnings show.
        static string Console_(Action a)
        {
            // Console.Out is restored in finally, so a throwing action does not leave later tests
            // writing into this buffer.
            TextWriter was = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            try { a(); } finally { Console.SetOut(was); }
            return sw.ToString();
        }

        [Fact]
        public void CommandMacrosLoadFromShippedSupportFiles()
        {
            Hashtable macros = null;
            string log = Console_(() => macros = ConsoleUtilities.LoadCommandMacros());

            // The logged paths use backslashes, as the program writes them.
            Assert.Contains(@"\Support\Commands.xml validated with \Support\Commands.xsd", log);
            Assert.DoesNotContain("Validation Error", log);
            // The keys are sorted because the order of Hashtable keys is not defined.
            Assert.Equal(new[] { "IO 01", "IO 02", "IO 03", "IO 04", "IO 05" }, macros.Keys.Cast<string>().OrderBy(k => k));
            Assert.Equal("02 05", ((Macro)macros["IO 05"]).HEX_BYTES);
        }

        [Fact]
        public void SensorsXmlIsSeededThenSavedAndReadBack()
        {
            // Removing both files makes LoadSensorLocations create them again, with the single
            // blank sensor "1" checked below.
            File.Delete(Path.Combine(support.Dir, "Sensors.xml"));
            File.Delete(Path.Combine(support.Dir, "Sensors.xsd"));
            Hashtable loc = null;

            string log = Console_(() => loc = ConsoleUtilities.LoadSensorLocations());
            Assert.True(File.Exists(Path.Combine(support.Dir, "Sensors.xml")) && File.Exists(Path.Combine(support.Dir, "Sensors.xsd")));
            SensorInfo blank = (SensorInfo)Assert.Single(loc.Values);
            Assert.Equal(new object[] { "1", "default", "Select", "n/a" }, new object[] { blank.SERIAL_NUMBER, blank.LOCATION, blank.ALARMTYPE, blank.NOTE });

            log += Console_(() =>
            {
                // Existing sensor: the label, then the alarm; new sensors: one by each call.
                ConsoleUtilities.SaveSensorLabel("1", "Porch", "High", 9, 9, true, 9, "x", true, true);
                // For sensor "1", the test expects the location passed here ("Ignored") to be
                // dropped, keeping "Porch", and the empty note to be stored as "n/a".
                ConsoleUtilities.SaveAlarm("Low", 1.5, 30, true, 4, "", "1", "Ignored", true, false);
                // The test expects an empty alarm type and a null note to leave the placeholders
                // "Select" and "n/a".
                ConsoleUtilities.SaveSensorLabel("20", "Shed", "", 0, 0, false, 0, null, false, false);
                ConsoleUtilities.SaveAlarm("Range", -2, 8.25, false, 3, "cold", "30", "Barn", false, true);
                loc = ConsoleUtilities.LoadSensorLocations();
            });
            Assert.DoesNotContain("Validation Error", log);
            Assert.DoesNotContain("Exception", log);
            // The seeded sensor "1" plus the new "20" and "30".
            Assert.Equal(3, loc.Count);

            SensorInfo s = (SensorInfo)loc["1"];
            Assert.Equal(new object[] { "Porch", "Low", 1.5, 30.0, true, 4, "n/a", true, false },
                new object[] { s.LOCATION, s.ALARMTYPE, s.LOWLIMIT, s.HIGHLIMIT, s.UNITS, s.COUNT, s.NOTE, s.SENDEMAIL, s.AUDIBLEALARM });
            s = (SensorInfo)loc["20"];
            Assert.Equal(new object[] { "Shed", "Select", "n/a" }, new object[] { s.LOCATION, s.ALARMTYPE, s.NOTE });
            s = (SensorInfo)loc["30"];
            Assert.Equal(new object[] { "Barn", "Range", -2.0, 8.25, false, 3, "cold", false, true },
                new object[] { s.LOCATION, s.ALARMTYPE, s.LOWLIMIT, s.HIGHLIMIT, s.UNITS, s.COUNT, s.NOTE, s.SENDEMAIL, s.AUDIBLEALARM });
        }

        [Theory]
        [InlineData("Sensors.xml")]
        [InlineData("Commands.xml")]
        public void UnreadableSupportFileGivesAClearError(string name)
        {
            string path = Path.Combine(support.Dir, name);
            // The file is restored before the assertions, so the other tests get the shipped file
            // back even when an assertion here fails.
            string kept = File.ReadAllText(path);
            File.WriteAllText(path, "<sensors><sensor>");
            Exception e = null;
            // Both loaders run in turn. When Commands.xml is broken, the sensor load succeeds and
            // the macro load is expected to throw, naming that file.
            Console_(() => e = Record.Exception(() => { ConsoleUtilities.LoadSensorLocations(); ConsoleUtilities.LoadCommandMacros(); }));
            File.WriteAllText(path, kept);
            Assert.IsType<InvalidDataException>(e);
            Assert.Contains(name, e.Message);
        }

        [Fact]
        public void EachDialogOpensWithItsResources()
        {
            Assert.NotNull(Telnotro.Campfire.Properties.Resources.campfire);

            // SetPanIDForm shows the receiver's network ID, which its first packet gives.
            uint id = PacketSN.NetworkId;
            // Restored straight after the forms are built, so later tests see the earlier network
            // ID.
            PacketSN.NetworkId = 0x4123;
            Form[] forms = { new AlarmSetupDialog(), new SetPanIDForm(), new NetworkStatusForm(), new SetLabelDialog(), new PlotPoints() };
            PacketSN.NetworkId = id;
            foreach (Form f in forms)
            {
                Assert.NotNull(f.Icon);
                f.Show();
                // DoEvents lets each form handle its load and paint messages before it is closed.
                Application.DoEvents();
                f.Close();
            }

            // The alarm's acknowledge button comes on once Support\cuckoo.wav has loaded.
            AudibleAlarmForm alarm = new AudibleAlarmForm();
            alarm.Show();
            Button ack = alarm.Controls.OfType<Button>().Single();
            // Polls for up to 500 × 10 ms, about 5 s, for the sound to load.
            for (int i = 0; i < 500 && !ack.Enabled; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.True(ack.Enabled);
            ack.PerformClick();
            // The click may close the form, which disposes it, or only hide it; either outcome
            // passes.
            Assert.True(alarm.IsDisposed || !alarm.Visible);
            // Loads the same file directly, so an unreadable wav also fails the test here.
            using (var p = new System.Media.SoundPlayer(Application.StartupPath + @"\Support\cuckoo.wav")) p.Load();
        }

        [Theory]
        [InlineData("confirm", "Set ID", DialogResult.Yes)]
        [InlineData("confirm", "Cancel", DialogResult.No)]
        [InlineData("confirm", null, DialogResult.Cancel)]
        [InlineData("error", "Quit", DialogResult.Yes)]
        [InlineData("error", "Ignore", DialogResult.No)]
        public void ContinueDialogsAnswerYesOnlyByTheirYesButton(string kind, string press, DialogResult expected)
        {
            // Once the dialog shows, press the button labelled press, or close the window if null.
            EventHandler idle = null;
            // The handler runs in the dialog's own message loop. It removes itself on the first
            // visible dialog, so no later idle event presses anything again.
            idle = (o, e) =>
            {
                // The Visible filter skips a form that exists but has not been shown yet.
                NotifyForm f = Application.OpenForms.OfType<NotifyForm>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                Application.Idle -= idle;
                // Closing without pressing a button must give Cancel, which the confirmation case
                // expects.
                if (press == null) f.Close();
                else f.Controls.OfType<Button>().Single(b => b.Visible && b.Text == press).PerformClick();
            };
            Application.Idle += idle;

            DialogResult dr = kind == "confirm"
                ? NotifyForm.ContinueConfirmation("Reset Receiver warning", "Set ID", "Are you sure?", MessageBoxIcon.Question)
                : NotifyForm.ContinueError("Internal Error", "Quit or Ignore", MessageBoxIcon.Error, new InvalidOperationException("boom"));
            // Only the button labelled with the confirm text, or Quit for an error, may give Yes.
            Assert.Equal(expected, dr);
        }
    }
}
