namespace Telnotro.Campfire
{
    partial class SetPanIDForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetPanIDForm));
            this.OKbutton = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.RFChanUD = new System.Windows.Forms.NumericUpDown();
            this.SubnetUD = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.RFChanUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubnetUD)).BeginInit();
            this.SuspendLayout();
            // 
            // OKbutton
            // 
            this.OKbutton.Location = new System.Drawing.Point(92, 87);
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.Size = new System.Drawing.Size(75, 23);
            this.OKbutton.TabIndex = 0;
            this.OKbutton.Text = "OK";
            this.OKbutton.UseVisualStyleBackColor = true;
            this.OKbutton.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(194, 87);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(89, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "RF Channel";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(228, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Unique Id";
            // 
            // RFChanUD
            // 
            this.RFChanUD.Location = new System.Drawing.Point(63, 43);
            this.RFChanUD.Maximum = new decimal(new int[] { 25, 0, 0, 0 });
            this.RFChanUD.Minimum = new decimal(new int[] { 11, 0, 0, 0 });
            this.RFChanUD.Name = "RFChanUD";
            this.RFChanUD.Size = new System.Drawing.Size(104, 20);
            this.RFChanUD.TabIndex = 4;
            this.RFChanUD.Value = new decimal(new int[] { 11, 0, 0, 0 });
            // 
            // SubnetUD
            // 
            this.SubnetUD.Location = new System.Drawing.Point(194, 43);
            this.SubnetUD.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.SubnetUD.Name = "SubnetUD";
            this.SubnetUD.Size = new System.Drawing.Size(114, 20);
            this.SubnetUD.TabIndex = 5;
            // 
            // SetPanIDForm
            // 
            this.AcceptButton = this.OKbutton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(365, 134);
            this.Controls.Add(this.SubnetUD);
            this.Controls.Add(this.RFChanUD);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.OKbutton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetPanIDForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Set Network ID";
            ((System.ComponentModel.ISupportInitialize)(this.RFChanUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubnetUD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OKbutton;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown RFChanUD;
        private System.Windows.Forms.NumericUpDown SubnetUD;
    }
}
