/*
 * A small dialog built on SettingsForm that announces a newer version and shows it next to the
 * installed one. One button opens the preview web page and the other closes the dialog.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TelbeRia;

namespace Bramevel.Controls
{
    public class UpdateNotifierForm : SettingsForm 
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button webPageButton;

        public UpdateNotifierForm(string newVersion) 
        {
            InitializeComponent();

            // Replaces the placeholder text set in InitializeComponent; newVersion is appended
            // exactly as passed.
            label2.Text = "New version available at vendor.example.\n\nYour version: Build 13 Pre 6\nNew version: " + newVersion;

            webPageButton.Events().MouseClick.Subscribe(_ =>
            {
                Process.Start("https://vendor.example/bramevel/preview");
            });
            closeButton.Events().MouseClick.Subscribe(_ =>
            {
                Close();
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// headerPanel is inherited from SettingsForm and widened to the 274 px client width; each
        /// SetChildIndex(…, 0) brings a control to the top, so webPageButton ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.webPageButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.Size = new System.Drawing.Size(274, 24);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(40, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 118);
            this.label2.TabIndex = 26;
            this.label2.Text = "New version available at vendor.example.\r\n\r\nYour version: Build 12 Pre 3\r\nNew versio" +
    "n: Build 13 Pre 4";
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.closeButton.FlatAppearance.BorderSize = 0;
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.ForeColor = System.Drawing.Color.White;
            this.closeButton.Location = new System.Drawing.Point(159, 162);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(60, 24);
            this.closeButton.TabIndex = 44;
            this.closeButton.Text = "Dismiss";
            this.closeButton.UseVisualStyleBackColor = false;
            // 
            // webPageButton
            // 
            this.webPageButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(87)))), ((int)(((byte)(88)))));
            this.webPageButton.FlatAppearance.BorderSize = 0;
            this.webPageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.webPageButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.webPageButton.ForeColor = System.Drawing.Color.White;
            this.webPageButton.Location = new System.Drawing.Point(44, 162);
            this.webPageButton.Name = "webPageButton";
            this.webPageButton.Size = new System.Drawing.Size(109, 24);
            this.webPageButton.TabIndex = 45;
            this.webPageButton.Text = "Open Webpage";
            this.webPageButton.UseVisualStyleBackColor = false;
            // 
            // UpdateNotifierForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 213);
            this.Controls.Add(this.webPageButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.label2);
            this.Name = "UpdateNotifierForm";
            this.Text = "UpdateNotifierForm";
            this.Controls.SetChildIndex(this.headerPanel, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.webPageButton, 0);
            this.ResumeLayout(false);
        }
    }
}
