/*
 * Shows one numeric field for the Nvenc constant quality and keeps it in two-way sync with the
 * EncoderArgs passed to the constructor. Edits in the field are written into args, and changes to
 * args are pushed back into the field through a ReactiveUI binding. The panel starts hidden and is
 * shown through the IEncoderSettingsSubPanel Visible property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using FluentDragDrop;
using MoreLinq;
using ReactiveUI;
using ReactiveUI.Events;

namespace Bramevel.Controls.SettingsPanel
{
    public class EncoderSettingsNvencSubPanel : UserControl, IEncoderSettingsSubPanel
    {
        private IContainer components;
        private Label constantQualityLabel;
        private NumericUpDown constantQualityNumeric;
        
        public EncoderArgs.EncoderTypes EncoderType => EncoderArgs.EncoderTypes.Nvenc;
        
        public EncoderSettingsNvencSubPanel(EncoderArgs args)
        {
            InitializeComponent();
            // Starts hidden; the owning panel shows it only while args.Encoder equals EncoderType.
            Visible = false;

        
            constantQualityNumeric.Events().ValueChanged.Subscribe(_ =>
            {
                args.NvencConstantQuality = (int) constantQualityNumeric.Value;
            });
                   
            // WhenAnyValue emits the current value as soon as it is subscribed, so the designer
            // default of 19 is replaced by the value in args right away. The round trip with the
            // handler above stops because NumericUpDown raises ValueChanged only when the value
            // actually differs. The field keeps the default NumericUpDown range of 0 to 100.
            args.WhenAnyValue(x => x.NvencConstantQuality).Select(x => (decimal)x).BindTo(constantQualityNumeric, num => num.Value);
            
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
            this.constantQualityLabel = new System.Windows.Forms.Label();
            this.constantQualityNumeric = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.constantQualityNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // constantQualityLabel
            // 
            this.constantQualityLabel.AutoSize = true;
            this.constantQualityLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.constantQualityLabel.ForeColor = System.Drawing.Color.White;
            this.constantQualityLabel.Location = new System.Drawing.Point(77, 47);
            this.constantQualityLabel.Name = "constantQualityLabel";
            this.constantQualityLabel.Size = new System.Drawing.Size(93, 13);
            this.constantQualityLabel.TabIndex = 60;
            this.constantQualityLabel.Text = "Constant Quality";
            // 
            // constantQualityNumeric
            // 
            this.constantQualityNumeric.Location = new System.Drawing.Point(172, 44);
            this.constantQualityNumeric.Name = "constantQualityNumeric";
            this.constantQualityNumeric.Size = new System.Drawing.Size(34, 20);
            this.constantQualityNumeric.TabIndex = 61;
            this.constantQualityNumeric.Value = new decimal(new int[] {
            19,
            0,
            0,
            0});
            // 
            // EncoderSettingsNvencSubPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.Controls.Add(this.constantQualityNumeric);
            this.Controls.Add(this.constantQualityLabel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EncoderSettingsNvencSubPanel";
            this.Size = new System.Drawing.Size(300, 200);
            ((System.ComponentModel.ISupportInitialize)(this.constantQualityNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Explicit interface member that passes straight through to Control.Visible.
        /// </summary>
        bool IEncoderSettingsSubPanel.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        #endregion
    }
}
