using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace Telnotro.Campfire.Main
{
    /// <summary>
    /// Provides the functionality of an Alarm popup reminder window 
    /// </summary>
    public class AudibleAlarmForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button AudibleAlarmAckB;
        private TextBox AudibleAlarmTB;
        private SoundPlayer Player;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Closing the window by any means, not only the button, silences the alarm.
            if (disposing && (Player != null))
            {
                Player.Stop();
            }
            base.Dispose(disposing);
        }

        #region WINDOWS_FORM_CONSTRUCTORS

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudibleAlarmForm));
            this.AudibleAlarmAckB = new System.Windows.Forms.Button();
            this.AudibleAlarmTB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // AudibleAlarmAckB
            // 
            this.AudibleAlarmAckB.Location = new System.Drawing.Point(159, 89);
            this.AudibleAlarmAckB.Name = "AudibleAlarmAckB";
            this.AudibleAlarmAckB.Size = new System.Drawing.Size(207, 31);
            this.AudibleAlarmAckB.TabIndex = 0;
            this.AudibleAlarmAckB.Text = "Acknowledge and Silence Alarm";
            this.AudibleAlarmAckB.UseVisualStyleBackColor = true;
            this.AudibleAlarmAckB.Click += new System.EventHandler(this.AudibleAlarmAckClick);
            // 
            // AudibleAlarmTB
            // 
            this.AudibleAlarmTB.Location = new System.Drawing.Point(38, 37);
            this.AudibleAlarmTB.Name = "AudibleAlarmTB";
            this.AudibleAlarmTB.Size = new System.Drawing.Size(452, 20);
            this.AudibleAlarmTB.TabIndex = 1;
            // 
            // AudibleAlarmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 161);
            this.Controls.Add(this.AudibleAlarmTB);
            this.Controls.Add(this.AudibleAlarmAckB);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AudibleAlarmForm";
            this.Text = "AudibleAlarmForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AudibleAlarmForm"/> class.
        /// </summary>
        public AudibleAlarmForm()
        {
            // The acknowledge button is enabled only once the sound has loaded or failed to load.
            InitializeComponent();
            
            //  initially disable the playback controls while the sound file is loaded.
            EnablePlaybackControls(false);
            
            this.Text = "New Alarm Indication";
            AudibleAlarmTB.Text = 
                "One of your devices is in alarm! "
                + "Check Network view for more information";
            Player = new SoundPlayer();
            Player.LoadCompleted +=
                new AsyncCompletedEventHandler(player_LoadCompleted);
            // Use 'LoadAsync' to load the sound asynchronously.
            // This method returns immediately, even if the sound file is very large.
            Player.SoundLocation = Application.StartupPath + @"\Support\cuckoo.wav";
            Player.LoadAsync();
        }
        
        #endregion //WINDOWS_FORM_CONSTRUCTORS
        
        #region GLOBAL_FUNCTIONS
        //****Global Functions**************************************************************************************
        private void EnablePlaybackControls(bool enabled)
        {
            AudibleAlarmAckB.Enabled = enabled;
        }
        
        private void player_LoadCompleted(object sender,AsyncCompletedEventArgs e)
        {
            EnablePlaybackControls(true);
            // The sound loops until Stop is called when the window closes. A sound that failed to
            // load, or a window already closed, plays nothing.
            if (e.Error == null && !IsDisposed)
                Player.PlayLooping(); // Play the sound asynchronously.
        }

        private void AudibleAlarmAckClick(object sender, EventArgs e) // Stops the sound and closes the window
        {
            Player.Stop();
            Close();
        }
        #endregion
    }
}
