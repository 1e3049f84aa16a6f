/*
 * Shows one output's settings in an editor and keeps the editor and the model in step both ways.
 * The constructor fills the combo lists. It then subscribes to WhenAnyValue on output and
 * output.Args, so each model change is pushed into its control, and it hooks each control's change
 * event so that user edits are written back. Tag carries the output's display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using Bramevel.Types;
using ReactiveUI;

namespace Bramevel.Controls.SettingsModule
{
    public class OutputSettingsSubPanel : UserControl
    {
        private IContainer components;
        private Label playbackSceneLabel;
        private TextBox playbackSceneTextBox;
        private Label label2;
        private ComboBox crossfadeEffectComboBox;
        private Label label1;
        private ComboBox slowSpeedComboBox;
        private NumericUpDown musicVolumeNumeric;
        private Label label4;
        private Label label3;
        private Button customAudioPathButton;
        private Label customAudioPathLabel;
        private NumericUpDown crossfadeDurationNumeric;
        private Label label5;

        /// <summary>
        /// InitializeComponent is not called here, so every child control field stays null.
        /// </summary>
        public OutputSettingsSubPanel()
        {
        }

        public OutputSettingsSubPanel(IOutput output)
        {
            InitializeComponent();

            Tag = output.DisplayName;

            // With DropDownList style these entries are the only values that can be selected, so a
            // SlowSpeed or Crossfade string shows only when it matches an entry exactly, such as
            // "50%".
            slowSpeedComboBox.Items.AddRange(new []{"25%", "33%", "50%", "67%"});
            crossfadeEffectComboBox.Items.AddRange(new[] { "none", "fade", "fadewhite", "fadeblack", "pixelize", "radial", "wipeleft", "wiperight", "wipeup", "wipedown" });

            output.Args.WhenAnyValue(x => x.SlowSpeed).BindTo(slowSpeedComboBox, cb => cb.SelectedItem);
            output.Args.WhenAnyValue(x => x.Crossfade).BindTo(crossfadeEffectComboBox, cb => cb.SelectedItem);
            // NumericUpDown throws if Value falls outside its range, so CrossfadeDuration must
            // stay within 200 to 5000 and MusicVolume within 5 to 100.
            output.Args.WhenAnyValue(x => x.CrossfadeDuration).Select(x => (decimal) x).BindTo(crossfadeDurationNumeric, num => num.Value);
            output.WhenAnyValue(x => x.PlaybackScene).BindTo(playbackSceneTextBox, tb => tb.Text);
            output.Args.WhenAnyValue(x => x.MusicVolume).Select(x => (decimal) x).BindTo(musicVolumeNumeric, num => num.Value);
            output.Args.WhenAnyValue(x => x.MusicPath).BindTo(customAudioPathLabel, l => l.Text);


            // A value pushed in by the bindings above also raises these events, which then write
            // the same value back to the model.
            slowSpeedComboBox.Events().SelectedIndexChanged.Subscribe(_ => output.Args.SlowSpeed = slowSpeedComboBox.Text);
            crossfadeEffectComboBox.Events().SelectedIndexChanged.Subscribe(_ => output.Args.Crossfade = crossfadeEffectComboBox.Text);
            crossfadeDurationNumeric.Events().ValueChanged.Subscribe(_ => output.Args.CrossfadeDuration = (int) crossfadeDurationNumeric.Value);
            musicVolumeNumeric.Events().ValueChanged.Subscribe(_ => output.Args.MusicVolume = (int) musicVolumeNumeric.Value);
            playbackSceneTextBox.Events().TextChanged.Subscribe(_ => output.PlaybackScene = playbackSceneTextBox.Text);
            customAudioPathButton.Events().MouseClick.Subscribe(_ =>
            {
                // If the user cancels, MusicPath stays unchanged, and the dialog is disposed when
                // the handler ends.
                using var ofd = new OpenFileDialog();

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    output.Args.MusicPath = ofd.FileName;
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and EndInit let Minimum, Maximum and Value be set in any order without a range
        /// check failing partway through.
        /// </summary>
        private void InitializeComponent()
        {
            this.playbackSceneLabel = new Label();
            this.playbackSceneTextBox = new TextBox();
            this.label2 = new Label();
            this.crossfadeEffectComboBox = new ComboBox();
            this.label1 = new Label();
            this.slowSpeedComboBox = new ComboBox();
            this.musicVolumeNumeric = new NumericUpDown();
            this.label4 = new Label();
            this.label3 = new Label();
            this.customAudioPathButton = new Button();
            this.customAudioPathLabel = new Label();
            this.crossfadeDurationNumeric = new NumericUpDown();
            this.label5 = new Label();
            ((ISupportInitialize)(this.musicVolumeNumeric)).BeginInit();
            ((ISupportInitialize)(this.crossfadeDurationNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // playbackSceneLabel
            // 
            this.playbackSceneLabel.AutoSize = true;
            this.playbackSceneLabel.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.playbackSceneLabel.ForeColor = Color.White;
            this.playbackSceneLabel.Location = new Point(48, 104);
            this.playbackSceneLabel.Name = "playbackSceneLabel";
            this.playbackSceneLabel.Size = new Size(83, 13);
            this.playbackSceneLabel.TabIndex = 61;
            this.playbackSceneLabel.Text = "Playback scene";
            this.playbackSceneLabel.Visible = false;
            // 
            // playbackSceneTextBox
            // 
            this.playbackSceneTextBox.Location = new Point(137, 101);
            this.playbackSceneTextBox.Name = "playbackSceneTextBox";
            this.playbackSceneTextBox.Size = new Size(78, 20);
            this.playbackSceneTextBox.TabIndex = 60;
            this.playbackSceneTextBox.Text = "Replay";
            this.playbackSceneTextBox.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(41, 77);
            this.label2.Name = "label2";
            this.label2.Size = new Size(90, 13);
            this.label2.TabIndex = 59;
            this.label2.Text = "Crossfade effect";
            // 
            // crossfadeEffectComboBox
            // 
            this.crossfadeEffectComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.crossfadeEffectComboBox.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.crossfadeEffectComboBox.FormattingEnabled = true;
            this.crossfadeEffectComboBox.Location = new Point(137, 74);
            this.crossfadeEffectComboBox.Name = "crossfadeEffectComboBox";
            this.crossfadeEffectComboBox.Size = new Size(86, 21);
            this.crossfadeEffectComboBox.TabIndex = 58;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(35, 50);
            this.label1.Name = "label1";
            this.label1.Size = new Size(97, 13);
            this.label1.TabIndex = 57;
            this.label1.Text = "Slow video speed";
            // 
            // slowSpeedComboBox
            // 
            this.slowSpeedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.slowSpeedComboBox.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.slowSpeedComboBox.FormattingEnabled = true;
            this.slowSpeedComboBox.Location = new Point(137, 47);
            this.slowSpeedComboBox.Name = "slowSpeedComboBox";
            this.slowSpeedComboBox.Size = new Size(55, 21);
            this.slowSpeedComboBox.TabIndex = 56;
            // 
            // musicVolumeNumeric
            // 
            this.musicVolumeNumeric.Increment = 5;
            this.musicVolumeNumeric.Location = new Point(112, 199);
            this.musicVolumeNumeric.Minimum = 5;
            this.musicVolumeNumeric.Name = "musicVolumeNumeric";
            this.musicVolumeNumeric.Size = new Size(41, 20);
            this.musicVolumeNumeric.TabIndex = 63;
            this.musicVolumeNumeric.Value = 100;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(30, 201);
            this.label4.Name = "label4";
            this.label4.Size = new Size(77, 13);
            this.label4.TabIndex = 62;
            this.label4.Text = "Music volume";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(36, 140);
            this.label3.Name = "label3";
            this.label3.Size = new Size(56, 13);
            this.label3.TabIndex = 66;
            this.label3.Text = "Music file";
            // 
            // customAudioPathButton
            // 
            this.customAudioPathButton.BackColor = Color.FromArgb(88, 87, 88);
            this.customAudioPathButton.FlatAppearance.BorderSize = 0;
            this.customAudioPathButton.FlatStyle = FlatStyle.Flat;
            this.customAudioPathButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.customAudioPathButton.ForeColor = Color.White;
            this.customAudioPathButton.Location = new Point(240, 196);
            this.customAudioPathButton.Name = "customAudioPathButton";
            this.customAudioPathButton.Size = new Size(60, 23);
            this.customAudioPathButton.TabIndex = 65;
            this.customAudioPathButton.Text = "Browse";
            this.customAudioPathButton.UseVisualStyleBackColor = false;
            // 
            // customAudioPathLabel
            // 
            this.customAudioPathLabel.BackColor = Color.FromArgb(58, 57, 58);
            this.customAudioPathLabel.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.customAudioPathLabel.ForeColor = Color.White;
            this.customAudioPathLabel.Location = new Point(30, 162);
            this.customAudioPathLabel.Name = "customAudioPathLabel";
            this.customAudioPathLabel.Size = new Size(270, 30);
            this.customAudioPathLabel.TabIndex = 64;
            this.customAudioPathLabel.Text = "None selected";
            this.customAudioPathLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // crossfadeDurationNumeric
            // 
            this.crossfadeDurationNumeric.Increment = 100;
            this.crossfadeDurationNumeric.Location = new Point(226, 75);
            this.crossfadeDurationNumeric.Maximum = 5000;
            this.crossfadeDurationNumeric.Minimum = 200;
            this.crossfadeDurationNumeric.Name = "crossfadeDurationNumeric";
            this.crossfadeDurationNumeric.Size = new Size(44, 20);
            this.crossfadeDurationNumeric.TabIndex = 67;
            this.crossfadeDurationNumeric.Value = 3000;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(270, 77);
            this.label5.Name = "label5";
            this.label5.Size = new Size(21, 13);
            this.label5.TabIndex = 68;
            this.label5.Text = "ms";
            // 
            // OutputSettingsSubPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(68, 67, 68);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.crossfadeDurationNumeric);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.customAudioPathButton);
            this.Controls.Add(this.customAudioPathLabel);
            this.Controls.Add(this.musicVolumeNumeric);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.playbackSceneLabel);
            this.Controls.Add(this.playbackSceneTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.crossfadeEffectComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.slowSpeedComboBox);
            this.Name = "OutputSettingsSubPanel";
            this.Size = new Size(336, 254);
            ((ISupportInitialize)(this.musicVolumeNumeric)).EndInit();
            ((ISupportInitialize)(this.crossfadeDurationNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
