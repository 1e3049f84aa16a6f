/*
 * Builds a strip for one output. The strip has a title, a message line, Auto, Slow and Audio
 * toggle buttons, a Process button and an Abort button in the same spot, and a non-wrapping
 * scrolling row of OutputClipPanel tiles. Button clicks change values on output.Args and save the
 * settings, and the Args change events repaint the buttons. The output's StatusChanged event
 * drives the tile row and the Process button, adding, disposing, reordering or clearing tiles
 * according to the status and LatestClip. On completion with Auto on and settings.Obs connected, a
 * one-second timer counts down the output's duration in the message line until the output raises
 * ReplayEnded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Timers;

namespace Bramevel
{
    class OutputStatusBar : Panel
    {
        public OutputStatusBar(Output output)
        {
            Label messageLabel;
            Button outputButton, abortButton;

            Settings settings = output.Settings;
            OutputArgs args = output.Args;
            // Both are kept in fields because SetButtonState runs outside the constructor.
            this.settings = settings;
            this.args = args;

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.FromArgb(47, 47, 47);
            MinimumSize = new Size(570, 0);
            Margin = new Padding(0, 1, 0, 0);

            // The number is added only for Ids above 1, so Id 2 reads "Output 2".
            var outputLabel = new Label() { Size = new Size(70, 20), Font = new Font("Arial", 10, FontStyle.Bold), ForeColor = Color.White, Text = "Output " + (output.Id > 1 ? output.Id.ToString() : ""), Location = new Point(10, 8) };
            Controls.Add(outputLabel);

            messageLabel = new Label() { Size = new Size(180, 20), Font = new Font("Arial", 10, FontStyle.Regular), ForeColor = Color.White, Location = new Point(90, 5), TextAlign = ContentAlignment.MiddleLeft, Text = "" };
            Controls.Add(messageLabel);

            // The ModButton fields are created by their initializers before this body runs, so
            // they can be added here.
            Controls.Add(autoButton);
            Controls.Add(slowButton);
            Controls.Add(audioButton);

            outputButton = new Button() { Size = new Size(56, 24), BackColor = Color.FromArgb(88, 87, 88), Font = new Font("Segoe UI", 8, FontStyle.Bold), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Location = new Point(500, 4), Text = "Process" };
            outputButton.FlatAppearance.BorderSize = 0;
            Controls.Add(outputButton);

            // Abort occupies the same spot as Process, and the two buttons swap visibility so only
            // one shows.
            abortButton = new Button() { Size = new Size(56, 24), BackColor = Color.DarkGoldenrod, Font = new Font("Segoe UI", 8, FontStyle.Bold), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Location = new Point(500, 4), Text = "Abort", Visible = false };
            abortButton.FlatAppearance.BorderSize = 0;
            Controls.Add(abortButton);

            // The row sits below the 32-pixel header and scrolls sideways instead of wrapping.
            thumbnailPanel = new FlowLayoutPanel() { AutoScroll = true, AutoSize = false, BackColor = Color.FromArgb(68, 67, 68), Size = new Size(570, 95), Margin = new Padding(6, 7, 6, 0), Padding = new Padding(0, 0, 16, 8), WrapContents = false, Location = new Point(0, 32) };
            Controls.Add(thumbnailPanel);

            SetButtonState();

            // ACTIONS

            autoButton.Click += delegate { args.Auto = !args.Auto; settings.WriteToDisk(); };
            slowButton.Click += delegate { args.Slow = !args.Slow; settings.WriteToDisk(); };
            // The audio mode cycles None to Muted to Track to None. Track is skipped when
            // settings.CustomAudioEnabled is false, so the button then toggles only between None
            // and Muted.
            audioButton.Click += delegate { switch (args.Audio) { case OutputArgs.AudioMod.None: args.Audio = OutputArgs.AudioMod.Muted; break; case OutputArgs.AudioMod.Muted: args.Audio = settings.CustomAudioEnabled ? OutputArgs.AudioMod.Track : OutputArgs.AudioMod.None; break; case OutputArgs.AudioMod.Track: args.Audio = OutputArgs.AudioMod.None; break; } settings.WriteToDisk(); };
            // Process does nothing while the queue is empty.
            outputButton.Click += delegate { if (output.Queue.Any()) output.ProcessQueue(); };
            abortButton.Click += delegate { output.EndReplay(); };
            // System.Timers.Timer ticks on a pool thread, so the label update goes through Invoke.
            // Each 1000 ms tick subtracts one second, e.g. a 00:45 duration shows 00:44 after the
            // first tick.
            replayTimer.Elapsed += delegate { replayCountdown = TimeSpan.FromMilliseconds(replayCountdown.TotalMilliseconds - 1000); Invoke((MethodInvoker)(() => messageLabel.Text = String.Format("Countdown: {0:mm\\:ss}", replayCountdown))); };

            output.Args.AutoChanged += delegate { autoButton.BackColor = args.Auto ? onColor : offColor; };
            output.Args.SlowChanged += delegate { slowButton.BackColor = args.Slow ? onColor : offColor; };
            output.Args.AudioChanged += delegate { SetButtonState(); };
            output.ReplayEnded += delegate { EndReplay(); };
            // The Auto button visibility follows the connection, and both changes are marshalled
            // to the UI thread.
            output.Settings.Obs.Connected += delegate { Invoke((MethodInvoker)(() => autoButton.Visible = true)); };
            output.Settings.Obs.Disconnected += delegate { Invoke((MethodInvoker)(() => autoButton.Visible = false)); };

            // This is a linear search by clip reference. With no match it falls back to the first
            // tile, and indexing Controls[0] throws when the row is empty.
            OutputClipPanel GetClipPanel(Clip clip)
            {
                foreach (Control control in thumbnailPanel.Controls)
                    if (control is OutputClipPanel && ((OutputClipPanel)control).Clip == clip)
                        return (OutputClipPanel)control;
                return (OutputClipPanel)thumbnailPanel.Controls[0];
            }

            // The timer is stopped first so no further tick rewrites the message after it is
            // cleared.
            void EndReplay()
            {
                replayTimer.Stop();
                BackColor = Color.FromArgb(47, 47, 47);
                Invoke((MethodInvoker)(() => { 
                    outputButton.Visible = true;
                    abortButton.Visible = false;
                    messageLabel.Text = "";
                }));
            }

            // This handler changes controls without Invoke, so the event has to be raised on the
            // UI thread.
            output.StatusChanged += delegate {
                
                // On completion the row empties and the button locks as OK. With Auto on and
                // settings.Obs connected, Abort replaces Process and the countdown starts from
                // output.Duration.
                if (output.Status == Output.OutputStatus.Complete)
                {
                    ClearThumbnailPanel();
                    outputButton.BackColor = Color.ForestGreen;
                    outputButton.Text = "OK!";
                    outputButton.Enabled = false;
                    messageLabel.Text = output.StatusMessage;

                    if (output.Args.Auto && settings.Obs.IsConnected)
                    {
                        outputButton.Visible = false;
                        abortButton.Visible = true;
                        BackColor = Color.DarkOrange;
                        replayCountdown = output.Duration;
                        replayTimer.Start();
                    }
                }

                // The None status resets the bar and leaves Process disabled until a clip is
                // added.
                if (output.Status == Output.OutputStatus.None)
                {
                    ClearThumbnailPanel();
                    outputButton.BackColor = Color.FromArgb(88, 87, 88);
                    outputButton.Text = "Process";
                    outputButton.Enabled = false;
                    messageLabel.Text = "";
                }

                if (output.Status == Output.OutputStatus.ClipAdded)
                {
                    // The new tile is appended at the end of the row.
                    thumbnailPanel.Controls.Add(new OutputClipPanel(output.LatestClip, output));
                    outputButton.BackColor = Color.DarkOrange;
                    outputButton.Text = "Process";
                    outputButton.Enabled = true;
                    messageLabel.Text = "";
                }

                if (output.Status == Output.OutputStatus.ClipRemoved)
                {
                    // Disposing the tile also removes it from the row.
                    GetClipPanel(output.LatestClip).Dispose();
                    outputButton.BackColor = Color.DarkOrange;
                    outputButton.Text = "Process";
                    outputButton.Enabled = true;
                    messageLabel.Text = "";
                }
                if (output.Status == Output.OutputStatus.ClipOrdered)
                {
                    // The tile moves to its clip's index in output.Queue so the row keeps queue
                    // order, e.g. a clip moved to index 1 puts its tile at child index 1.
                    var index = output.Queue.IndexOf(output.LatestClip);
                    thumbnailPanel.Controls.SetChildIndex(GetClipPanel(output.LatestClip), index);
                }
                if (output.Status == Output.OutputStatus.Processing)
                {
                    outputButton.Text = "⏳";
                    outputButton.Enabled = false;
                    messageLabel.Text = "";
                }
                // Disposing removes each control from the collection, so the loop runs over a copy.
                void ClearThumbnailPanel() { foreach (Control control in thumbnailPanel.Controls.Cast<Control>().ToList()) control.Dispose(); thumbnailPanel.Controls.Clear(); }
            };
        }

        /// <summary>
        /// Hiding the row lets the auto-sized bar shrink to its header.
        /// </summary>
        public void SetExpanded(bool expanded) { thumbnailPanel.Visible = expanded; }
        /// <summary>
        /// Auto is only ever shown here; hiding it is left to the Disconnected handler. Audio
        /// values outside the three cases leave the audio button as it was.
        /// </summary>
        public void SetButtonState()
        {
            if (settings.Obs.IsConnected) autoButton.Visible = true;
            autoButton.BackColor = args.Auto ? onColor : offColor;
            slowButton.BackColor = args.Slow ? onColor : offColor;
            switch (args.Audio)
            {
                default: return;
                case OutputArgs.AudioMod.None:
                    audioButton.BackColor = offColor;
                    audioButton.Text = "Audio";
                    return;
                case OutputArgs.AudioMod.Muted:
                    audioButton.BackColor = Color.DarkRed;
                    audioButton.Text = "Muted";
                    return;
                case OutputArgs.AudioMod.Track:
                    audioButton.BackColor = Color.ForestGreen;
                    audioButton.Text = "Track";
                    return;
            }
        }

        private FlowLayoutPanel thumbnailPanel;
        private OutputArgs args;
        private Settings settings;
        private Color onColor = Color.ForestGreen;
        private Color offColor = Color.FromArgb(88, 87, 88);
        private ModButton autoButton = new ModButton("Auto") { Location = new Point(280, 4), Visible = false };
        private ModButton slowButton = new ModButton("Slow") { Location = new Point(340, 4) };
        private ModButton audioButton = new ModButton("Audio") { Location = new Point(400, 4) };
        /// <summary>
        /// The 1000 ms interval matches the one-second decrement made on each tick.
        /// </summary>
        private System.Timers.Timer replayTimer = new System.Timers.Timer() { Interval = 1000 };
        private TimeSpan replayCountdown;
    }
}
