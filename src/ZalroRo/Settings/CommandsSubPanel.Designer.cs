namespace ZalroRo.Settings {
    partial class CommandsSubPanel {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor           = System.Drawing.Color.FromArgb(68, 67, 68);
            this.Name                = "CommandsSubPanel";
            this.Size                = new System.Drawing.Size(491, 394);
            this.ResumeLayout(false);
        }
    }
}
