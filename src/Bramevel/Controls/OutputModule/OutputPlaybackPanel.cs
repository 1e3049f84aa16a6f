/*
 * Builds a compact playback strip for one output: a duration readout, a toggle for automatic
 * playback and a play button. The constructor lays out the controls, then wires them both ways.
 * Clicks change the output or call Play(). ReactiveUI subscriptions on the output's properties
 * repaint the controls, so the UI state always comes back from the output rather than being set
 * directly by the click handlers.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;

using static Bramevel.GlobalStatic;

using ReactiveUI;

using RalleRa;

using Types = Bramevel.Types;


namespace Bramevel.Controls.OutputModule
{
	public class OutputPlaybackPanel : Panel
	{
		public OutputPlaybackPanel(Types.IOutput output)
		{
			// Default size and layout for ordinary outputs: the label on top, with the two buttons
			// in a row beneath it.
			Size = new Size(108, 62);
			BackColor = LocalColor.Control;

			var durationLabel = new Label
			{
				Size = new Size(100, 26),
				Location = new Point(4, 4),
				BackColor = LocalColor.HeaderInactive,
				ForeColor = LocalColor.Text,
				Font = new Font("Arial", 16, FontStyle.Bold),
				TextAlign = ContentAlignment.MiddleCenter,
				Text = "00:00"
			};

			var sceneSwitcherButton = new SceneSwitcherButton
			{
				Size = new Size(46, 24),
				Location = new Point(7, durationLabel.Bottom + 4),
				Enabled = true
			};

			var playButton = new ModButton("▶️", false)
			{
				Size = new Size(42, 24),
				Location = new Point(sceneSwitcherButton.Right + 6, sceneSwitcherButton.Top)
			};

			if (output.GetType() == typeof(Types.ReplayOutput))
			{
				durationLabel.Location = new Point(4, 2);
				sceneSwitcherButton.Location = new Point(durationLabel.Right, 2);
				playButton.Location = new Point(sceneSwitcherButton.Right + 2, sceneSwitcherButton.Top);
			}
			// This matches ReplayOutput and any subclass of it. The panel shrinks to a 200x30
			// strip with all three controls in one row. Every location is set again here, so for
			// replay outputs this block decides the final layout.
			if (output is Types.ReplayOutput)
			{
				Size = new Size(200, 30);

				durationLabel.Font = LocalFont.Header;
				durationLabel.Location = new Point(4, 2);
				sceneSwitcherButton.Location = new Point(durationLabel.Right+2, 2);
				playButton.Location = new Point(sceneSwitcherButton.Right + 2, 2);
			}


			Controls.AddRange(new Control[] { durationLabel, sceneSwitcherButton, playButton });

			#region UI events
			// The click only flips the flag. The button's colours follow from the
			// AutomaticPlayback subscription below.
			sceneSwitcherButton.Events().MouseClick.Subscribe(_ => output.AutomaticPlayback = !output.AutomaticPlayback);
			playButton.Events().Click.Subscribe(_ => output.Play());
			#endregion

			#region Rx events
			// The duration is read through OutputFile, so the label updates both when the file is
			// replaced and when its Duration changes.
			output.WhenAnyValue(x => x.OutputFile.Duration).Select(t => t.ToString(DURATION_TIMESPAN_FORMAT)).BindTo(durationLabel, l => l.Text);
			output.WhenAnyValue(x => x.AutomaticPlayback).Select(x => x ? (LocalColor.OnColor, LocalColor.OnText) : (LocalColor.OffColor, LocalColor.OffText))
			.Subscribe(x =>
			{
				sceneSwitcherButton.BackColor = x.Item1;
				sceneSwitcherButton.ForeColor = x.Item2;
			});
			// The play button shows green only while an OutputFile is present; otherwise it uses
			// the off colours.
			output.WhenAnyValue(x => x.OutputFile).Select(x => x is not null ? (Color.LightGreen, Color.Black) : (LocalColor.OffColor, Color.White))
			.Subscribe(x =>
			{
				playButton.BackColor = x.Item1;
				playButton.ForeColor = x.Item2;
			});
			#endregion
		}
	}
}
