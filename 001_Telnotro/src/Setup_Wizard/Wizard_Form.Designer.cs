using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Setup_Wizard
{
    partial class Wizard_Form
    {
        private IContainer components;
        private Label introL;
        private Label emailL;
        private Label smtpL;
        private Label portL;
        private Label userL;
        private Label passwordL;
        internal Label messageL;
        internal TextBox emailTB;
        internal TextBox smtpTB;
        internal TextBox portTB;
        internal CheckBox sslCB;
        internal TextBox userTB;
        internal TextBox passwordTB;
        internal Button finishB;
        internal Button cancelB;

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
            introL = new Label();
            emailL = new Label();
            smtpL = new Label();
            portL = new Label();
            userL = new Label();
            passwordL = new Label();
            messageL = new Label();
            emailTB = new TextBox();
            smtpTB = new TextBox();
            portTB = new TextBox();
            sslCB = new CheckBox();
            userTB = new TextBox();
            passwordTB = new TextBox();
            finishB = new Button();
            cancelB = new Button();
            SuspendLayout();
            // 
            // introL
            // 
            introL.Location = new Point(12, 9);
            introL.Name = "introL";
            introL.Size = new Size(360, 30);
            introL.TabIndex = 0;
            introL.Text = "Enter the e-mail settings used to send alarms (separate several recipients with ';'). They may be left empty and set later.";
            // 
            // emailL
            // 
            emailL.AutoSize = true;
            emailL.Location = new Point(12, 48);
            emailL.Name = "emailL";
            emailL.Size = new Size(100, 13);
            emailL.TabIndex = 1;
            emailL.Text = "Send alarms to";
            // 
            // emailTB
            // 
            emailTB.Location = new Point(130, 45);
            emailTB.Name = "emailTB";
            emailTB.Size = new Size(242, 20);
            emailTB.TabIndex = 2;
            // 
            // smtpL
            // 
            smtpL.AutoSize = true;
            smtpL.Location = new Point(12, 74);
            smtpL.Name = "smtpL";
            smtpL.Size = new Size(100, 13);
            smtpL.TabIndex = 3;
            smtpL.Text = "SMTP server";
            // 
            // smtpTB
            // 
            smtpTB.Location = new Point(130, 71);
            smtpTB.Name = "smtpTB";
            smtpTB.Size = new Size(242, 20);
            smtpTB.TabIndex = 4;
            // 
            // portL
            // 
            portL.AutoSize = true;
            portL.Location = new Point(12, 100);
            portL.Name = "portL";
            portL.Size = new Size(100, 13);
            portL.TabIndex = 5;
            portL.Text = "Port";
            // 
            // portTB
            // 
            portTB.Location = new Point(130, 97);
            portTB.Name = "portTB";
            portTB.Size = new Size(60, 20);
            portTB.TabIndex = 6;
            // 
            // sslCB
            // 
            sslCB.AutoSize = true;
            sslCB.Location = new Point(210, 99);
            sslCB.Name = "sslCB";
            sslCB.Size = new Size(70, 17);
            sslCB.TabIndex = 7;
            sslCB.Text = "Use SSL";
            // 
            // userL
            // 
            userL.AutoSize = true;
            userL.Location = new Point(12, 126);
            userL.Name = "userL";
            userL.Size = new Size(100, 13);
            userL.TabIndex = 8;
            userL.Text = "User name";
            // 
            // userTB
            // 
            userTB.Location = new Point(130, 123);
            userTB.Name = "userTB";
            userTB.Size = new Size(242, 20);
            userTB.TabIndex = 9;
            // 
            // passwordL
            // 
            passwordL.AutoSize = true;
            passwordL.Location = new Point(12, 152);
            passwordL.Name = "passwordL";
            passwordL.Size = new Size(100, 13);
            passwordL.TabIndex = 10;
            passwordL.Text = "Password";
            // 
            // passwordTB
            // 
            passwordTB.Location = new Point(130, 149);
            passwordTB.Name = "passwordTB";
            passwordTB.Size = new Size(242, 20);
            passwordTB.TabIndex = 11;
            passwordTB.UseSystemPasswordChar = true;
            // 
            // messageL
            // 
            messageL.ForeColor = Color.Red;
            messageL.Location = new Point(12, 180);
            messageL.Name = "messageL";
            messageL.Size = new Size(360, 13);
            messageL.TabIndex = 12;
            // 
            // finishB
            // 
            finishB.Location = new Point(216, 200);
            finishB.Name = "finishB";
            finishB.Size = new Size(75, 23);
            finishB.TabIndex = 13;
            finishB.Text = "Finish";
            finishB.UseVisualStyleBackColor = true;
            finishB.Click += finishB_Click;
            // 
            // cancelB
            // 
            cancelB.Location = new Point(297, 200);
            cancelB.Name = "cancelB";
            cancelB.Size = new Size(75, 23);
            cancelB.TabIndex = 14;
            cancelB.Text = "Cancel";
            cancelB.UseVisualStyleBackColor = true;
            cancelB.Click += cancelB_Click;
            // 
            // Wizard_Form
            // 
            AcceptButton = finishB;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(384, 235);
            Controls.Add(introL);
            Controls.Add(emailL);
            Controls.Add(emailTB);
            Controls.Add(smtpL);
            Controls.Add(smtpTB);
            Controls.Add(portL);
            Controls.Add(portTB);
            Controls.Add(sslCB);
            Controls.Add(userL);
            Controls.Add(userTB);
            Controls.Add(passwordL);
            Controls.Add(passwordTB);
            Controls.Add(messageL);
            Controls.Add(finishB);
            Controls.Add(cancelB);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Wizard_Form";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Setup Wizard";
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
