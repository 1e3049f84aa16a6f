/*
 * Shows a small tile for a clip in an output's queue, with a status-colored name strip, a 1-based
 * order label and a thumbnail. Moving the mouse over the left or right 42-pixel edge of the
 * thumbnail reveals an arrow label over that edge. Clicking an arrow calls output.OrderClip with
 * false for left and true for right, and the arrow hides again when the mouse leaves it. Clicking
 * the name dequeues the clip from the output. The Clip property lets the owning status bar find
 * the tile that belongs to a given clip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel
{
    class OutputClipPanel : Panel
    {
        public OutputClipPanel(Clip clip, Output output)
        {
            Clip = clip;
            // The height is the 16-pixel header plus the 54-pixel thumbnail plus 2 for the single
            // border, giving 72.
            this.Size = new Size(96, 16 + 54 + 2);
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = Color.FromArgb(47, 47, 47);

            var thumbnailPictureBox = new PictureBox() { Size = new Size(96, 54), SizeMode = PictureBoxSizeMode.Zoom, Location = new Point(0, 16), Image = clip.Thumbnail };

            Label orderLabel = new Label() { Size = new Size(21, 16), BackColor = Color.DarkBlue, ForeColor = Color.White, Font = new Font("Segoe UI", 9, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter, Text = (clip.Parent.IndexOf(clip) + 1).ToString() };
            // The name fills the rest of the header beside the order label: 96 - 21 = 75 pixels
            // wide, starting at x 21.
            Label nameLabel = new Label() { Size = new Size(Width - orderLabel.Width, 16), ForeColor = Color.White, Font = new Font("Segoe UI", 9, FontStyle.Bold), Text = clip.CustomName, TextAlign = ContentAlignment.MiddleLeft, Location = new Point(orderLabel.Right, 0) };
            // The arrow height is 72 - 16 = 56, so it covers the thumbnail area below the header.
            Label leftMoveLabel = new Label() { ForeColor = Color.White, Size = new Size(42, Height - orderLabel.Height), BackColor = Color.FromArgb(47, 47, 47), Font = new Font("Segoe UI", 20), TextAlign = ContentAlignment.MiddleCenter, Text = "❮", Location = new Point(thumbnailPictureBox.Left, thumbnailPictureBox.Top), Visible = false };
            // The right arrow starts at 96 - 42 = 54, flush with the thumbnail's right edge.
            Label rightMoveLabel = new Label() { ForeColor = Color.White, Size = new Size(42, Height - orderLabel.Height), BackColor = Color.FromArgb(47, 47, 47), Font = new Font("Segoe UI", 20, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter, Text = "❯", Location = new Point(thumbnailPictureBox.Right - 42, thumbnailPictureBox.Top), Visible = false };

            // X is in thumbnail coordinates. Below 42 the left arrow shows, and the return keeps
            // the right one from also appearing; above 54 the right arrow shows; in between
            // nothing changes. A shown arrow stays visible until the mouse enters it and then
            // leaves it.
            thumbnailPictureBox.MouseMove += (sender, e) => 
            {
                if (e.X < 42) { leftMoveLabel.Visible = true;  return; }
                if (e.X > thumbnailPictureBox.Width - 42) rightMoveLabel.Visible = true;
            };
            // A click on the name removes the clip from the output's queue; the tile itself is
            // removed when the status bar handles ClipRemoved.
            nameLabel.Click += delegate { output.DequeueClip(clip); };
            leftMoveLabel.Click += delegate { output.OrderClip(clip, false); };
            leftMoveLabel.MouseLeave += delegate { leftMoveLabel.Visible = false; };
            rightMoveLabel.Click += delegate { output.OrderClip(clip, true); };
            rightMoveLabel.MouseLeave += delegate { rightMoveLabel.Visible = false; };
            void HandleStateChange(object sender, EventArgs e) { SetColorFromStatus(); }

            SetColorFromStatus();
            clip.StatusChanged += HandleStateChange;

            // AddRange order sets the z-order with the first control on top, so the arrow labels
            // lie above the thumbnail once visible.
            Controls.AddRange(new Control[] { orderLabel, nameLabel, leftMoveLabel, rightMoveLabel, thumbnailPictureBox });
            void SetColorFromStatus()
            {
                // This follows the same color scheme as the clip tiles, with the name label as the
                // header. Editing changes only the background.
                switch (clip.Status)
                {
                    case Clip.ClipStatus.None:
                        nameLabel.BackColor = Color.RoyalBlue;
                        orderLabel.BackColor = Color.DarkBlue;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Queued:
                        nameLabel.BackColor = Color.DarkOrange;
                        orderLabel.BackColor = Color.DarkGoldenrod;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Processed:
                        nameLabel.BackColor = Color.ForestGreen;
                        orderLabel.BackColor = Color.DarkGreen;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Editing:
                        BackColor = Color.Indigo;
                        break;
                    case Clip.ClipStatus.QueuedAndEditing:
                        BackColor = Color.Indigo;
                        nameLabel.BackColor = Color.DarkOrange;
                        orderLabel.BackColor = Color.DarkGoldenrod;
                        break;
                }
            }
        }

        /// <summary>
        /// OutputStatusBar matches tiles to clips by this reference when removing or reordering
        /// them.
        /// </summary>
        public Clip Clip
        {
            get;
            set;
        }
    }
}
