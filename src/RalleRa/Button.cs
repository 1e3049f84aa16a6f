/*
 * Gives a WinForms button a flat, borderless look with theme colours, a bold 8-point font and a
 * 52x24 size.
 */
using Bramevel;
using System.Drawing;
using System.Windows.Forms;

namespace RalleRa
{
    public class Button : System.Windows.Forms.Button
    {
        public Button()
        {
            this.InitializeComponent();
        }

        public Button(string text)
        {
            this.InitializeComponent();
            this.Text = text;
        }

        protected void InitializeComponent()
        {
            this.BackColor = GlobalStatic.LocalColor.Control;
            this.ForeColor = GlobalStatic.LocalColor.Text;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
            this.Font = new Font("Segoe UI", 8f, FontStyle.Bold);
            this.Size = new Size(52, 24);
            this.UseVisualStyleBackColor = false;
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.FlatAppearance.BorderColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
        }
    }
}
