/*
 * Draws one clip as a 28 px-high row of labels: list index, date, name, duration, in and out
 * points, and a tag label. Index, date and duration are set once from the clip, while the in and
 * out point labels follow it through reactive bindings. A click inside the tag label is forwarded
 * as a tag-selector request carrying the clip's tag and the label's screen position. SetQueued and
 * SetDequeued switch the row between highlighted and normal colors.
 */
using ReactiveUI;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Bramevel.Types
{
    public class ClipViewTextPanel : ClipViewPanel
    {
        public ClipViewTextPanel(ClipView clip)
        {
            Size = new Size(530, 28);
            BackColor = Color.FromArgb(47,47,47);
            Margin = new Padding(0, 0, 0, 0);

            // Width is clamped to 22–32 px at the row's height, so the index column stays narrow
            // as the number grows.
            OrderLabel = new Label() {AutoSize = true, MinimumSize = new Size(22, Height), MaximumSize = new Size(32,Height), BackColor = GlobalStatic.LocalColor.Header, ForeColor = GlobalStatic.LocalColor.Text, Font = new Font("Segoe UI", 9, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter, Text = clip.Index.ToString() };
            DateLabel = new Label() { AutoSize = true, Location = new Point(OrderLabel.Right + 4, 6), ForeColor = GlobalStatic.LocalColor.Text, Text = clip.Date.ToString("yyyy-MM-dd HH:mm") };
            // Placed from DateLabel's PreferredWidth, the width its text needs, plus a 4 px gap.
            NameLabel = new Label() { AutoSize = true, Location = new Point(DateLabel.Left + DateLabel.PreferredWidth + 4, DateLabel.Top), ForeColor = GlobalStatic.LocalColor.Text, Font = new Font("Segoe UI", 9, FontStyle.Bold) };
            DurationLabel = new Label() { AutoSize = true, Location = new Point(240, DateLabel.Top), TextAlign = ContentAlignment.TopRight, ForeColor = GlobalStatic.LocalColor.Text, Text = clip.Duration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT) };
            // An unset in point gives null text; mm\:ss drops hours, so 1:02:05 shows as 02:05.
            InPointLabel = new Label() { AutoSize = true, Location = new Point(320, DateLabel.Top), TextAlign = ContentAlignment.TopRight, ForeColor = GlobalStatic.LocalColor.Text, Text = clip.InPoint?.ToString("mm\\:ss") };
            OutPointLabel = new Label() { AutoSize = true, Location = new Point(380, DateLabel.Top), TextAlign = ContentAlignment.TopRight, ForeColor = GlobalStatic.LocalColor.Text, Text = clip.OutPoint?.ToString("mm\\:ss") };
            TagLabel = new Controls.TagLabel(clip.Clip) { Location = new Point(440, 2)};

            Controls.AddRange(new Control[] { OrderLabel, DateLabel, NameLabel, DurationLabel, InPointLabel, OutPointLabel, TagLabel });

            TagLabel.ChildMouseClick.Subscribe(_ => TagSelectorRequested.OnNext((clip.Tag,TagLabelScreenLocation())));

            Point TagLabelScreenLocation() => PointToScreen(TagLabel.Location);

            // Null in points are filtered out, so the label keeps its last text; a null out point
            // clears OutPointLabel.
            clip.WhenAnyValue(x => x.Clip.InPoint).Where(x => x.HasValue).Select(x => x?.ToString("mm\\:ss")).BindTo(InPointLabel, l => l.Text);
            clip.WhenAnyValue(x=>x.OutPoint).Select(x => x?.ToString("mm\\:ss")).BindTo(OutPointLabel, l => l.Text);
        }

        public void SetQueued()
        {
            BackColor = Color.DarkOrange;
            OrderLabel.BackColor= Color.DarkGoldenrod;
        }

        public void SetDequeued()
        {
            BackColor = Color.FromArgb(47,47,47);
            OrderLabel.BackColor=GlobalStatic.LocalColor.Header;
        }
    }
}
