using System;
using System.Windows.Forms;
using Telnotro.Campfire;
using Xunit;

namespace Campfire.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void Opens()
        {
            Console.WriteLine("StartupPath=" + Application.StartupPath);
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.StartupPath, "Support"));
            using (var f = new CampfireForm())
            {
                f.Show();
                f.UpdateSerialNumbers(new string[18] { "a", "1", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" });
                Assert.Equal(1, f.serialNumbersLV.Items.Count);
            }
        }
    }
}
