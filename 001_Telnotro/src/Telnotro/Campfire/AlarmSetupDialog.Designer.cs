namespace Telnotro.Campfire
{
    partial class AlarmSetupDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmSetupDialog));
            this.OkB = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.noteTB = new System.Windows.Forms.TextBox();
            this.alarmTypeCB = new System.Windows.Forms.ComboBox();
            this.rangeValueTB = new System.Windows.Forms.TextBox();
            this.unitLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.valueTB = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.currentReadingLabel = new System.Windows.Forms.Label();
            this.deviceLabel = new System.Windows.Forms.Label();
            this.Remove = new System.Windows.Forms.Button();
            this.emailAlarmChkBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SampleSelector = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.audibleAlarmCB = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.SampleSelector)).BeginInit();
            this.SuspendLayout();
            // 
            // OkB
            // 
            this.OkB.Location = new System.Drawing.Point(386, 177);
            this.OkB.Name = "OkB";
            this.OkB.Size = new System.Drawing.Size(94, 23);
            this.OkB.TabIndex = 0;
            this.OkB.Text = "Save Alarm";
            this.OkB.UseVisualStyleBackColor = true;
            this.OkB.Click += new System.EventHandler(this.OkB_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(185, 177);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(56, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Notes";
            // 
            // noteTB
            // 
            this.noteTB.Location = new System.Drawing.Point(54, 103);
            this.noteTB.Name = "noteTB";
            this.noteTB.Size = new System.Drawing.Size(425, 20);
            this.noteTB.TabIndex = 5;
            // 
            // alarmTypeCB
            // 
            this.alarmTypeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.alarmTypeCB.FormattingEnabled = true;
            this.alarmTypeCB.Items.AddRange(new object[] {
            "Above",
            "Below",
            "Outside range"});
            this.alarmTypeCB.Location = new System.Drawing.Point(127, 33);
            this.alarmTypeCB.Name = "alarmTypeCB";
            this.alarmTypeCB.Size = new System.Drawing.Size(97, 21);
            this.alarmTypeCB.TabIndex = 6;
            this.alarmTypeCB.SelectedValueChanged += new System.EventHandler(this.alarmTypeCB_SelectedValueChanged);
            // 
            // rangeValueTB
            // 
            this.rangeValueTB.Location = new System.Drawing.Point(230, 63);
            this.rangeValueTB.Name = "rangeValueTB";
            this.rangeValueTB.Size = new System.Drawing.Size(75, 20);
            this.rangeValueTB.TabIndex = 7;
            this.rangeValueTB.Visible = false;
            // 
            // unitLabel
            // 
            this.unitLabel.AutoSize = true;
            this.unitLabel.Location = new System.Drawing.Point(399, 42);
            this.unitLabel.Name = "unitLabel";
            this.unitLabel.Size = new System.Drawing.Size(29, 13);
            this.unitLabel.TabIndex = 8;
            this.unitLabel.Text = "units";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(434, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "for";
            // 
            // valueTB
            // 
            this.valueTB.Location = new System.Drawing.Point(230, 34);
            this.valueTB.Name = "valueTB";
            this.valueTB.Size = new System.Drawing.Size(75, 20);
            this.valueTB.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(527, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "data points";
            // 
            // currentReadingLabel
            // 
            this.currentReadingLabel.AutoSize = true;
            this.currentReadingLabel.Location = new System.Drawing.Point(13, 182);
            this.currentReadingLabel.Name = "currentReadingLabel";
            this.currentReadingLabel.Size = new System.Drawing.Size(149, 13);
            this.currentReadingLabel.TabIndex = 13;
            this.currentReadingLabel.Text = "Current reading - sensor range";
            // 
            // deviceLabel
            // 
            this.deviceLabel.AutoSize = true;
            this.deviceLabel.Location = new System.Drawing.Point(12, 36);
            this.deviceLabel.MaximumSize = new System.Drawing.Size(100, 13);
            this.deviceLabel.Name = "deviceLabel";
            this.deviceLabel.Size = new System.Drawing.Size(91, 13);
            this.deviceLabel.TabIndex = 14;
            this.deviceLabel.Text = "Device goes here";
            // 
            // Remove
            // 
            this.Remove.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Remove.Location = new System.Drawing.Point(280, 177);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(100, 23);
            this.Remove.TabIndex = 15;
            this.Remove.Text = "Remove Alarm";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Click += new System.EventHandler(this.button1_Click);
            // 
            // emailAlarmChkBox
            // 
            this.emailAlarmChkBox.AutoSize = true;
            this.emailAlarmChkBox.Location = new System.Drawing.Point(16, 139);
            this.emailAlarmChkBox.Name = "emailAlarmChkBox";
            this.emailAlarmChkBox.Size = new System.Drawing.Size(113, 17);
            this.emailAlarmChkBox.TabIndex = 16;
            this.emailAlarmChkBox.Text = "Email Notification?";
            this.emailAlarmChkBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(329, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Upper Limit";
            this.label1.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(329, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 18;
            this.label3.Text = "Limit";
            // 
            // SampleSelector
            // 
            this.SampleSelector.Location = new System.Drawing.Point(459, 39);
            this.SampleSelector.Maximum = new decimal(new int[] {
            10080,
            0,
            0,
            0});
            this.SampleSelector.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.SampleSelector.Name = "SampleSelector";
            this.SampleSelector.Size = new System.Drawing.Size(62, 20);
            this.SampleSelector.TabIndex = 19;
            this.SampleSelector.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(126, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = "Select Alarm Type";
            // 
            // audibleAlarmCB
            // 
            this.audibleAlarmCB.AutoSize = true;
            this.audibleAlarmCB.Location = new System.Drawing.Point(16, 162);
            this.audibleAlarmCB.Name = "audibleAlarmCB";
            this.audibleAlarmCB.Size = new System.Drawing.Size(96, 17);
            this.audibleAlarmCB.TabIndex = 21;
            this.audibleAlarmCB.Text = "Audible Alarm?";
            this.audibleAlarmCB.UseVisualStyleBackColor = true;
            // 
            // AlarmSetupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 217);
            this.ControlBox = false;
            this.Controls.Add(this.audibleAlarmCB);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.SampleSelector);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.emailAlarmChkBox);
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.deviceLabel);
            this.Controls.Add(this.currentReadingLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.valueTB);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.unitLabel);
            this.Controls.Add(this.rangeValueTB);
            this.Controls.Add(this.alarmTypeCB);
            this.Controls.Add(this.noteTB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.OkB);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AlarmSetupDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Alarm";
            ((System.ComponentModel.ISupportInitialize)(this.SampleSelector)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button OkB;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox noteTB;
        public System.Windows.Forms.ComboBox alarmTypeCB;
        public System.Windows.Forms.TextBox rangeValueTB;
        public System.Windows.Forms.Label unitLabel;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox valueTB;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.Label currentReadingLabel;
        public System.Windows.Forms.Label deviceLabel;
        private System.Windows.Forms.Button Remove;
        public System.Windows.Forms.CheckBox emailAlarmChkBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.NumericUpDown SampleSelector;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.CheckBox audibleAlarmCB;
    }
}
