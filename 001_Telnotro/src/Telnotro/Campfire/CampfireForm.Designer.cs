using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    partial class CampfireForm
    {
        private IContainer components;
        private MainMenu mainMenu;
        private MenuItem fileMenuItem;
        private MenuItem exitMenuItem;
        private MenuItem viewMenuItem;
        public MenuItem useSIUnitsMenuItem;
        private MenuItem unitTabMenuItem;
        private MenuItem nodeTabMenuItem;
        private MenuItem realTabMenuItem;
        private MenuItem snRawTabMenuItem;
        private MenuItem logToFileMenuItem;
        private MenuItem plotPointsEnabledMenuItem;
        private MenuItem plotPointsMenuItem;
        private MenuItem emailMenuItem;
        private MenuItem setNetworkIdMenuItem;
        private TabControl mainTabs;
        private TabPage serialNumbersTab;
        private TabPage slotsTab;
        private TabPage pointsTab;
        private TabPage rawSNTab;
        private TabPage unitTab;
        private TabPage nodeTab;
        private TabPage usbTab;
        private TabPage treeTab;
        public ListView serialNumbersLV;
        public ListView slotsLV;
        public ListView pointsLV;
        public ListView rawSNLV;
        public TableLayoutPanel unitTLP;
        public TableLayoutPanel nodeTLP;
        private TextBox usbLogTB;
        private StatusBar statusBar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            mainMenu = new MainMenu(components);
            fileMenuItem = new MenuItem("&File");
            exitMenuItem = new MenuItem("E&xit", exitMenuItem_Click);
            viewMenuItem = new MenuItem("&Options");
            useSIUnitsMenuItem = new MenuItem("Use &SI units", settingMenuItem_Click);
            unitTabMenuItem = new MenuItem("Plots by &unit", settingMenuItem_Click);
            nodeTabMenuItem = new MenuItem("Plots by &node", settingMenuItem_Click);
            realTabMenuItem = new MenuItem("&Points table", settingMenuItem_Click);
            snRawTabMenuItem = new MenuItem("&Raw SN table", settingMenuItem_Click);
            logToFileMenuItem = new MenuItem("&Log to file", settingMenuItem_Click);
            plotPointsEnabledMenuItem = new MenuItem("Show plot p&oints", settingMenuItem_Click);
            plotPointsMenuItem = new MenuItem("Plot points...", plotPointsMenuItem_Click);
            emailMenuItem = new MenuItem("E-mail settings...", emailMenuItem_Click);
            setNetworkIdMenuItem = new MenuItem("Set Network ID...", setNetworkIdMenuItem_Click);
            mainTabs = new TabControl();
            serialNumbersTab = new TabPage("Serial Numbers");
            slotsTab = new TabPage("Slots");
            pointsTab = new TabPage("Points");
            rawSNTab = new TabPage("Raw SN");
            unitTab = new TabPage("Plots by Unit");
            nodeTab = new TabPage("Plots by Node");
            usbTab = new TabPage("USB");
            treeTab = new TabPage("Network Tree");
            serialNumbersLV = new ListView();
            slotsLV = new ListView();
            pointsLV = new ListView();
            rawSNLV = new ListView();
            unitTLP = new TableLayoutPanel();
            nodeTLP = new TableLayoutPanel();
            usbLogTB = new TextBox();
            statusBar = new StatusBar();
            SuspendLayout();
            // 
            // mainMenu
            // 
            mainMenu.MenuItems.AddRange(new MenuItem[] { fileMenuItem, viewMenuItem });
            fileMenuItem.MenuItems.Add(exitMenuItem);
            viewMenuItem.MenuItems.AddRange(new MenuItem[] {
                useSIUnitsMenuItem, new MenuItem("-"), unitTabMenuItem, nodeTabMenuItem, realTabMenuItem, snRawTabMenuItem,
                new MenuItem("-"), logToFileMenuItem, plotPointsEnabledMenuItem, plotPointsMenuItem, new MenuItem("-"), emailMenuItem, setNetworkIdMenuItem });
            // 
            // list views
            // 
            InitListView(serialNumbersLV, serialNumbersTab, "Label", "Serial Number", "Product", "Updated", "Readings", "Battery",
                "Signal", "Slot", "Parent ID", "Parent ESN", "Parent Label", "", "Parent", "Tail Slot", "Status",
                "Repeater Options", "Parent Serial", "");
            InitListView(slotsLV, slotsTab, "Slot", "State", "Serial Number", "Updated");
            InitListView(pointsLV, pointsTab, "Receive Time", "Sensor ID", "Slot No", "Time of Last Reading", "Source",
                "Sensor Type", "Value", "Units", "Battery", "Signal Strength");
            InitListView(rawSNLV, rawSNTab, "Radio ID", "Network Ctl", "Dest ID", "Radio Ctl", "Src Slot", "Dest Slot",
                "Slot ID", "Header Dest Slot", "Src ID", "Model", "Options", "Battery", "RSSI", "Repeater Options",
                "Data0 Size", "Data0", "Data1 Size", "Data1", "Data2 Size", "Data2", "CRC", "Tail0", "Tail1", "Tail2",
                "Tail3", "Tail Slot");
            // 
            // plot tables
            // 
            foreach (TableLayoutPanel tlp in new TableLayoutPanel[] { unitTLP, nodeTLP })
            {
                tlp.ColumnCount = 1;
                tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                tlp.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
                tlp.AutoScroll = true;
                tlp.Dock = DockStyle.Fill;
            }
            unitTab.Controls.Add(unitTLP);
            nodeTab.Controls.Add(nodeTLP);
            // 
            // usbLogTB
            // 
            usbLogTB.Name = "usbLogTB";
            usbLogTB.Multiline = true;
            usbLogTB.ReadOnly = true;
            usbLogTB.ScrollBars = ScrollBars.Both;
            usbLogTB.WordWrap = false;
            usbLogTB.Font = new Font(FontFamily.GenericMonospace, 8.25F);
            usbLogTB.Dock = DockStyle.Fill;
            usbTab.Controls.Add(usbLogTB);
            // 
            // mainTabs
            // 
            mainTabs.Dock = DockStyle.Fill;
            mainTabs.Controls.AddRange(new Control[] { serialNumbersTab, slotsTab, pointsTab, rawSNTab, unitTab, nodeTab, usbTab, treeTab });
            // 
            // CampfireForm
            // 
            ClientSize = new Size(900, 600);
            Controls.Add(mainTabs);
            Controls.Add(statusBar);
            Menu = mainMenu;
            Name = "CampfireForm";
            Text = "Campfire";
            FormClosing += CampfireForm_FormClosing;
            ResumeLayout(false);
        }

        private static void InitListView(ListView lv, TabPage tab, params string[] columns)
        {
            lv.View = View.Details;
            lv.FullRowSelect = true;
            lv.GridLines = true;
            lv.Dock = DockStyle.Fill;
            foreach (string column in columns)
            {
                lv.Columns.Add(column, 100);
            }
            tab.Controls.Add(lv);
        }
    }
}
