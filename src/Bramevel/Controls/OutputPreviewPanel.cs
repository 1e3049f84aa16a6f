/*
 * Shows a 112x95 dark panel with a zoomed thumbnail above a bold white duration label. Show
 * replaces both, formatting the duration with the shared format string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel.Controls
{
    public class OutputPreviewPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox thumbnailPictureBox;
        private System.Windows.Forms.Label durationLabel;

        public OutputPreviewPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caller's Image object is displayed as given. The formatted duration replaces the
        /// "None" placeholder set in InitializeComponent.
        /// </summary>
        public void Show(Image thumbnail, TimeSpan duration)
        {
            thumbnailPictureBox.Image = thumbnail;
            durationLabel.Text = duration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT);
        }

        public void Hide()
        {

        }

        protected override void Dispose(bool disposing)
        {
            // disposing is false when called from a finalizer, and then the managed components are
            // left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            thumbnailPictureBox = new System.Windows.Forms.PictureBox();
            durationLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)thumbnailPictureBox).BeginInit();
            SuspendLayout();
            // 
            // thumbnailPictureBox
            // 
            thumbnailPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            thumbnailPictureBox.Location = new System.Drawing.Point(8, 15);
            thumbnailPictureBox.Name = "thumbnailPictureBox";
            thumbnailPictureBox.Size = new System.Drawing.Size(96, 54);
            thumbnailPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            thumbnailPictureBox.TabIndex = 0;
            thumbnailPictureBox.TabStop = false;
            // 
            // durationLabel
            // 
            durationLabel.AutoSize = true;
            durationLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            durationLabel.ForeColor = System.Drawing.Color.White;
            durationLabel.Location = new System.Drawing.Point(38, 72);
            durationLabel.Name = "durationLabel";
            durationLabel.Size = new System.Drawing.Size(37, 15);
            durationLabel.TabIndex = 1;
            durationLabel.Text = "None";
            durationLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // OutputPreviewPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(47, 47, 47);
            Controls.Add(durationLabel);
            Controls.Add(thumbnailPictureBox);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "OutputPreviewPanel";
            Size = new System.Drawing.Size(112, 95);
            ((System.ComponentModel.ISupportInitialize)thumbnailPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
