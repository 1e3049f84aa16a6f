/*
 * Shows the playback settings from one PlaybackArgs and writes each user edit straight back to it.
 * Values are copied into the controls only once, and nothing binds the model to the controls, so
 * changes made elsewhere later do not appear here.
 */
using Bramevel.Types;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ReactiveUI;

namespace Bramevel.Controls.SettingsModule
{
    public partial class PlaybackSettingsPanel : UserControl
    {
        private IContainer components;
        private CheckBox showMillisecondsCheckBox;
        private CheckBox progressBarCheckBox;
        private NumericUpDown progressBarDurationNumeric;
        private Label label1;
        private NumericUpDown endBufferNumeric;
        private CheckBox endBufferCheckBox;
        private Label label2;

        public PlaybackSettingsPanel(PlaybackArgs args)
        {
            InitializeComponent();

            Tag = "Playback";

            progressBarCheckBox.Checked = args.ProgressBarEnabled;
            // NumericUpDown throws on out-of-range values, so ProgressBarDuration must lie within
            // 1 to 60 and ObsEndBufferDuration within -100000 to 100000.
            progressBarDurationNumeric.Value = args.ProgressBarDuration;
            showMillisecondsCheckBox.Checked = args.ShowMilliseconds;
            endBufferCheckBox.Checked = args.ObsEndBufferEnabled;
            endBufferNumeric.Value = args.ObsEndBufferDuration;


            // Subscribing after the initial copy keeps those assignments from writing back to
            // args.
            progressBarCheckBox.Events().CheckedChanged.Subscribe(_ => args.ProgressBarEnabled = progressBarCheckBox.Checked);
            // Convert.ToInt32 rounds to the nearest even integer instead of truncating, so 4.5
            // becomes 4 and 5.5 becomes 6.
            progressBarDurationNumeric.Events().ValueChanged.Subscribe(_ => args.ProgressBarDuration = Convert.ToInt32(progressBarDurationNumeric.Value));
            showMillisecondsCheckBox.Events().CheckedChanged.Subscribe(_ => args.ShowMilliseconds = showMillisecondsCheckBox.Checked);
            endBufferCheckBox.Events().CheckedChanged.Subscribe(_ => args.ObsEndBufferEnabled = endBufferCheckBox.Checked);
            endBufferNumeric.Events().ValueChanged.Subscribe(_ => args.ObsEndBufferDuration = Convert.ToInt32(endBufferNumeric.Value));
        }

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
            this.progressBarCheckBox = new CheckBox();
            this.progressBarDurationNumeric = new NumericUpDown();
            this.label1 = new Label();
            this.showMillisecondsCheckBox = new CheckBox();
            this.endBufferNumeric = new NumericUpDown();
            this.endBufferCheckBox = new CheckBox();
            this.label2 = new Label();
            ((ISupportInitialize)(this.progressBarDurationNumeric)).BeginInit();
            ((ISupportInitialize)(this.endBufferNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarCheckBox
            // 
            this.progressBarCheckBox.AutoSize = true;
            this.progressBarCheckBox.Font = new Font("Segoe UI", 8.25F);
            this.progressBarCheckBox.ForeColor = Color.White;
            this.progressBarCheckBox.Location = new Point(85, 88);
            this.progressBarCheckBox.Name = "progressBarCheckBox";
            this.progressBarCheckBox.Size = new Size(189, 17);
            this.progressBarCheckBox.TabIndex = 1;
            this.progressBarCheckBox.Text = "Show depleting progress bar at";
            this.progressBarCheckBox.UseVisualStyleBackColor = true;
            // 
            // progressBarDurationNumeric
            // 
            this.progressBarDurationNumeric.Location = new Point(271, 86);
            this.progressBarDurationNumeric.Maximum = 60;
            this.progressBarDurationNumeric.Minimum = 1;
            this.progressBarDurationNumeric.Name = "progressBarDurationNumeric";
            this.progressBarDurationNumeric.Size = new Size(33, 20);
            this.progressBarDurationNumeric.TabIndex = 68;
            this.progressBarDurationNumeric.Value = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(305, 89);
            this.label1.Name = "label1";
            this.label1.Size = new Size(104, 13);
            this.label1.TabIndex = 69;
            this.label1.Text = "seconds remaining";
            // 
            // showMillisecondsCheckBox
            // 
            this.showMillisecondsCheckBox.AutoSize = true;
            this.showMillisecondsCheckBox.Font = new Font("Segoe UI", 8.25F);
            this.showMillisecondsCheckBox.ForeColor = Color.White;
            this.showMillisecondsCheckBox.Location = new Point(85, 128);
            this.showMillisecondsCheckBox.Name = "showMillisecondsCheckBox";
            this.showMillisecondsCheckBox.Size = new Size(201, 17);
            this.showMillisecondsCheckBox.TabIndex = 70;
            this.showMillisecondsCheckBox.Text = "Show milliseconds on countdown";
            this.showMillisecondsCheckBox.UseVisualStyleBackColor = true;
            // 
            // endBufferNumeric
            // 
            this.endBufferNumeric.Increment = 50;
            this.endBufferNumeric.Location = new Point(164, 166);
            this.endBufferNumeric.Maximum = 100000;
            this.endBufferNumeric.Minimum = -100000;
            this.endBufferNumeric.Name = "endBufferNumeric";
            this.endBufferNumeric.Size = new Size(58, 20);
            this.endBufferNumeric.TabIndex = 72;
            // 
            // endBufferCheckBox
            // 
            this.endBufferCheckBox.AutoSize = true;
            this.endBufferCheckBox.Font = new Font("Segoe UI", 8.25F);
            this.endBufferCheckBox.ForeColor = Color.White;
            this.endBufferCheckBox.Location = new Point(85, 168);
            this.endBufferCheckBox.Name = "endBufferCheckBox";
            this.endBufferCheckBox.Size = new Size(81, 17);
            this.endBufferCheckBox.TabIndex = 71;
            this.endBufferCheckBox.Text = "End buffer";
            this.endBufferCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(223, 169);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 13);
            this.label2.TabIndex = 73;
            this.label2.Text = "milliseconds";
            // 
            // PlaybackSettingsPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(68, 67, 68);
            this.Controls.Add(this.endBufferNumeric);
            this.Controls.Add(this.endBufferCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.showMillisecondsCheckBox);
            this.Controls.Add(this.progressBarDurationNumeric);
            this.Controls.Add(this.progressBarCheckBox);
            this.Controls.Add(this.label1);
            this.Name = "PlaybackSettingsPanel";
            this.Size = new Size(491, 394);
            ((ISupportInitialize)(this.progressBarDurationNumeric)).EndInit();
            ((ISupportInitialize)(this.endBufferNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
