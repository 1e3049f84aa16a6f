/*
 * Builds a fixed-size tile for one clip. The tile has a colored header with the clip's 1-based
 * position in its parent list and its name, a thumbnail, the capture time, and a duration that
 * takes cut points into account. It subscribes to the clip's status, cut-point and name events and
 * repaints the matching parts, saving the parent list to disk whenever the name changes. Clicking
 * the name opens an edit dialog that can delete the clip. Mouse clicks on the direct children are
 * re-raised as LeftClick or RightClick, and a left-button drag of more than 10 pixels starts a
 * drag-and-drop that carries the clip's Id as text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel
{
    class ClipButton : Panel
    {
        public ClipButton(Clip clip)
        {
            // These labels are declared up front because the local functions FillDurationLabel and
            // SetColorFromStatus capture them. Each label must be assigned before its function is
            // first called: durationLabel before the call at FillDurationLabel, and orderLabel
            // before SetColorFromStatus.
            Label nameLabel, orderLabel, durationLabel;
            // Drag state is shared by the MouseDown, MouseUp and MouseMove handlers of every
            // child, so each tile tracks a single drag.
            bool dragging = false;
            Point startingPoint = default(Point);

            Size = new Size(130, 110);
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = Color.FromArgb(47, 47, 47);

            Panel headerPanel = new Panel();
            headerPanel.Size = new Size(Size.Width, 18);
            headerPanel.BackColor = Color.RoyalBlue;
            // The local and the field refer to the same panel; SetColorFromStatus recolors it on
            // status changes.
            this.headerPanel = headerPanel;
            Controls.Add(headerPanel);

            nameLabel = new Label() { AutoSize = true, Location = new Point(24, 2), ForeColor = Color.White, Font = new Font("Segoe UI", 9, FontStyle.Bold), Text = clip.CustomName };
            headerPanel.Controls.Add(nameLabel);

            // The position is read once from the parent list and is set only here, e.g. a clip at
            // index 2 shows "3".
            orderLabel = new Label() { Size = new Size(22, 18), BackColor = Color.DarkBlue, ForeColor = Color.White, Font = new Font("Segoe UI", 9, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter, Text = (clip.Parent.IndexOf(clip) + 1).ToString() };
            headerPanel.Controls.Add(orderLabel);

            var thumbnail = new PictureBox() { Size = new Size(128, 72), Location = new Point(0, 18), SizeMode = PictureBoxSizeMode.Zoom, Image = clip.Thumbnail };
            Controls.Add(thumbnail);

            // The time is shown as 24-hour HH:mm:ss.
            Label dateLabel = new Label() { AutoSize = true, Location = new Point(0, 93), ForeColor = Color.White, Text = clip.Date.ToString("HH:mm:ss") };
            Controls.Add(dateLabel);

            durationLabel = new Label() { AutoSize = true, Location = new Point(95, 93), TextAlign = ContentAlignment.TopRight };
            FillDurationLabel();
            Controls.Add(durationLabel);

            // UI DATA BINDING

            void HandleStateChange(object sender, EventArgs e) { SetColorFromStatus(); }
            void HandleCutPointChange(object sender, EventArgs e) { FillDurationLabel(); }
            // A rename updates the header label and then saves the whole parent list.
            void HandleNameChange(object sender, EventArgs e) { nameLabel.Text = clip.CustomName; clip.Parent.WriteToDisk(); }

            // Colors are applied once for the current status before subscribing, so the tile is
            // correct even if no event ever fires.
            SetColorFromStatus();
            clip.StatusChanged += HandleStateChange;
            clip.CutPointChanged += HandleCutPointChange;
            clip.CustomNameChanged += HandleNameChange;

            // The dialog is modal; only after it closes is DeleteClip checked, and a deletion
            // removes the clip from its parent list and saves that list.
            nameLabel.Click += delegate {
                using (var popup = new FormEditClip(clip))
                {
                    popup.ShowDialog();

                    if (popup.DeleteClip)
                    {
                        clip.Parent.Remove(clip);
                        clip.Parent.WriteToDisk();
                    }
                }
            };

            // Only the direct children (header panel, thumbnail, date and duration labels) get
            // this handler. The name and order labels sit inside the header panel, and MouseClick
            // does not bubble, so clicks on those labels are not forwarded.
            foreach (Control control in Controls)
            {
                control.MouseClick += (sender, e) => 
                {
                    if (e.Button == MouseButtons.Left) OnLeftClick(EventArgs.Empty);
                    if (e.Button == MouseButtons.Right) OnRightClick(EventArgs.Empty);
                };
            }
            
            // DRAG N DROP
            foreach (Control control in Controls)
            {
                // Handle starting of the drag action
                control.MouseDown += (sender, e) =>
                {
                    // The start point is in the coordinates of the child that got the press.
                    if (e.Button == MouseButtons.Left)
                    {
                        dragging = true;
                        startingPoint = e.Location;
                    }
                };
                // Handle the end of the drag action
                control.MouseUp += (sender, e) =>
                {
                    if (dragging)
                        dragging = false;
                };
                // Handle the drag and drop action, if the mouse is moved > 10 px in either direction, start it
                control.MouseMove += (sender, e) =>
                {
                    // The move must exceed 10 pixels on either axis. From a start of (20,30), a
                    // move to (31,30) gives dx 11 and starts the drag, while (30,40) gives 10 and
                    // 10 and does not.
                    if (dragging)
                        if (Math.Abs(e.X - startingPoint.X) > 10 || Math.Abs(e.Y - startingPoint.Y) > 10)
                        {
                            // The flag is cleared before DoDragDrop so further moves cannot start
                            // a second drag. The payload is only the Id as a string, which a drop
                            // target has to parse back.
                            dragging = false;
                            DoDragDrop(clip.Id.ToString(), DragDropEffects.Move);
                        }
                };
            }

            // UI METHODS

            void FillDurationLabel()
            {
                // Without cut points the full Duration is shown. With either point set, a missing
                // OutPoint falls back to Duration and a missing InPoint to zero, so Duration 00:30
                // with InPoint 00:05 gives 00:25.
                string cut = (clip.InPoint != null || clip.OutPoint != null) ? ((clip.OutPoint ?? clip.Duration) - (clip.InPoint ?? TimeSpan.Zero)).ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT) : clip.Duration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT);

                durationLabel.Text = cut;
                // Orchid text marks a trimmed clip.
                durationLabel.ForeColor = (clip.InPoint != null || clip.OutPoint != null) ? Color.MediumOrchid : Color.White;
            }

            void SetColorFromStatus()
            {
                // None, Queued and Processed reset all three colors. Editing changes only the
                // background, keeping the header colors of the previous status. Any other status
                // value leaves the colors unchanged.
                switch (clip.Status)
                {
                    case Clip.ClipStatus.None:
                        headerPanel.BackColor = Color.RoyalBlue;
                        orderLabel.BackColor = Color.DarkBlue;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Queued:
                        headerPanel.BackColor = Color.DarkOrange;
                        orderLabel.BackColor = Color.DarkGoldenrod;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Processed:
                        headerPanel.BackColor = Color.ForestGreen;
                        orderLabel.BackColor = Color.DarkGreen;
                        BackColor = Color.FromArgb(47, 47, 47);
                        break;
                    case Clip.ClipStatus.Editing:
                        BackColor = Color.Indigo;
                        break;
                    case Clip.ClipStatus.QueuedAndEditing:
                        BackColor = Color.Indigo;
                        headerPanel.BackColor = Color.DarkOrange;
                        orderLabel.BackColor = Color.DarkGoldenrod;
                        break;
                }
            }
        }

        private Panel headerPanel;

        /// <summary>
        /// The raise methods are virtual so a subclass can intercept the click events.
        /// </summary>
        protected virtual void OnLeftClick(EventArgs e)
        {
            LeftClick?.Invoke(this, e);
        }
        public event EventHandler LeftClick;

        protected virtual void OnRightClick(EventArgs e)
        {
            RightClick?.Invoke(this, e);
        }
        public event EventHandler RightClick;
    }
}
