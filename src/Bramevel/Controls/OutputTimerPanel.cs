/*
 * Overlays an orange countdown panel that follows an output's replay playback. The constructor
 * subscribes to the output's playback events: a replay start shows the panel with the remaining
 * time, each ticker tick refreshes that text, and a replay end hides it. Every UI change goes
 * through Invoke, so the control's handle must exist before these events fire.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel.Controls
{
    public class OutputTimerPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label timerLabel;

        public OutputTimerPanel(Output output)
        {
            InitializeComponent();

            var obsPlayback = output.ObsPlayback;
            BringToFront();
            // Starts hidden, and only the ReplayStarted handler makes it visible.
            Visible = false;

            obsPlayback.ReplayStarted += (_, _) =>
            {
                // Don't display when told a replay has started if we're meant to be invisible.
                if (output.Status == Output.OutputStatus.PlaybackActive)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        timerLabel.Text = obsPlayback.TimeRemainingString;
                        Visible = true;
                    }));
                }
            };

            // Unlike the other two handlers, this one checks Visible rather than the output
            // status, so an already hidden panel is not touched.
            obsPlayback.ReplayEnded += (_, _) =>
            {
                if (Visible)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        Visible = false;
                    }));
                }
            };

            // Ticks that arrive while the status is not PlaybackActive leave the label unchanged
            // and make no Invoke call.
            obsPlayback.Ticker.Elapsed += (_, _) =>
            {
                // Don't display when told a tick has passed if we're meant to be invisible.
                if (output.Status == Output.OutputStatus.PlaybackActive)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        timerLabel.Text = obsPlayback.TimeRemainingString;
                    }));
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            timerLabel = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // timerLabel
            // 
            timerLabel.AutoSize = true;
            timerLabel.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            timerLabel.ForeColor = System.Drawing.Color.White;
            timerLabel.Location = new System.Drawing.Point(23, 32);
            timerLabel.Name = "timerLabel";
            timerLabel.Size = new System.Drawing.Size(67, 30);
            timerLabel.TabIndex = 2;
            timerLabel.Text = "00:30";
            timerLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // OutputTimerPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.DarkOrange;
            Controls.Add(timerLabel);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "OutputTimerPanel";
            Size = new System.Drawing.Size(112, 95);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
