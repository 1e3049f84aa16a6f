/*
 * Renders one row of the sequence library for a single Types.Sequence. It shows the name,
 * playlist, item count, encode state and duration, plus edit, play and unsave buttons.
 * Subscriptions on the sequence's properties and item collection keep the row current, and most
 * control writes go through InvokeIfRequired. User actions are forwarded to the sequence by
 * setting its properties, calling Process or the preview methods, or pushing into its
 * EditRequested and PlaybackRequested subjects. The row hides itself once the sequence is no
 * longer saved.
 */
using static Bramevel.GlobalStatic;

using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;

using ReactiveUI;

using QuaroNix.WinForms;

using RalleRa;

using Bramevel.Controls.OutputModule;

using static Bramevel.Controls.OutputModule.OutputProcessButton;

namespace Bramevel.Controls.SequenceLibraryModule
{
	public class SequenceViewPanelRx : ReactiveItemPanel<Types.Sequence>
	{
		/// <summary>
		/// Held as a field, unlike the other controls, which are locals of the constructor.
		/// </summary>
		System.Windows.Forms.Button UnsaveButton;

		public SequenceViewPanelRx(Types.Sequence sequence)
		{
			Size = new Size(410, 32);
			Margin = new Padding(3, 2, 0, 1);
			BackColor = LocalColor.HeaderInactive;

			var createdLabel = new Label()
			{
				Size = new Size(136, Height),
				ForeColor = Color.White,
				Font = new Font("Segoe UI", 9f, FontStyle.Bold),
				TextAlign= ContentAlignment.MiddleCenter,
				Text = sequence.Created.ToString()
			};

			var nameBox = new ClickInTextBox("")
			{
				Location = new Point(6, 6),
				Size = new Size(100, Height)
			};
			nameBox.SetText(sequence.Name);
			nameBox.SetMax(11);

			var playlistLabel = new Label()
			{
				Padding = new Padding(0),
				Size = new Size(34, 20),
				Location = new Point(nameBox.Right+4, 6),
				ForeColor = Color.White,
				Font = new Font("Segoe UI", 8f, FontStyle.Bold),
				TextAlign = ContentAlignment.MiddleCenter,
			};

			var itemCountLabel = new Label()
			{
				Size = new Size(62, Height),
				Location = new Point(playlistLabel.Right + 4, 0),
				ForeColor = Color.White,
				Font = new Font("Segoe UI", 9f, FontStyle.Bold),
				TextAlign = ContentAlignment.MiddleCenter,
				Text = sequence.Items.Count.ToString() + " items"
			};

			var encodeButton = new OutputProcessButton(OutputProcessStatus.Ready)
			{
				Size = new Size(54, 28),
				Location = new Point(itemCountLabel.Right + 20, 2),
				Text="Encode"
			};

			// Placed at the same x as the encode button, and shown only while the sequence is
			// encoded.
			var durationLabel = new Label()
			{
				Size = new Size(60, Height),
				Location = new Point(encodeButton.Left, 0),
				ForeColor = Color.White,
				Font = new Font("Arial", 11f, FontStyle.Regular),
				TextAlign = ContentAlignment.MiddleLeft
			};

			var editButton = new RalleRa.Button()
			{
				Location = new Point(durationLabel.Right + 4, 2),
				Size = new Size(28, 28),
				Text = "✎",
				BackColor = Color.FromArgb(88, 87, 88),
				FlatStyle = FlatStyle.Flat
			};

			var playButton = new RalleRa.Button()
			{
				Location = new Point(editButton.Right + 2, 2),
				Size = new Size(28, 28),
				Text = "▶️",
				BackColor = Color.FromArgb(88, 87, 88)
			};

			UnsaveButton = new RalleRa.Button()
			{
				Location = new Point(playButton.Right + 4, 2),
				Size = new Size(28, 28),
				Text = "X",
				BackColor = LocalColor.HeaderInactive
			};

			Controls.AddRange(new Control[]
			{
				nameBox,
				itemCountLabel,
				playlistLabel,
				encodeButton,
				durationLabel,
				editButton,
				playButton,
				UnsaveButton
			});

			#region Rx events
			// Visibility tracks Saved, so unsaving a sequence hides its row instead of removing
			// it.
			sequence.WhenAnyValue(x => x.Saved).Subscribe(x =>
			{
				this.InvokeIfRequired(() => Visible = x);
			});
			// The duration label and the play button's enabled state are driven by the same flag,
			// so both appear together once the sequence is encoded.
			sequence.WhenAnyValue(x => x.Encoded).Subscribe(x =>
			{
				this.InvokeIfRequired(() => durationLabel.Visible = playButton.Enabled = x);
				playButton.InvokeIfRequired(() => playButton.BackColor = x ? Color.LightGreen : LocalColor.OffColor);
				playButton.InvokeIfRequired(() => playButton.ForeColor = x ? LocalColor.OnText : LocalColor.OffText);
			});
			sequence.WhenAnyValue(x => x.Duration)
				.Select(x => x.ToString(DURATION_TIMESPAN_FORMAT))
			.Subscribe(x =>
			{
				durationLabel.InvokeIfRequired(() => durationLabel.Text = x);
			});
			sequence.WhenAnyValue(x => x.Name).Subscribe(nameBox.SetText);
			// A null playlist yields just "PL", because the null Index adds nothing to the string.
			// A playlist with Index 3 gives "PL3".
			sequence.WhenAnyValue(x => x.Playlist).Select(x => "PL" + x?.Index).BindTo(playlistLabel, l => l.Text);

			sequence.WhenAnyValue(x => x.Editing).Select(x => x ? (Color.LightBlue, LocalColor.OnText) : (LocalColor.ModOff, LocalColor.OffText))
			.Subscribe(x =>
			{
				playlistLabel.BackColor = x.Item1;
				playlistLabel.ForeColor = x.Item2;
			});
			// The button state comes from sequence.EncodeStatus, which is re-read whenever
			// Processing or Encoded changes.
			sequence.WhenAnyValue(x => x.Processing, x => x.Encoded).Subscribe(_ =>
			{
				encodeButton.Toggle(sequence.EncodeStatus);
			});
			// Adding or removing items can change the encode status, so it is refreshed here
			// together with the item count.
			sequence.Items.Added.Merge(sequence.Items.Removed).Subscribe(_ =>
			{
				encodeButton.InvokeIfRequired(() => encodeButton.Toggle(sequence.EncodeStatus));
				itemCountLabel.InvokeIfRequired(() => itemCountLabel.Text = sequence.Items.Count.ToString() + " items");
			});

			#endregion
			#region UI events
			nameBox.TextChanged.Subscribe(x => sequence.Name = x);
			// Clicking the playlist label requests editing with the current playlist, whereas the
			// edit button at the end sends null.
			playlistLabel.Events().MouseClick.Subscribe(_ => sequence.EditRequested.OnNext(sequence.Playlist));
			encodeButton.Events().MouseClick.Subscribe(_ => sequence.Process());
			editButton.Events().MouseClick.Subscribe(_ => sequence.EditRequested.OnNext(null));
			// Hovering the play button shows a playback preview, and leaving hides it. A click
			// separately signals PlaybackRequested.
			playButton.Events().MouseEnter.Subscribe(_ => sequence.ShowPlaybackPreview());
			playButton.Events().MouseLeave.Subscribe(_ => sequence.HidePlaybackPreview());
			playButton.Events().MouseClick.Subscribe(_ => sequence.PlaybackRequested.OnNext(Unit.Default));
			// Clearing Saved triggers the Saved subscription above, which hides this row.
			UnsaveButton.Events().MouseClick.Subscribe(_ => sequence.Saved = false);
			#endregion
		}
	}
}
