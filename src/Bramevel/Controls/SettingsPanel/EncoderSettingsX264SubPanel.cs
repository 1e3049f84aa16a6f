/*
 * Edits the x264 settings held in EncoderArgs: constant rate factor, preset and an optional thread
 * limit. Each control writes its value into args when it changes, and each args property is pushed
 * back into its control through WhenAnyValue. Those observables also fire with the current values
 * during construction. The panel starts hidden until the owning panel shows it for the X264
 * encoder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using FluentDragDrop;
using ReactiveUI;
using ReactiveUI.Events;

namespace Bramevel.Controls.SettingsPanel
{
    public class EncoderSettingsX264SubPanel : UserControl, IEncoderSettingsSubPanel
    {
        private IContainer components;
        private Label constantRateFactorLabel;
        private Label label1;
        private CheckBox threadLimitCheckBox;
        private NumericUpDown threadLimitNumeric;
        private Label label2;
        private NumericUpDown constantRateFactorNumeric;
        private ComboBox presetComboBox;
        
        public EncoderArgs.EncoderTypes EncoderType => EncoderArgs.EncoderTypes.X264;
        
        public EncoderSettingsX264SubPanel(EncoderArgs args)
        {
            InitializeComponent();
            // SelectedIndex is cast to X264Presets below, so the order of the listed items must
            // match the preset values counted from zero.
            presetComboBox.DataSource = Enum.GetValues(typeof(EncoderArgs.X264Presets));
            
            Visible = false;
            
            constantRateFactorNumeric.Events().ValueChanged.Subscribe(_ =>
                args.X264ConstantRateFactor = (int) constantRateFactorNumeric.Value);
            presetComboBox.Events().SelectedIndexChanged.Subscribe(_ 
                => args.X264Preset = (EncoderArgs.X264Presets) presetComboBox.SelectedIndex);

            // Only the flag is stored here; the numeric's Enabled state follows through the args
            // subscription below.
            threadLimitCheckBox.Events().CheckedChanged.Subscribe(_ 
                => args.X264ThreadLimitEnabled = threadLimitCheckBox.Checked);
            threadLimitNumeric.Events().ValueChanged.Subscribe(_ 
                => args.X264ThreadLimit = (int) threadLimitNumeric.Value);
            
            args.WhenAnyValue(x => x.X264ConstantRateFactor).Select(x => (decimal)x).BindTo(constantRateFactorNumeric, num => num.Value);
            args.WhenAnyValue(x => x.X264Preset).Select(x => (int)x).BindTo(presetComboBox, cb => cb.SelectedIndex);
            // Sets both the checkbox and whether the thread count can be edited. Setting Checked
            // to its current value raises no CheckedChanged, which ends the round trip with the
            // handler above.
            args.WhenAnyValue(x => x.X264ThreadLimitEnabled).Subscribe(x =>
            {
                threadLimitCheckBox.Checked = threadLimitNumeric.Enabled = x;
            });
            // Like the rate factor field, this one keeps the default range of 0 to 100. The value
            // in args replaces the designer default of 12.
            args.WhenAnyValue(x => x.X264ThreadLimit).Select(x => (decimal) x).BindTo(threadLimitNumeric, num => num.Value);
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.constantRateFactorLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.threadLimitCheckBox = new System.Windows.Forms.CheckBox();
            this.threadLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.constantRateFactorNumeric = new System.Windows.Forms.NumericUpDown();
            this.presetComboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.threadLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.constantRateFactorNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // constantRateFactorLabel
            // 
            this.constantRateFactorLabel.AutoSize = true;
            this.constantRateFactorLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constantRateFactorLabel.ForeColor = System.Drawing.Color.White;
            this.constantRateFactorLabel.Location = new System.Drawing.Point(54, 47);
            this.constantRateFactorLabel.Name = "constantRateFactorLabel";
            this.constantRateFactorLabel.Size = new System.Drawing.Size(115, 13);
            this.constantRateFactorLabel.TabIndex = 54;
            this.constantRateFactorLabel.Text = "Constant Rate Factor";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(79, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Encoding Preset";
            // 
            // threadLimitCheckBox
            // 
            this.threadLimitCheckBox.AutoSize = true;
            this.threadLimitCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.threadLimitCheckBox.ForeColor = System.Drawing.Color.White;
            this.threadLimitCheckBox.Location = new System.Drawing.Point(80, 115);
            this.threadLimitCheckBox.Name = "threadLimitCheckBox";
            this.threadLimitCheckBox.Size = new System.Drawing.Size(88, 17);
            this.threadLimitCheckBox.TabIndex = 56;
            this.threadLimitCheckBox.Text = "Limit CPU to";
            this.threadLimitCheckBox.UseVisualStyleBackColor = true;
            // 
            // threadLimitNumeric
            // 
            this.threadLimitNumeric.Location = new System.Drawing.Point(166, 114);
            this.threadLimitNumeric.Name = "threadLimitNumeric";
            this.threadLimitNumeric.Size = new System.Drawing.Size(34, 20);
            this.threadLimitNumeric.TabIndex = 57;
            this.threadLimitNumeric.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(201, 116);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 58;
            this.label2.Text = "threads";
            // 
            // constantRateFactorNumeric
            // 
            this.constantRateFactorNumeric.Location = new System.Drawing.Point(172, 44);
            this.constantRateFactorNumeric.Name = "constantRateFactorNumeric";
            this.constantRateFactorNumeric.Size = new System.Drawing.Size(34, 20);
            this.constantRateFactorNumeric.TabIndex = 59;
            this.constantRateFactorNumeric.Value = new decimal(new int[] {
            17,
            0,
            0,
            0});
            // 
            // presetComboBox
            // 
            this.presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetComboBox.FormattingEnabled = true;
            this.presetComboBox.Location = new System.Drawing.Point(172, 75);
            this.presetComboBox.Name = "presetComboBox";
            this.presetComboBox.Size = new System.Drawing.Size(71, 21);
            this.presetComboBox.TabIndex = 60;
            // 
            // EncoderSettingsX264SubPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.Controls.Add(this.presetComboBox);
            this.Controls.Add(this.constantRateFactorNumeric);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.threadLimitNumeric);
            this.Controls.Add(this.threadLimitCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.constantRateFactorLabel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EncoderSettingsX264SubPanel";
            this.Size = new System.Drawing.Size(300, 200);
            ((System.ComponentModel.ISupportInitialize)(this.threadLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.constantRateFactorNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        bool IEncoderSettingsSubPanel.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        #endregion
    }
}
