/*
 * Draws one 340×40 row for a sequence item. It shows the item's 1-based position, clip index and
 * name, audio and slow toggles, trim-set and crossfade dropdowns, the duration, and a public
 * RemoveButton for the owner to handle. The constructor builds all controls first, because the
 * subscriptions that follow dereference them. Property subscriptions keep the labels in step with
 * the item. User input writes back into SequenceItem and its Args.
 */
using Bramevel.Types;
using NHotkey;
using NHotkey.WindowsForms;
using ReactiveUI;
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using QuaroNix.WinForms;

namespace Bramevel.Controls.OutputModule
{
    public class SequenceItemViewPanel : Panel
    {
        public Button RemoveButton;

        private Label _indexInSequenceLabel;
        private Label _clipIndexLabel;
        private Label _nameLabel;
        private ModButton _audioTrackButton;
        private ModButton _slowButton;
        private Label _durationLabel;
        private ReactiveDropDown<TrimSet> _trimSetDropDown;
        private ReactiveDropDown<string> _crossfadeDropDown;

        public SequenceItem SequenceItem { get; }

        public Guid Id => SequenceItem.Id;

        public SequenceItemViewPanel(SequenceItem sequenceItem)
        {
            SequenceItem = sequenceItem;
            InitializeComponent();

            // Index is zero-based and shown one-based, so Index 0 displays "1".
            SequenceItem.WhenAnyValue(x => x.Index).Subscribe(x => _indexInSequenceLabel?.SetText((x + 1).ToString()));
            SequenceItem.WhenAnyValue(x => x.Clip.Index).Subscribe(x => _clipIndexLabel.Text = x.ToString());
            SequenceItem.WhenAnyValue(x => x.Clip.CustomName).Subscribe(x => _nameLabel.Text = x);

            SequenceItem.Args.WhenAnyValue(x => x.Mute).Subscribe(_ => SetAudioTrackButton());
            SequenceItem.Args.WhenAnyValue(x => x.AudioTrack).Subscribe(_ => SetAudioTrackButton());
            SequenceItem.Args.WhenAnyValue(x => x.Slow).Subscribe(_slowButton.Toggle);
            // A chosen trim set highlights the dropdown in the On colours, and null clears the
            // highlight. Either way the duration label is refreshed from SequenceItem.Duration.
            SequenceItem.WhenAnyValue(x => x.SelectedTrimSet).Subscribe(x => {
                _trimSetDropDown.BackColor = x != null ? GlobalStatic.LocalColor.OnColor : Color.Transparent;
                _trimSetDropDown.ForeColor = x != null ? GlobalStatic.LocalColor.OnText : Color.White;
                SetDuration();
            });

            _audioTrackButton.Events().MouseClick.Where(e => e.Button == MouseButtons.Left).Subscribe(_ =>
            {
                SequenceItem.Args.Mute = !SequenceItem.Args.Mute;
            });
            _audioTrackButton.Events().MouseDown.Where(e => e.Button == MouseButtons.Right).Subscribe(_ =>
            {
                SequenceItem.Args.SetNextAudioTrack();
            });
            _slowButton.Events().MouseClick.Subscribe(_ =>
            {
                SequenceItem.Args.Slow = !SequenceItem.Args.Slow;
                // The duration label is refreshed right after toggling Slow, since it is read from
                // SequenceItem.Duration.
                SetDuration();
            });
            _trimSetDropDown.ItemSelected.Subscribe(x =>
            {
                // The dropdown hands back the TrimSet object, but the item stores its position in
                // TrimSets. Clearing the dropdown stores null.
                SequenceItem.SelectedTrimSet = SequenceItem.TrimSets.IndexOf(x);
            });
            _trimSetDropDown.ItemCleared.Subscribe(_ =>
            {
                SequenceItem.SelectedTrimSet = null;
            });
        }

        /// <summary>
        /// In the trim-set dropdown, a value not found in TrimSets (IndexOf −1) shows the
        /// placeholder. Any other value shows "✂" with a 1-based number, and list entries also
        /// append that trim set's clip duration. The initial selection maps a null SelectedTrimSet
        /// to −1.
        /// </summary>
        private void InitializeComponent()
        {
            Size = new Size(340, 40);
            BorderStyle = BorderStyle.None;
            AllowDrop = true;
            BackColor = GlobalStatic.LocalColor.HeaderInactive;
            Margin = new Padding(2, 1, 0, 0);

            _indexInSequenceLabel = new Label
            {
                Size = new Size(Size.Height, Size.Height),
                ForeColor = GlobalStatic.LocalColor.Text,
                Dock = DockStyle.Left,
                TextAlign = ContentAlignment.MiddleCenter,
                AllowDrop = true,
            };

            _clipIndexLabel = new Label
            {
                AutoSize = true,
                MinimumSize = new Size(22, 18),
                MaximumSize = new Size(32, 18),
                Location = new Point(_indexInSequenceLabel.Right, 0),
                BackColor = GlobalStatic.LocalColor.Header,
                ForeColor = GlobalStatic.LocalColor.Text,
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                AllowDrop = true,
            };

            _nameLabel = new Label
            {
                AutoSize = true,
                MaximumSize = new Size(80, 18),
                Location = new Point(_clipIndexLabel.Right, 2),
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                AllowDrop = true,
            };

            _durationLabel = new Label
            {
                AutoSize = true,
                MaximumSize = new Size(100, 18),
                Location = new Point(244, 9),
                ForeColor = Color.White,
                Font = new Font("Arial", 12f),
                Text = TimeSpan.Zero.ToString(@"mm\:ss\.ff"),
                AllowDrop = true,
            };

            RemoveButton = new Button
            {
                Size = new Size(20, 20),
                Location = new Point(Width - 24, 8),
                Text = "X",
                ForeColor = Color.LightGray,
                BackColor = Color.Transparent,
                FlatStyle = FlatStyle.Flat,
            };
            RemoveButton.FlatAppearance.BorderSize = 0;
            RemoveButton.FlatAppearance.MouseOverBackColor = Color.Transparent;

            _audioTrackButton = new ModButton("A1", true)
            {
                Location = new Point(_nameLabel.Right, 6),
                Size = new Size(30, 24),
                Font = new Font("Segoe UI", 8f, FontStyle.Bold),
            };

            _slowButton = new ModButton("S", true)
            {
                Location = new Point(_audioTrackButton.Right + 2, _audioTrackButton.Top),
                Size = new Size(24, 24),
                Font = new Font("Segoe UI", 8f, FontStyle.Bold),
            };

            _trimSetDropDown = new ReactiveDropDown<TrimSet>(new ReactiveDropDownOptions<TrimSet>
            {
                DataSource = SequenceItem.TrimSets,
                LabelConverter = x => SequenceItem.TrimSets.IndexOf(x) == -1
                    ? _trimSetDropDown.Placeholder
                    : $"✂ {SequenceItem.TrimSets.IndexOf(x) + 1}",
                DropDownConverter = x => $"✂ {SequenceItem.TrimSets.IndexOf(x) + 1} "
                    + SequenceItem.Clip.GetDuration(SequenceItem.TrimSets.IndexOf(x))?.ToString(@"mm\:ss\.ff"),
                Placeholder = "✂",
                AllowNone = true,
            })
            { Location = new Point(_slowButton.Right + 2, _audioTrackButton.Top), LabelTextAlign = ContentAlignment.MiddleCenter };
            _trimSetDropDown.SetSize(new Size(30, 24), 80);
            _trimSetDropDown.SelectIndex(SequenceItem.SelectedTrimSet ?? -1);

            var crossfadeLabel = new Label
            {
                Location = new Point(68, 16),
                Size = new Size(22, 24),
                Text = "✨",
                ForeColor = Color.White,
                Font = new Font("Calibri Light", 12f),
                TextAlign = ContentAlignment.MiddleLeft,
            };

            _crossfadeDropDown = new ReactiveDropDown<string>(
                GlobalStatic.CrossfadeStrings, null, null, "None")
            {
                Location = new Point(crossfadeLabel.Right + 2, crossfadeLabel.Top + 5),
            };
            _crossfadeDropDown.SetSize(new Size(58, _crossfadeDropDown.Height));
            _crossfadeDropDown.SelectItem(SequenceItem.Args.Crossfade);
            _crossfadeDropDown.ItemSelected.Subscribe(x => SequenceItem.Args.Crossfade = x);

            Controls.AddRange(new Control[]
            {
                _indexInSequenceLabel,
                _clipIndexLabel,
                _nameLabel,
                _durationLabel,
                RemoveButton,
                _audioTrackButton,
                _slowButton,
                _trimSetDropDown,
                crossfadeLabel,
                _crossfadeDropDown,
            });
        }

        private void SetAudioTrackButton()
        {
            // For example, unmuted on track 1 shows "A1", while muted shows the glyph with the
            // button toggled on.
            _audioTrackButton.Text = SequenceItem.Args.Mute ? "🔇" : "A" + SequenceItem.Args.AudioTrack.ToString();
            _audioTrackButton.Toggle(SequenceItem.Args.Mute);
        }

        private void SetDuration()
        {
            // The format gives minutes, seconds and hundredths, so 75.5 seconds displays
            // "01:15.50".
            _durationLabel.SetText(SequenceItem.Duration.ToString(@"mm\:ss\.ff"));
        }
    }
}
