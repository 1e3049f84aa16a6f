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
    /// <summary>
    /// Panel bound to one replay output; an empty sequence and a non-empty sequence enable
    /// different controls.
    /// </summary>
    public class ReplayPanel : Panel
    {
        private readonly ReplayOutput _output;

        public Guid OutputId => _output.Id;

        /// <summary>
        /// CanDisplay and CanDisplayItems are exact opposites, so exactly one holds for any
        /// sequence state.
        /// </summary>
        private bool CanDisplay(TimeSpan _) => !_output.Sequence.Items.Any();
        private bool CanDisplayItems(TimeSpan _) => _output.Sequence.Items.Any();

        private void OnPlaybackSceneChanged(string x) => _output.PlaybackScene = x;

        private void OnEnterPlayback(EventArgs _) => _output.Sequence.ShowPlaybackPreview();
        private void OnLeavePlayback(EventArgs _) => _output.Sequence.HidePlaybackPreview();
        /// <summary>
        /// Pushes a signal to the output's PlaybackRequested stream.
        /// </summary>
        private void OnReplayPlayback(MouseEventArgs _) => _output.PlaybackRequested.OnNext(Unit.Default);
    }
}
