/*
 * A panel for one playlist output that edits and shows the playlist's current sequence. Its header
 * has name, save, new and clear controls, item count and duration labels, an encode button, a play
 * button and a playback scene dropdown, and below it sits a PlaylistSequencePanel with the items.
 * Each time the playlist loads a sequence, LoadSequence disposes the subscriptions held for the
 * previous sequence and subscribes to the new one. This keeps the item views, labels, encode
 * button and name box in step with the loaded sequence only. Header clicks go back into the
 * playlist or its current sequence.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Bramevel.Types;
using ReactiveUI;
using Button = RalleRa.Button;
using ClickInTextBox = RalleRa.ClickInTextBox;

namespace Bramevel.Controls.OutputModule;

public sealed class PlaylistPanel : Panel
{
    public Guid OutputId => _playlist.Id;
    
    private readonly PlaylistOutput _playlist;
    /// <summary>
    /// These controls are set to null! and assigned in InitializeHeaderControls, which must run
    /// before anything reads them.
    /// </summary>
    private ClickInTextBox _nameEntryTextBox = null!;
    private Button _saveSequenceButton = null!;
    private PlaylistSequencePanel _sequencePanel = null!;
    private Label _itemCountLabel = null!;
    private Label _durationLabel = null!;
    private OutputProcessButton _processButton = null!;
    private ModButton _playButton = null!;

    /// <summary>
    /// This holds every subscription made for the loaded sequence, and LoadSequence disposes and
    /// empties it on each reload.
    /// </summary>
    private List<IDisposable> _sequenceSubscriptions = new();
    
    public PlaylistPanel(PlaylistOutput playlist, SceneSelectorFactory sceneSelectorFactory)
    {
        _playlist = playlist;
        
        BackColor = GlobalStatic.LocalColor.HeaderInactive;
        MinimumSize = new(OutputModuleValues.MainWidth, 528);
        // Width is fixed at MainWidth and height may grow without limit.
        MaximumSize = MinimumSize with
        {
            Height = int.MaxValue
        };

        // The panel starts hidden, and PlaylistModule shows it through SetActive when its playlist
        // becomes active.
        Visible = false;

        // The order matters: LoadSequence uses _sequencePanel and _nameEntryTextBox, and
        // SubscribeProcessButton uses _processButton, so all three must exist first.
        InitializeHeaderControls();
        playlist.SequenceLoaded.Subscribe(LoadSequence);
        SubscribeProcessButton();
        LoadSequence(_playlist.Sequence);

        void InitializeHeaderControls()
        {
            _nameEntryTextBox = new(_playlist.Sequence.Name)
            {
                Location = new(10, 6)
            }; 
            
            _saveSequenceButton = new("Save")
            {
                Location = new(_nameEntryTextBox.Left, _nameEntryTextBox.Bottom + 4)
            };

            Button newSequenceButton = new("New")
            {
                Location = new(_saveSequenceButton.Right + 4, _saveSequenceButton.Top)
            };

            Button clearSequenceButton = new("Clear")
            {
                Location = new(newSequenceButton.Right + 4, newSequenceButton.Top)
            };

            OutputPanelModSelector modSelector = new(_playlist)
            {
                Location = new(_saveSequenceButton.Left, _saveSequenceButton.Bottom + 4)
            };

            _itemCountLabel = new()
            {
                Size = new(106 - 32, 22),
                Location = new(138, 6),
                Font = new("Arial", 10f, FontStyle.Bold),
                ForeColor = GlobalStatic.LocalColor.Text,
                TextAlign = ContentAlignment.TopRight
            };

            _durationLabel = new()
            {
                Location = new(_itemCountLabel.Right + 4, _itemCountLabel.Top),
                Size = new(106 - 46, 22),
                ForeColor = GlobalStatic.LocalColor.Text,
                Font = new("Arial", 10f, FontStyle.Bold)
            };

            // The initial state is 1 if the sequence is ready to encode and 0 otherwise.
            _processButton = new(_playlist.Sequence.ReadyToEncode ? 1 : 0)
            {
                Location = new(280, _durationLabel.Top),
                Size = new(62, 28),
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };

            _playButton = new("▶️", false)
            {
                Size = new(32, 28), 
                Location = new(_processButton.Right + 4, _processButton.Top),
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };

            // The dropdown starts on the playlist's current playback scene, and a selection is
            // written back to PlaybackScene below.
            QuaroNix.WinForms.ReactiveDropDown<string> playbackSceneDropdown =
                sceneSelectorFactory.Create(playlist.PlaybackScene);
            playbackSceneDropdown.SelectItem(playlist.PlaybackScene);
            playbackSceneDropdown.Location = new(_processButton.Left, _processButton.Bottom + 4);
            
            _sequencePanel = new(_playlist.Sequence)
            {
                Location = new(0, modSelector.Bottom + 6),
                Anchor = AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top
            };
            
            Controls.AddRange(
            [
                _nameEntryTextBox,
                modSelector,
                playbackSceneDropdown,
                _saveSequenceButton,
                newSequenceButton,
                clearSequenceButton,
                _sequencePanel,
                _itemCountLabel,
                _durationLabel,
                _processButton,
                _playButton
            ]);
            
            playbackSceneDropdown.ItemSelected.Subscribe(x => _playlist.PlaybackScene = x);
            
            // Save only sets Saved to true when the current sequence is not already saved.
            _saveSequenceButton.Events().MouseClick
                .Select(_ => _playlist.Sequence)
                .Where(x => !x.Saved)
                .Subscribe(x => x.Saved = true);

            newSequenceButton.Events().MouseClick
                .Subscribe(_ => _playlist.RequestNewSequence());

            // Clear runs only when the current sequence has items.
            clearSequenceButton.Events().MouseClick
                .Select(_ => _playlist.Sequence)
                .Where(x => x.Items.Any())
                .Subscribe(x => x.Clear());

            // Hovering the play button shows the playback preview of the current sequence, and
            // leaving it hides the preview again.
            _playButton.Events().MouseEnter
                .Subscribe(_ =>
                {
                    _playlist.Sequence.ShowPlaybackPreview();
                }); 
            
            _playButton.Events().MouseLeave
                .Subscribe(_ =>
                {
                    _playlist.Sequence.HidePlaybackPreview();
                }); 
            
            _playButton.Events().MouseClick
                .Subscribe(_ =>
                {
                    // The click only signals PlaybackRequested on the playlist.
                    _playlist.PlaybackRequested.OnNext(Unit.Default);
                });    
        }

        void SubscribeProcessButton()
        {
            // Clicking the encode button asks the playlist to process its queue.
            _processButton.Events().Click
                .Subscribe(_ => playlist.ProcessQueue());
        }

        // These helpers relay the sequence's item events to the sequence panel.
        void AddSequenceItemPanel(SequenceItemViewPanel viewPanel) => _sequencePanel.Add(viewPanel);
        void RemoveSequenceItemPanel(SequenceItem item) => _sequencePanel.Remove(item);
        void MoveSequenceItemPanel((SequenceItem item, int TargetIndex) x) => _sequencePanel.Move(x.item, x.TargetIndex);
        
        void LoadSequence(Sequence sequence)
        {
            // Disposing the old subscriptions first stops a previously loaded sequence from still
            // updating this panel.
            _sequenceSubscriptions.ForEach(x => x.Dispose());
            _sequenceSubscriptions.Clear();
            // The sequence panel rebuilds its item views from the new sequence before the per-item
            // events are wired.
            _sequencePanel.LoadSequence(sequence);
            
            sequence.ItemAdded
                .Select(item => new SequenceItemViewPanel(item))
                .Subscribe(AddSequenceItemPanel)
                .DisposeWith(_sequenceSubscriptions);
            
            sequence.ItemRemoved
                .Subscribe(RemoveSequenceItemPanel)
                .DisposeWith(_sequenceSubscriptions);
                
            sequence.ItemMoved
                .Subscribe(MoveSequenceItemPanel)
                .DisposeWith(_sequenceSubscriptions);

            sequence.Cleared
                .Select(_ => _playlist.Sequence)
                .Subscribe(OnSequenceCleared)
                .DisposeWith(_sequenceSubscriptions);
            
            sequence.EncodeStatusUpdated
                .Subscribe(UpdateEncodeButtonStatus)
                .DisposeWith(_sequenceSubscriptions);
            
            sequence.ItemCountUpdated
                .Subscribe(OnItemCountUpdated)
                .DisposeWith(_sequenceSubscriptions);
            
            sequence.DurationUpdated
                .Where(x => !_playlist.Sequence.Items.Any())
                .Subscribe(OnDurationUpdatedZero)
                .DisposeWith(_sequenceSubscriptions);
            
            // With items, the duration is formatted and prefixed with "~" until the sequence is
            // encoded, so an unencoded sequence shows "~" followed by the formatted time.
            sequence.DurationUpdated
                .Where(x => _playlist.Sequence.Items.Any())
                .Select(x => x.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT))
                .Select(x => _playlist.Sequence.Encoded ? x : "~" + x)
                .Subscribe(OnDurationUpdated)
                .DisposeWith(_sequenceSubscriptions);

            // While Saving is true, the item list and the Save button are disabled, and both are
            // enabled again when it turns false.
            sequence.Saving
                .Subscribe(x => _sequencePanel.InvokeIfRequired(() => _sequencePanel.Enabled = !x))
                .DisposeWith(_sequenceSubscriptions);

            sequence.Saving
                .Subscribe(x => _saveSequenceButton.InvokeIfRequired(() => _saveSequenceButton.Enabled = !x))
                .DisposeWith(_sequenceSubscriptions);
            
            // The name box shows the loaded sequence's name, also when it is renamed elsewhere.
            sequence.WhenAnyValue(x => x.Name)
                .Subscribe(_nameEntryTextBox.SetText)
                .DisposeWith(_sequenceSubscriptions);

            // This pushes edits in the name box back to the current sequence's name.
            _nameEntryTextBox.TextChanged
                .Subscribe(x => _playlist.Sequence.Name = x)
                .DisposeWith(_sequenceSubscriptions);
            
            // Syncs the process button and count with the new sequence without waiting for its
            // events. DurationUpdated has already shown the duration, with its "~" while the
            // sequence is not encoded.
            OnSequenceCleared(sequence);
            OnItemCountUpdated(sequence.Items.Count);
            return;

            // The argument is ignored and the count is read from the current sequence: 1 gives "1
            // item", while 0 or 3 give "0 items" or "3 items".
            void OnItemCountUpdated(int x) => _itemCountLabel?.SetText($"{_playlist.Sequence.Items.Count} item{(_playlist.Sequence.Items.Count is not 1 ? "s" : string.Empty)}");

            void OnDurationUpdatedZero(TimeSpan x) => _durationLabel?.SetText("00:00");
            
            void OnDurationUpdated(string x) => _durationLabel?.SetText(x);
        }

        // true means encoding is under way and gives state 2. When false, the state is 1 if the
        // sequence is ready to encode and 0 otherwise.
        void UpdateEncodeButtonStatus(bool x) => _processButton.Toggle(x ? 2 : _playlist.Sequence.ReadyToEncode ? 1 : 0);
        
        void OnSequenceCleared(Sequence sequence)
        {
            // The button takes the sequence's own EncodeStatus as its state, applied on the UI
            // thread.
            _processButton?.InvokeIfRequired(() => _processButton.Toggle(sequence.EncodeStatus));
        }
    }

    /// <summary>
    /// PlaylistModule calls these so that only the active playlist's panel is visible.
    /// </summary>
    public void SetActive() => this.SetVisible(true);
    public void SetInactive() => this.SetVisible(false);
}
