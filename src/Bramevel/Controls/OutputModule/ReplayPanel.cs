/*
 * Provides a panel for a replay output that combines a playback scene selector, a duration label
 * and a play button. Choosing a scene writes the output's PlaybackScene. Hovering the play button
 * shows the sequence's playback preview, and leaving hides it. A click of any mouse button pushes
 * a signal onto PlaybackRequested. The label text and the button's enabled state are recomputed
 * from the sequence each time its Duration emits.
 */
using Bramevel.Types;
using NHotkey;
using NHotkey.WindowsForms;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using QuaroNix.WinForms;

namespace Bramevel.Controls.OutputModule
{
    public class ReplayPanel : Panel
    {
        private readonly ReplayOutput _output;

        public Guid OutputId => _output.Id;

        public ReplayPanel(ReplayOutput output, SceneSelectorFactory sceneSelectorFactory)
        {
            _output = output;
            BackColor = GlobalStatic.LocalColor.HeaderInactive;

            var sceneSelector = sceneSelectorFactory.Create(output.PlaybackScene);
            // The label is placed 4 px below the selector's Bottom, and the play button sits 4 px
            // to the right of the label on the same Top.
            var durationLabel = new Label { Location = new(0, sceneSelector.Bottom + 4), Size = new(60, 24), ForeColor = GlobalStatic.LocalColor.Text };
            var playButton = new ModButton("▶️", false) { Location = new(durationLabel.Right + 4, durationLabel.Top), Size = new(32, 28) };
            Controls.AddRange(new Control[] { sceneSelector, durationLabel, playButton });

            sceneSelector.ItemSelected.Subscribe(OnPlaybackSceneChanged);
            playButton.Events().MouseEnter.Subscribe(OnEnterPlayback);
            playButton.Events().MouseLeave.Subscribe(OnLeavePlayback);
            playButton.Events().MouseClick.Subscribe(OnReplayPlayback);

            // The duration shows only while the sequence has items; the play button follows it.
            var duration = _output.Sequence.WhenAnyValue(x => x.Duration);
            // The predicates ignore the emitted TimeSpan and check Items instead. They run once at
            // subscription and again on each Duration change.
            duration.Where(IsSequenceEmpty).Subscribe(_ => durationLabel.SetText(string.Empty));
            duration.Where(HasSequenceItems).Subscribe(x => durationLabel.SetText(x.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT)));
            // Each emitted duration is mapped to a bool, which enables or disables the button.
            duration.Select(HasSequenceItems).Subscribe(playButton.SetEnabled);
        }

        /// <summary>
        /// IsSequenceEmpty and HasSequenceItems are exact opposites, so exactly one holds for any
        /// sequence state.
        /// </summary>
        private bool IsSequenceEmpty(TimeSpan _) => !_output.Sequence.Items.Any();
        private bool HasSequenceItems(TimeSpan _) => _output.Sequence.Items.Any();

        private void OnPlaybackSceneChanged(string x) => _output.PlaybackScene = x;

        private void OnEnterPlayback(EventArgs _) => _output.Sequence.ShowPlaybackPreview();
        private void OnLeavePlayback(EventArgs _) => _output.Sequence.HidePlaybackPreview();
        /// <summary>
        /// Only a Unit signal is emitted here; the subscriber to PlaybackRequested does the actual
        /// playback.
        /// </summary>
        private void OnReplayPlayback(MouseEventArgs _) => _output.PlaybackRequested.OnNext(Unit.Default);
    }
}
