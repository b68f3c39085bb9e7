using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telnotro.Campfire
{
    partial class SetLabelDialog 
    {
        private IContainer components;
        private Button okB;
        private Button cancelB;
        private Label label2;
        public TextBox labelTB;
        private string label;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SetLabelDialog));
            okB = new Button();
            cancelB = new Button();
            labelTB = new TextBox();
            label2 = new Label();
            SuspendLayout();
            // 
            // okB
            // 
            okB.DialogResult = DialogResult.OK;
            okB.Location = new Point(149, 38);
            okB.Name = "okB";
            okB.Size = new Size(75, 23);
            okB.TabIndex = 3;
            okB.Text = "Set";
            okB.UseVisualStyleBackColor = true;
            okB.Click += okB_Click;
            // 
            // cancelB
            // 
            cancelB.DialogResult = DialogResult.Cancel;
            cancelB.Location = new Point(230, 38);
            cancelB.Name = "cancelB";
            cancelB.Size = new Size(75, 23);
            cancelB.TabIndex = 4;
            cancelB.Text = "Cancel";
            cancelB.UseVisualStyleBackColor = true;
            cancelB.Click += cancelB_Click;
            // 
            // labelTB
            // 
            labelTB.Location = new Point(68, 12);
            labelTB.Name = "labelTB";
            labelTB.Size = new Size(237, 20);
            labelTB.TabIndex = 2;
            labelTB.KeyDown += labelTB_KeyDown;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(5, 15);
            label2.Name = "label2";
            label2.Size = new Size(62, 13);
            label2.TabIndex = 5;
            label2.Text = "Node Label";
            // 
            // SetLabelDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(315, 65);
            Controls.Add(label2);
            Controls.Add(labelTB);
            Controls.Add(cancelB);
            Controls.Add(okB);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SetLabelDialog";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set Sensor Label";
            ResumeLayout(false);
            PerformLayout();

        }

    }
}
