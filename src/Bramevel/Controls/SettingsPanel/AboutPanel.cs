/*
 * Builds the About settings page: designer-laid-out version text, logo, contact text and links,
 * plus a checkbox bound both ways to Settings.CheckForUpdates. An Open Source Licenses button,
 * added after layout, shows one licenses dialog that is reused on every click.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reactive;
using System.Windows.Forms;
using Bramevel.Controls.SettingsModule;
using ReactiveUI;
using QuaroNix.WinForms;
using RalleRa;
using Button = RalleRa.Button;
using DockStyle = System.Windows.Forms.DockStyle;
using Label = System.Windows.Forms.Label;
using PictureBox = System.Windows.Forms.PictureBox;

namespace Bramevel.Controls.SettingsPanel
{
    public class AboutPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label versionLabel;
        private PictureBox pictureBox1;
        private LinkLabel manualLinkLabel;
        private LinkLabel homePageLinkLabel;
        private Label contactLabel;
        private LinkLabel twitterLinkLabel;
        private CheckBox updateCheckBox;

        public AboutPanel(Settings settings)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            versionLabel.Text = "Build 13 Pre 6 (2022-10-29)";

            // Created after InitializeComponent because its position comes from the contact label:
            // the same left edge, 8 px below it.
            var licenseButton =
                new Button("Open Source Licenses") { AutoSize = true, Location = new Point(contactLabel.Left, contactLabel.Bottom + 8) };

            // Created once and reused as a modal dialog on every click; disposed with the panel.
            var licensesForm = new AboutLicensesForm();
            Disposed += (_, _) => licensesForm.Dispose();

            // Writes go from the checkbox to the settings, and the line below carries values back.
            // WhenAnyValue's first value sets the initial check state, and writing an unchanged
            // Checked value raises no CheckedChanged, so the two do not loop.
            updateCheckBox.Events().CheckedChanged.Subscribe(_ => settings.CheckForUpdates = updateCheckBox.Checked);
            settings.WhenAnyValue(x => x.CheckForUpdates).BindTo(updateCheckBox, cb => cb.Checked);
            licenseButton.Events().MouseClick.Subscribe(_ => licensesForm.ShowDialog());

            Controls.Add(licenseButton);
        }

        /// <summary>
        /// Each link handler passes its fixed address to Process.Start to open it outside the
        /// application.
        /// </summary>
        private void manualLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://vendor.example/bramevel/manual");
        }

        private void homePageLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://vendor.example/bramevel/");
        }

        private void twitterLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://twitter.com/example_dev");
        }

        /// <summary>
        /// Disposes only the designer container; the licenses form is released through the Disposed
        /// handler in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the logo, version and checkbox are anchored to the top and centered
        /// around x 165 to 330 on a 495 by 382 page.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutPanel));

            this.versionLabel = new Label();
            this.pictureBox1 = new PictureBox();
            this.manualLinkLabel = new LinkLabel();
            this.homePageLinkLabel = new LinkLabel();
            this.contactLabel = new Label();
            this.twitterLinkLabel = new LinkLabel();
            this.updateCheckBox = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.versionLabel.Anchor = ((AnchorStyles)(AnchorStyles.Top));
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.ForeColor = System.Drawing.Color.Gray;
            this.versionLabel.Location = new System.Drawing.Point(165, 99);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(165, 21);
            this.versionLabel.TabIndex = 22;
            this.versionLabel.Text = "Build 12 (2021-04-18)";
            this.pictureBox1.Anchor = ((AnchorStyles)(AnchorStyles.Top));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(165, 66);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(167, 38);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            this.manualLinkLabel.AutoSize = true;
            this.manualLinkLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.manualLinkLabel.LinkColor = System.Drawing.Color.White;
            this.manualLinkLabel.Location = new System.Drawing.Point(202, 168);
            this.manualLinkLabel.Name = "manualLinkLabel";
            this.manualLinkLabel.Size = new System.Drawing.Size(62, 21);
            this.manualLinkLabel.TabIndex = 23;
            this.manualLinkLabel.TabStop = true;
            this.manualLinkLabel.Text = "Manual";
            this.manualLinkLabel.LinkClicked +=
                new LinkLabelLinkClickedEventHandler(this.manualLinkLabel_LinkClicked);
            this.homePageLinkLabel.AutoSize = true;
            this.homePageLinkLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.homePageLinkLabel.LinkColor = System.Drawing.Color.White;
            this.homePageLinkLabel.Location = new System.Drawing.Point(202, 147);
            this.homePageLinkLabel.Name = "homePageLinkLabel";
            this.homePageLinkLabel.Size = new System.Drawing.Size(86, 21);
            this.homePageLinkLabel.TabIndex = 24;
            this.homePageLinkLabel.TabStop = true;
            this.homePageLinkLabel.Text = "Homepage";
            this.homePageLinkLabel.LinkClicked +=
                new LinkLabelLinkClickedEventHandler(this.homePageLinkLabel_LinkClicked);
            this.contactLabel.AutoSize = true;
            this.contactLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contactLabel.ForeColor = System.Drawing.Color.White;
            this.contactLabel.Location = new System.Drawing.Point(162, 204);
            this.contactLabel.MaximumSize = new System.Drawing.Size(180, 0);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new System.Drawing.Size(171, 126);
            this.contactLabel.TabIndex = 25;
            this.contactLabel.Text =
                "Feel free to contact me with feature requests and bug reports\r\n\r\nTwitter:\r\nEmail: dev@vendor.example";
            this.twitterLinkLabel.AutoSize = true;
            this.twitterLinkLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.twitterLinkLabel.LinkColor = System.Drawing.Color.White;
            this.twitterLinkLabel.Location = new System.Drawing.Point(217, 288);
            this.twitterLinkLabel.Name = "twitterLinkLabel";
            this.twitterLinkLabel.Size = new System.Drawing.Size(56, 21);
            this.twitterLinkLabel.TabIndex = 26;
            this.twitterLinkLabel.TabStop = true;
            this.twitterLinkLabel.Text = "@example_dev";
            this.twitterLinkLabel.LinkClicked +=
                new LinkLabelLinkClickedEventHandler(this.twitterLinkLabel_LinkClicked);
            this.updateCheckBox.AutoSize = true;
            this.updateCheckBox.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.updateCheckBox.ForeColor = System.Drawing.Color.White;
            this.updateCheckBox.Location = new System.Drawing.Point(186, 127);
            this.updateCheckBox.Name = "updateCheckBox";
            this.updateCheckBox.Size = new System.Drawing.Size(120, 17);
            this.updateCheckBox.TabIndex = 27;
            this.updateCheckBox.Text = "Check for updates";
            this.updateCheckBox.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))),
                ((int)(((byte)(68)))));
            this.Controls.Add(this.updateCheckBox);
            this.Controls.Add(this.twitterLinkLabel);
            this.Controls.Add(this.contactLabel);
            this.Controls.Add(this.homePageLinkLabel);
            this.Controls.Add(this.manualLinkLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.pictureBox1);
            this.Margin = new Padding(0);
            this.Name = "AboutPanel";
            this.Size = new System.Drawing.Size(495, 382);
            this.Tag = "About";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
