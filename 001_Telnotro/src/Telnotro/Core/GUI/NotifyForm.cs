/*
 * Shows a modal dialog whose controls are placed in code, and returns how the user dismissed it.
 * Each public static helper passes fixed button labels to Ask. Ask builds the form, shows it with
 * ShowDialog and disposes it. The constructor places the message first, then the optional
 * exception text, then the buttons. It keeps a running y offset for these rows and sets the window
 * height from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telnotro.Core.GUI
{
    /// <summary>
    /// The program's message dialog: an icon, the message, an exception's text when one is given,
    /// and one or two buttons. The first button answers Yes (OK when it is the only one), the second
    /// No; closing the window answers Cancel. Callers decide by the DialogResult.
    /// </summary>
    public class NotifyForm : Form
    {
        private PictureBox IconPB;
        private Label MessageL;
        private TextBox DetailsTB;
        private Button YesB;
        private Button NoB;

        #region WINDOWS_FORM_CONSTRUCTORS

        private void InitializeComponent()
        {
            this.IconPB = new System.Windows.Forms.PictureBox();
            this.MessageL = new System.Windows.Forms.Label();
            this.DetailsTB = new System.Windows.Forms.TextBox();
            this.YesB = new System.Windows.Forms.Button();
            this.NoB = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // IconPB
            // 
            this.IconPB.Location = new System.Drawing.Point(12, 12);
            this.IconPB.Name = "IconPB";
            this.IconPB.Size = new System.Drawing.Size(32, 32);
            // 
            // MessageL
            // 
            this.MessageL.Location = new System.Drawing.Point(56, 12);
            this.MessageL.Name = "MessageL";
            // 
            // DetailsTB
            // 
            this.DetailsTB.Multiline = true;
            this.DetailsTB.Name = "DetailsTB";
            this.DetailsTB.ReadOnly = true;
            this.DetailsTB.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.DetailsTB.Size = new System.Drawing.Size(456, 140);
            this.DetailsTB.WordWrap = false;
            // 
            // YesB
            // 
            this.YesB.Name = "YesB";
            this.YesB.Size = new System.Drawing.Size(90, 26);
            this.YesB.TabIndex = 0;
            this.YesB.UseVisualStyleBackColor = true;
            // 
            // NoB
            // 
            this.NoB.DialogResult = System.Windows.Forms.DialogResult.No;
            this.NoB.Name = "NoB";
            this.NoB.Size = new System.Drawing.Size(90, 26);
            this.NoB.TabIndex = 1;
            this.NoB.UseVisualStyleBackColor = true;
            // 
            // NotifyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.IconPB);
            this.Controls.Add(this.MessageL);
            this.Controls.Add(this.DetailsTB);
            this.Controls.Add(this.YesB);
            this.Controls.Add(this.NoB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotifyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Without noText only the first button shows, answering OK. ex may be null.
        /// </summary>
        public NotifyForm(string title, string message, MessageBoxIcon icon, Exception ex, string yesText, string noText)
        {
            // Must run first: every line below sets text, size or position on controls that
            // InitializeComponent creates.
            InitializeComponent();

            this.Text = title;
            MessageL.Text = message;
            // Any other icon value, such as None, leaves the picture box empty.
            switch (icon)
            {
                case MessageBoxIcon.Error: IconPB.Image = SystemIcons.Error.ToBitmap(); break;
                case MessageBoxIcon.Warning: IconPB.Image = SystemIcons.Warning.ToBitmap(); break;
                case MessageBoxIcon.Question: IconPB.Image = SystemIcons.Question.ToBitmap(); break;
                case MessageBoxIcon.Information: IconPB.Image = SystemIcons.Information.ToBitmap(); break;
            }

            // The message wraps at the dialog's width; the details and the buttons go below it.
            MessageL.Size = MessageL.GetPreferredSize(new Size(412, 0));
            // y is the top of the next row, 24 px below the taller of the message and the 32 px
            // icon. For example, a 60 px message gives y = 60 + 24 = 84.
            int y = Math.Max(MessageL.Height, IconPB.Height) + 24;
            DetailsTB.Visible = ex != null;
            if (ex != null)
            {
                DetailsTB.Text = ex.ToString();
                DetailsTB.Location = new Point(12, y);
                // With details shown, the buttons move down by the box's 140 px height plus a 12
                // px gap, so y = 84 becomes 84 + 140 + 12 = 236.
                y += DetailsTB.Height + 12;
            }

            YesB.Text = yesText;
            NoB.Text = noText;
            NoB.Visible = noText != null;
            // NoB always returns No, as set in InitializeComponent. Only this button's result
            // depends on whether a second button is shown.
            YesB.DialogResult = noText != null ? DialogResult.Yes : DialogResult.OK;
            NoB.Location = new Point(378, y);
            // A lone button takes No's right-hand slot at x = 378, so one-button dialogs keep
            // their button at the right edge.
            YesB.Location = noText != null ? new Point(282, y) : NoB.Location;
            // 38 px covers the 26 px button plus a 12 px margin. For example, y = 84 gives a
            // client height of 122.
            ClientSize = new Size(480, y + 38);
        }

        #endregion //WINDOWS_FORM_CONSTRUCTORS

        public static void ExceptionError(string title, string message, Exception ex)
        {
            Ask(title, message, MessageBoxIcon.Error, ex, "OK", null);
        }

        public static void Notification(string title, string message, MessageBoxIcon icon)
        {
            Ask(title, message, icon, null, "OK", null);
        }

        /// <summary>
        /// Yes only when the user presses the button labelled confirmText.
        /// </summary>
        public static DialogResult ContinueConfirmation(string title, string confirmText, string message, MessageBoxIcon icon)
        {
            return Ask(title, message, icon, null, confirmText, "Cancel");
        }

        /// <summary>
        /// Yes means Quit, No means Ignore.
        /// </summary>
        public static DialogResult ContinueError(string title, string message, MessageBoxIcon icon, Exception ex)
        {
            return Ask(title, message, icon, ex, "Quit", "Ignore");
        }

        private static DialogResult Ask(string title, string message, MessageBoxIcon icon, Exception ex, string yesText, string noText)
        {
            // The form is disposed as soon as ShowDialog returns; the result is read before that
            // happens.
            using (NotifyForm f = new NotifyForm(title, message, icon, ex, yesText, noText))
            {
                return f.ShowDialog();
            }
        }
    }
}
