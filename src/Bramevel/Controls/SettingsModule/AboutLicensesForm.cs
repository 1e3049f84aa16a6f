/*
 * Shows the open source license text, loaded from the form's resources, in a read-only multi-line
 * text box that scrolls vertically.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Bramevel.Controls.SettingsModule
{
    public class AboutLicensesForm : Form
    {
        private IContainer components;
        private TextBox textBox1;

        public AboutLicensesForm()
        {
            InitializeComponent();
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
            var resources = new ComponentResourceManager(typeof(AboutLicensesForm));
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(12, 12);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(535, 426);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // AboutLicensesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(68, 67, 68);
            this.ClientSize = new Size(559, 450);
            this.Controls.Add(this.textBox1);
            this.Name = "AboutLicensesForm";
            this.Text = "Open Source Licenses";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
