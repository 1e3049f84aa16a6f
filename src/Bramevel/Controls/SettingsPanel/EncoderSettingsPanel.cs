/*
 * Hosts the encoder choice and the maximum bitrate setting, and stacks one sub panel per encoder
 * type at the same spot, so visibility alone decides which encoder's options appear. Each control
 * is kept in two-way sync with the shared EncoderArgs: UI events write into args, and WhenAnyValue
 * observables on args push values back, including the visibility of each sub panel. The sub panels
 * get the same args instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using FluentDragDrop;
using MoreLinq;
using ReactiveUI;
using ReactiveUI.Events;

namespace Bramevel.Controls.SettingsPanel
{
    public class EncoderSettingsPanel : UserControl
    {
        private IContainer components;
        private ComboBox encoderComboBox;
        private Label label3;
        private Label label2;
        private NumericUpDown bitrateMaxNumeric;
        private CheckBox bitrateMaxCheckBox;
        /// <summary>
        /// Holds the sub panels that are checked on each encoder change; each panel's EncoderType
        /// decides when it is visible.
        /// </summary>
        private List<IEncoderSettingsSubPanel> _encoderSubPanels = new List<IEncoderSettingsSubPanel>();
        
        public EncoderSettingsPanel(EncoderArgs args)
        {
            InitializeComponent();
            
            // The casts below treat SelectedIndex as the enum value, so they agree with the listed
            // items only while the EncoderTypes values run 0, 1, 2 in order.
            encoderComboBox.DataSource = Enum.GetValues(typeof(EncoderArgs.EncoderTypes));

            var x264SubPanel = new EncoderSettingsX264SubPanel(args)
            {
                Location = new Point(120, 50),
                        BackColor = GlobalStatic.LocalColor.HeaderInactive 
            };
            // Placed at the x264 panel's location, so both panels overlap.
            var nvencSubPanel = new EncoderSettingsNvencSubPanel(args)
            {
                Location = x264SubPanel.Location,
                BackColor = GlobalStatic.LocalColor.HeaderInactive 
            };
            
            _encoderSubPanels.Add(x264SubPanel);
            _encoderSubPanels.Add(nvencSubPanel);
            
            Controls.AddRange(new UserControl[] { x264SubPanel, nvencSubPanel });
            
            encoderComboBox.Events().SelectedIndexChanged.Subscribe(_ => 
                args.Encoder = (EncoderArgs.EncoderTypes) encoderComboBox.SelectedIndex);
            args.WhenAnyValue(x => x.Encoder)
                .Select(x => (int) x)
                .BindTo(encoderComboBox, cb => cb.SelectedIndex);
            // Fires at once with the current encoder, so the matching panel is shown during
            // construction. For example, Encoder = Nvenc hides the x264 panel and shows the Nvenc
            // one, and an encoder with no panel hides both.
            args.WhenAnyValue(x => x.Encoder).Subscribe(_ =>
            {
                _encoderSubPanels.ForEach( p =>
                {
                    if (p.EncoderType == args.Encoder)
                    {
                        p.Visible = true;
                    }
                    else
                    {
                        p.Visible = false;
                    }
                });
            });
            
            // The chained assignment enables the numeric and stores the flag in one step, so the
            // field greys out without waiting for the binding below.
            bitrateMaxCheckBox.Events().CheckedChanged.Subscribe(_ 
                => args.BitrateMaxEnabled = bitrateMaxNumeric.Enabled = bitrateMaxCheckBox.Checked);
            args.WhenAnyValue(x => x.BitrateMaxEnabled).BindTo(bitrateMaxCheckBox, cb => cb.Checked);
            args.WhenAnyValue(x => x.BitrateMaxEnabled).BindTo(bitrateMaxNumeric, nm => nm.Enabled);

            bitrateMaxNumeric.Events().ValueChanged.Subscribe(_ 
                => args.BitrateMax = (int) bitrateMaxNumeric.Value);
                
            // The designer sets a range of 0 to 90000 in steps of 100 and a default of 10000. The
            // value in args replaces that default when this binding first emits.
            args.WhenAnyValue(x => x.BitrateMax).Select(x => (decimal)x).BindTo(bitrateMaxNumeric, nm => nm.Value);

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
            this.encoderComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bitrateMaxNumeric = new System.Windows.Forms.NumericUpDown();
            this.bitrateMaxCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.bitrateMaxNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // encoderComboBox
            // 
            this.encoderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encoderComboBox.FormattingEnabled = true;
            this.encoderComboBox.Location = new System.Drawing.Point(225, 25);
            this.encoderComboBox.Name = "encoderComboBox";
            this.encoderComboBox.Size = new System.Drawing.Size(71, 21);
            this.encoderComboBox.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(170, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 30;
            this.label3.Text = "Encoder";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(313, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 61;
            this.label2.Text = "Kbps";
            // 
            // bitrateMaxNumeric
            // 
            this.bitrateMaxNumeric.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.bitrateMaxNumeric.Location = new System.Drawing.Point(258, 59);
            this.bitrateMaxNumeric.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
            this.bitrateMaxNumeric.Name = "bitrateMaxNumeric";
            this.bitrateMaxNumeric.Size = new System.Drawing.Size(55, 20);
            this.bitrateMaxNumeric.TabIndex = 60;
            this.bitrateMaxNumeric.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            // 
            // bitrateMaxCheckBox
            // 
            this.bitrateMaxCheckBox.AutoSize = true;
            this.bitrateMaxCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.bitrateMaxCheckBox.ForeColor = System.Drawing.Color.White;
            this.bitrateMaxCheckBox.Location = new System.Drawing.Point(161, 60);
            this.bitrateMaxCheckBox.Name = "bitrateMaxCheckBox";
            this.bitrateMaxCheckBox.Size = new System.Drawing.Size(101, 17);
            this.bitrateMaxCheckBox.TabIndex = 59;
            this.bitrateMaxCheckBox.Text = "Limit bitrate to";
            this.bitrateMaxCheckBox.UseVisualStyleBackColor = true;
            // 
            // EncoderSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bitrateMaxNumeric);
            this.Controls.Add(this.bitrateMaxCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.encoderComboBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EncoderSettingsPanel";
            this.Size = new System.Drawing.Size(491, 394);
            this.Tag = "Encoder";
            ((System.ComponentModel.ISupportInitialize)(this.bitrateMaxNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
