/*
 * Builds the 130×110 thumbnail tile for one clip: a header with order number and name, the
 * thumbnail, time and duration labels, and a tag badge. Child positions are computed from sizes
 * set earlier in the constructor, so the order of those assignments matters. The name label
 * follows the clip's CustomName through a ReactiveUI binding, and a click on the tag badge is
 * forwarded through TagSelectorRequested with a screen position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bramevel.Controls;
using JetBrains.Annotations;
using ReactiveUI;

namespace Bramevel.Types
{
    public class ClipViewImagePanel : ClipViewPanel
    {
        public ClipViewImagePanel(ClipView clip)
        {
            // The size is set first because the header width below reads Width, giving 130.
            Size = new Size(130, 110);
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = Color.FromArgb(47, 47, 47);
            Margin = new Padding(0, 0, 0, 0);

            HeaderPanel = new Panel
            {
                Size = new Size(Width, 18),
                BackColor = Color.RoyalBlue,
            };

            OrderLabel = new Label
            {
                AutoSize = true,
                MinimumSize = new Size(22, 18),
                MaximumSize = new Size(32, 18),
                BackColor = Color.DarkBlue,
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Text = clip.Index.ToString(),
            };

            NameLabel = new Label
            {
                AutoSize = true,
                Location = new Point(OrderLabel.Right, 2),
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
            };

            // The header is 18 high and the thumbnail 72, so the thumbnail ends at 90; placing the
            // date at 93 puts it just below.
            DateLabel = new Label
            {
                AutoSize = true,
                Location = new Point(0, 93),
                ForeColor = Color.White,
                Text = clip.Date.ToString("HH:mm:ss"),
            };

            DurationLabel = new Label
            {
                AutoSize = true,
                Location = new Point(95, 93),
                TextAlign = ContentAlignment.TopRight,
                ForeColor = Color.White,
                Text = clip.Duration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT),
            };

            // Starts at the header's bottom, 18, and covers 18 to 90 vertically.
            ThumbnailPictureBox = new PictureBox
            {
                Size = new Size(128, 72),
                Location = new Point(0, HeaderPanel.Bottom),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = clip.Thumbnail,
            };

            // The thumbnail's right edge is 128 and its bottom 90, so the badge sits at (74, 66),
            // inside the thumbnail's lower-right corner.
            TagLabel = new TagLabel(clip.Clip)
            {
                Location = new Point(ThumbnailPictureBox.Right - 54, ThumbnailPictureBox.Bottom - 24),
            };
            // Each badge click publishes the clip's tag together with where the badge is on
            // screen.
            TagLabel.ChildMouseClick.Subscribe(_ => TagSelectorRequested.OnNext((clip.Tag, TagLabelScreenLocation())));

            HeaderPanel.Controls.AddRange(new Control[] { OrderLabel, NameLabel });
            // Controls earlier in the collection are drawn on top, so adding TagLabel before the
            // thumbnail keeps the badge visible over the image.
            Controls.AddRange(new Control[] { HeaderPanel, TagLabel, ThumbnailPictureBox, DateLabel, DurationLabel });
            clip.WhenAnyValue(x => x.CustomName).BindTo(NameLabel, l => l.Text);
            return;

            Point TagLabelScreenLocation()
            {
                // TagLabel.Location is relative to this panel, so it is converted with the panel's
                // PointToScreen.
                return PointToScreen(TagLabel.Location);
            }
        }

        [UsedImplicitly]
        public void SetQueued()
        {
            HeaderPanel.BackColor = Color.DarkOrange;
            OrderLabel.BackColor = Color.DarkGoldenrod;
        }

        [UsedImplicitly]
        public void SetDequeued()
        {
            HeaderPanel.BackColor = Color.RoyalBlue;
            OrderLabel.BackColor = Color.DarkBlue;
        }
    }

    /// <summary>
    /// Shared base for clip tiles; subclasses create the child controls and assign them through the
    /// protected setters, and any they never create stay null.
    /// </summary>
    public abstract class ClipViewPanel : Panel
    {
        public Panel HeaderPanel { get; protected set; }

        public Label OrderLabel { get; protected set; }

        public Label NameLabel { get; protected set; }

        public Label DateLabel { get; protected set; }

        public Label DurationLabel { get; protected set; }

        public Label InPointLabel { get; protected set; }

        public Label OutPointLabel { get; protected set; }

        public TagLabel TagLabel { get; protected set; }

        public PictureBox ThumbnailPictureBox { get; protected set; }
        /// <summary>
        /// Carries a tag and a screen point when a subclass asks for the tag selector.
        /// </summary>
        public System.Reactive.Subjects.Subject<(Tag, Point)> TagSelectorRequested = new System.Reactive.Subjects.Subject<(Tag, Point)>();
    }
}
