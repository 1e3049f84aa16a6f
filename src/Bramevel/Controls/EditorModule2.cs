/*
 * Hosts a single-clip trim editor: a LibVLC player drawn in a video view, a timeline control
 * placed under it, and buttons that set, clear and jump to In and Out points. Each In/Out pair
 * belongs to the trim set at `_activeTrimSet`, and the previous/next/remove buttons move between
 * those sets. Timeline positions are fractions of the clip's duration, converted to and from times
 * by `GetPosition` and `GetTimeSpan`. Seeks from the timeline are throttled by
 * `_setPositionTimer`, and player events keep the timeline cursor, time labels and play button in
 * step. `LoadClip` must run before any other action does anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ReactiveUI;
using LibVLCSharp;
using LibVLCSharp.Shared;

namespace Bramevel.Controls
{
    public class EditorModule2 : UserControl
    {
        /// <summary>
        /// Built in the constructor rather than by the designer; its In, Out and floating cursors
        /// take positions from 0 to 1 along the clip.
        /// </summary>
        private readonly EditorModule.TimelineControl _timeline;
        private readonly LibVLC _vlc;
        private readonly MediaPlayer _player;
        private System.ComponentModel.IContainer components = null;
        private Button prevTrimSetButton;
        private Button nextTrimSetButton;
        private Label trimSetLabel;
        private PictureBox timelinePictureBox;
        private Button nextFrameButton;
        private Button playButton;
        private Button outButton;
        private Button inButton;
        private Button clearButton;
        private Button gotoOutButton;
        private Button gotoInButton;
        private Label outLabel;
        private Label inLabel;
        private Label cursorPositionLabel;
        private Label clipNameLabel;
        private Label clipDurationLabel;
        private Label clipIndexLabel;
        private LibVLCSharp.WinForms.VideoView videoView1;

        public Clip Clip { get; private set; }
        /// <summary>
        /// Zero-based index into `Clip.TrimSets`; the trim label shows it one higher.
        /// </summary>
        private int _activeTrimSet = 0;

        /// <summary>
        /// Holds the latest seek requested while the throttle timer runs; null when none is
        /// waiting.
        /// </summary>
        private float? _deferredPosition;

        /// <summary>
        /// Reads and writes the In point of the active trim set; the setter needs a loaded `Clip`,
        /// which every caller checks first.
        /// </summary>
        private TimeSpan? ActiveIn
        {
            get => Clip?.GetOrCreateTrimSet(_activeTrimSet)?.InPoint;
            set => Clip.GetOrCreateTrimSet(_activeTrimSet).InPoint = value;
        }
        private TimeSpan? ActiveOut
        {
            get => Clip?.GetOrCreateTrimSet(_activeTrimSet)?.OutPoint;
            set => Clip.GetOrCreateTrimSet(_activeTrimSet).OutPoint = value;
        }
        /// <summary>
        /// Maps a time to a fraction of the clip, null counting as zero: 2.5 s in a 10 s clip gives
        /// 0.25.
        /// </summary>
        private float GetPosition(TimeSpan? ts) => (float)((ts ?? TimeSpan.Zero).TotalMilliseconds / Clip.Duration.TotalMilliseconds);
        /// <summary>
        /// Inverse of `GetPosition`: 0.25 of a 10 s clip gives 2500 ms.
        /// </summary>
        private TimeSpan GetTimeSpan(float position) => TimeSpan.FromMilliseconds(position * Clip.Duration.TotalMilliseconds);
        /// <summary>
        /// Taken from the player's fractional position, so it shares the scale of the timeline
        /// cursors.
        /// </summary>
        private TimeSpan CurrentTimeSpan => GetTimeSpan(_player.Position);

        /// <summary>
        /// One-shot 80 ms window: while it runs, timeline seeks are stored in `_deferredPosition`
        /// instead of being sent to the player.
        /// </summary>
        private readonly System.Timers.Timer _setPositionTimer = new System.Timers.Timer
        {
            AutoReset = false,
            Interval = 80,
        };

        public EditorModule2(LibVLC vlc)
        {
            InitializeComponent();

            // Alpha 0 makes the flat border fully transparent.
            playButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
            playButton.FlatAppearance.MouseDownBackColor = Color.Red;

            _vlc = vlc;
            _player = new MediaPlayer(_vlc) { EnableHardwareDecoding = true };
            videoView1.MediaPlayer = _player;

            // The designer puts `videoView1` at y 43 with height 288, so the timeline sits at y
            // 331, just under the video.
            _timeline = new EditorModule.TimelineControl
            {
                Location = new Point(videoView1.Left, videoView1.Bottom),
                Enabled = false,
            };

            Controls.Add(_timeline);

            // Scrubbing goes through the throttle rather than setting the player's position
            // directly.
            _timeline.PositionChanged.Subscribe(position => SeekPlayer(position));
            // Dragging the In cursor stores its time in the active set: 0.25 on a 10 s clip stores
            // 2.5 s.
            _timeline.InCursorMoved
                .Where(_ => Clip != null)
                .Subscribe(p => ActiveIn = GetTimeSpan(p));

            _timeline.OutCursorMoved
                .Where(_ => Clip != null)
                .Subscribe(p => ActiveOut = GetTimeSpan(p));

            playButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => TogglePlayback());

            nextFrameButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => AdvancePlayerOneFrame());

            inButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => SetInPoint());

            outButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => SetOutPoint());

            gotoInButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => GoToInPoint());

            gotoOutButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => GoToOutPoint());

            clearButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => {
                    // Null points fall back to the clip's start and end, so the cursors are put
                    // back at 0 and 1 to match.
                    ActiveIn = null;
                    ActiveOut = null;
                    _timeline.MoveInCursor(0);
                    _timeline.MoveOutCursor(1);
                    UpdateTimeLabels();
                });

            prevTrimSetButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => {
                    LoadPreviousTrimSet();
                });

            nextTrimSetButton.Events().MouseClick
                .Where(_ => Clip != null)
                .Subscribe(_ => {
                    LoadNextTrimSet();
                });

            removeTrimSetButton.Events().MouseClick
                .Where(_ => Clip?.GetTrimSet(_activeTrimSet) != null)
                .Subscribe(_ => {
                    Clip?.RemoveTrimSet(_activeTrimSet);
                    // The set before it, or the first, becomes active, so the index stays valid.
                    LoadPreviousTrimSet();
                });

            // Playing, Paused and Stopped all refresh the play button's glyph.
            Observable.FromEventPattern<EventArgs>(_player, "Playing").Subscribe(_ => PlayerPlayingChanged());
            Observable.FromEventPattern<EventArgs>(_player, "Paused").Subscribe(_ => PlayerPlayingChanged());
            Observable.FromEventPattern<EventArgs>(_player, "Stopped").Subscribe(_ => PlayerPlayingChanged());
            // Raised on LibVLC's thread, while the timeline's surface is drawn on the UI thread.
            Observable.FromEventPattern<EventArgs>(_player, "PositionChanged").Subscribe(_ => _timeline.InvokeIfRequired(() => _timeline.MoveFloatingCursor(_player.Position)));
            Observable.FromEventPattern<EventArgs>(_player, "TimeChanged").Subscribe(_ => UpdateTimeLabels());
            
            Observable.FromEventPattern(_setPositionTimer, "Elapsed").Where(_ => _deferredPosition != null).Subscribe(_ =>
            {
                // Taken before the seek restarts the timer, so a request stored after that stays.
                var position = _deferredPosition.Value;
                _deferredPosition = null;
                SeekPlayer(position);
            });
        }
        /// <summary>
        /// An unset In shows zero and an unset Out shows the clip's duration, the same bounds the
        /// cursors use.
        /// </summary>
        private void UpdateTimeLabels()
        {
            if (Clip == null)
            {
                return;
            }
            
            inLabel.SetText("In: " + FormattedTime(TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT), ActiveIn));
            outLabel.SetText("Out: " + FormattedTime(Clip.Duration.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT), ActiveOut));
            cursorPositionLabel.SetText(FormattedTime(TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT), TimeSpan.FromMilliseconds(_player.Time)));
        }
        /// <summary>
        /// Returns `defaultText` when `ts` is null, otherwise `ts` in the editor format.
        /// </summary>
        internal static string FormattedTime(string defaultText, TimeSpan? ts) => ts?.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT) ?? defaultText;
        private void UpdateTrimLabel()
        {
            // With index 1 of three sets the label reads "Trim 2/3".
            trimSetLabel.SetText($"Trim {_activeTrimSet + 1}/{Clip.TrimSets.Count}");
        }
        /// <summary>
        /// Order matters here: the no-audio option is added and the media parsed before `Play`,
        /// then the player seeks to the first set's In point and the cursors are placed. A null
        /// clip is ignored, and any loaded media is unloaded first.
        /// </summary>
        public void LoadClip(Clip clip)
        {
            if (clip == null) { return; }

            if (_player.Media != null)
            {
                UnloadClip();
            }

            _activeTrimSet = 0;

            Clip = clip;
            _player.Media = new Media(_vlc, new Uri(Clip.FullPath));

            _player.Media.AddOption(":no-audio");
            _player.Media.Parse(MediaParseOptions.ParseLocal);
            _player.Play();

            // When the set has no In point, no seek happens, but the labels are still refreshed.
            SetPlayerTime(ActiveIn);

            float inPosition = GetPosition(ActiveIn ?? TimeSpan.Zero);
            float outPosition = GetPosition(ActiveOut ?? Clip.Duration);
            _timeline.Enabled = true;
            _timeline.MoveFloatingCursor(inPosition);
            _timeline.MoveInCursor(inPosition);
            _timeline.MoveOutCursor(outPosition);

            clipIndexLabel.SetText(clip.Index.ToString());
            clipNameLabel.SetText(clip.CustomName);
            clipDurationLabel.SetText(clip.Duration.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT));

            UpdateTrimLabel();

            Focus();
        }

        /// <summary>
        /// `Clip` is cleared first, so `UpdateTimeLabels` does nothing on player events that arrive
        /// while stopping; the labels are then reset by hand.
        /// </summary>
        public void UnloadClip()
        {
            if (Clip == null) { return; }

            Clip = null;
            _player.Stop();
            _player.Media.Dispose();
            _player.Media = null;
            _timeline.Enabled = false;

            clipIndexLabel.SetText("0");
            clipNameLabel.SetText("N\\A");
            clipDurationLabel.SetText(TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT));
            inLabel.SetText("In: " + TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT));
            outLabel.SetText("Out: " + TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT));
            cursorPositionLabel.SetText(TimeSpan.Zero.ToString(GlobalStatic.EDITOR_TIMESPAN_FORMAT));
        }
        public void TogglePlayback()
        {
            if (_player.Media == null) { return; } // no current media

            // Parses again if the media has not been parsed yet, before the state is read.
            if (!_player.Media.IsParsed) { _player.Media.Parse(MediaParseOptions.ParseLocal); }

            switch (_player.State)
            {
                case VLCState.Playing:
                    _player.Pause();
                    break;
                case VLCState.Ended:
                    // Re-assigning the current media resets an ended player, so it can seek to In
                    // and play again.
                    _player.Media = _player.Media;
                    SetPlayerTime(ActiveIn);
                    _player.Play();
                    break;
                default:
                    _player.Play();
                    break;
            }
        }
        public void GoToInPoint()
        {
            if (Clip == null) { return; }
            SetPlayerTime(ActiveIn ?? TimeSpan.Zero);
            // The cursor follows the player's position after the seek, not the requested time.
            _timeline.MoveFloatingCursor(_player.Position);
        }
        public void GoToOutPoint()
        {
            if (Clip == null) { return; }
            SetPlayerTime(ActiveOut ?? Clip.Duration);
            _timeline.MoveFloatingCursor(_player.Position);
        }
        public void SetInPoint()
        {
            // Refuses an In at or after Out, or after the clip's end when no Out is set: with Out
            // at 8 s, a current time of 9 s is ignored.
            if (Clip == null || CurrentTimeSpan >= (ActiveOut ?? Clip.Duration)) { return; }
            ActiveIn = CurrentTimeSpan;
            _timeline.MoveInCursor(_player.Position);
            UpdateTimeLabels();
        }
        public void SetOutPoint()
        {
            // Refuses an Out at or before In, or at the start when no In is set.
            if (Clip == null || CurrentTimeSpan <= (ActiveIn ?? TimeSpan.Zero)) { return; }
            ActiveOut = CurrentTimeSpan;
            _timeline.MoveOutCursor(_player.Position);
            UpdateTimeLabels();
        }
        /// <summary>
        /// Steps one frame on by a paused seek. After libVLC's own NextFrame, it answers later
        /// paused seeks with the keyframe's position, so In and Out would take that time.
        /// </summary>
        public void AdvancePlayerOneFrame()
        {
            _player.SetPause(true);
            // One frame in milliseconds: at 25 fps the time moves on by 40 ms.
            _player.Time += (long)(1000 / _player.Fps);
            _timeline.MoveFloatingCursor(_player.Position);
            UpdateTimeLabels();
        }
        /// <summary>
        /// A null time skips the seek but still updates the labels.
        /// </summary>
        public void SetPlayerTime(TimeSpan? ts)
        {
            if (ts != null) { _player.SeekTo(ts.Value); }
            UpdateTimeLabels();
        }
        public void LoadPreviousTrimSet()
        {
            // Clamped at zero, so from the first set it stays on the first set.
            _activeTrimSet = Math.Max(_activeTrimSet - 1, 0);
            _timeline.MoveInCursor(GetPosition(ActiveIn ?? TimeSpan.Zero));
            _timeline.MoveOutCursor(GetPosition(ActiveOut ?? Clip.Duration));
            UpdateTrimLabel();
            UpdateTimeLabels();
        }
        public void LoadNextTrimSet()
        {
            // Moving past the last set adds a new one: with two sets and index 1, the index
            // becomes 2, and since 2 < 3, a set is added.
            _activeTrimSet++;
            if (Clip.TrimSets.Count < _activeTrimSet + 1)
            {
                Clip.AddTrimSet();
            }
            UpdateTrimLabel();
            _timeline.MoveInCursor(GetPosition(ActiveIn ?? TimeSpan.Zero));
            _timeline.MoveOutCursor(GetPosition(ActiveOut ?? Clip.Duration));
            UpdateTimeLabels();
        }

        /// <summary>
        /// Disposes only the designer's `components` before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private System.Windows.Forms.Button removeTrimSetButton;

        /// <summary>
        /// Designer layout; `timelinePictureBox` is hidden, and the timeline control added in the
        /// constructor is drawn in that area instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.timelinePictureBox = new System.Windows.Forms.PictureBox();
            this.nextFrameButton = new System.Windows.Forms.Button();
            this.playButton = new System.Windows.Forms.Button();
            this.outButton = new System.Windows.Forms.Button();
            this.inButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.gotoOutButton = new System.Windows.Forms.Button();
            this.gotoInButton = new System.Windows.Forms.Button();
            this.outLabel = new System.Windows.Forms.Label();
            this.inLabel = new System.Windows.Forms.Label();
            this.cursorPositionLabel = new System.Windows.Forms.Label();
            this.clipNameLabel = new System.Windows.Forms.Label();
            this.clipDurationLabel = new System.Windows.Forms.Label();
            this.clipIndexLabel = new System.Windows.Forms.Label();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.prevTrimSetButton = new System.Windows.Forms.Button();
            this.nextTrimSetButton = new System.Windows.Forms.Button();
            this.trimSetLabel = new System.Windows.Forms.Label();
            this.removeTrimSetButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.timelinePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.SuspendLayout();
            // 
            // timelinePictureBox
            // 
            this.timelinePictureBox.Location = new System.Drawing.Point(0, 333);
            this.timelinePictureBox.Name = "timelinePictureBox";
            this.timelinePictureBox.Size = new System.Drawing.Size(512, 30);
            this.timelinePictureBox.TabIndex = 4;
            this.timelinePictureBox.TabStop = false;
            this.timelinePictureBox.Visible = false;
            // 
            // nextFrameButton
            // 
            this.nextFrameButton.FlatAppearance.BorderSize = 0;
            this.nextFrameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextFrameButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.nextFrameButton.ForeColor = System.Drawing.Color.White;
            this.nextFrameButton.Location = new System.Drawing.Point(292, 370);
            this.nextFrameButton.Name = "nextFrameButton";
            this.nextFrameButton.Size = new System.Drawing.Size(35, 32);
            this.nextFrameButton.TabIndex = 26;
            this.nextFrameButton.Text = "I▶️";
            this.nextFrameButton.UseVisualStyleBackColor = false;
            // 
            // playButton
            // 
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.playButton.ForeColor = System.Drawing.Color.White;
            this.playButton.Location = new System.Drawing.Point(251, 370);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(35, 32);
            this.playButton.TabIndex = 25;
            this.playButton.Text = "▶️";
            this.playButton.UseVisualStyleBackColor = false;
            // 
            // outButton
            // 
            this.outButton.FlatAppearance.BorderSize = 0;
            this.outButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.outButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outButton.ForeColor = System.Drawing.Color.White;
            this.outButton.Location = new System.Drawing.Point(333, 370);
            this.outButton.Name = "outButton";
            this.outButton.Size = new System.Drawing.Size(35, 32);
            this.outButton.TabIndex = 24;
            this.outButton.Tag = "Out";
            this.outButton.Text = "[";
            this.outButton.UseVisualStyleBackColor = false;
            // 
            // inButton
            // 
            this.inButton.FlatAppearance.BorderSize = 0;
            this.inButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.inButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inButton.ForeColor = System.Drawing.Color.White;
            this.inButton.Location = new System.Drawing.Point(210, 370);
            this.inButton.Name = "inButton";
            this.inButton.Size = new System.Drawing.Size(35, 32);
            this.inButton.TabIndex = 23;
            this.inButton.Tag = "In";
            this.inButton.Text = "]";
            this.inButton.UseVisualStyleBackColor = false;
            // 
            // clearButton
            // 
            this.clearButton.FlatAppearance.BorderSize = 0;
            this.clearButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.clearButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.clearButton.ForeColor = System.Drawing.Color.White;
            this.clearButton.Location = new System.Drawing.Point(9, 370);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(60, 32);
            this.clearButton.TabIndex = 22;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = false;
            // 
            // gotoOutButton
            // 
            this.gotoOutButton.FlatAppearance.BorderSize = 0;
            this.gotoOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gotoOutButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gotoOutButton.ForeColor = System.Drawing.Color.White;
            this.gotoOutButton.Location = new System.Drawing.Point(374, 370);
            this.gotoOutButton.Name = "gotoOutButton";
            this.gotoOutButton.Size = new System.Drawing.Size(35, 32);
            this.gotoOutButton.TabIndex = 27;
            this.gotoOutButton.Tag = "Out";
            this.gotoOutButton.Text = "→[";
            this.gotoOutButton.UseVisualStyleBackColor = false;
            // 
            // gotoInButton
            // 
            this.gotoInButton.FlatAppearance.BorderSize = 0;
            this.gotoInButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gotoInButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gotoInButton.ForeColor = System.Drawing.Color.White;
            this.gotoInButton.Location = new System.Drawing.Point(169, 370);
            this.gotoInButton.Name = "gotoInButton";
            this.gotoInButton.Size = new System.Drawing.Size(35, 32);
            this.gotoInButton.TabIndex = 28;
            this.gotoInButton.Tag = "Out";
            this.gotoInButton.Text = "]←";
            this.gotoInButton.UseVisualStyleBackColor = false;
            // 
            // outLabel
            // 
            this.outLabel.AutoSize = true;
            this.outLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outLabel.Location = new System.Drawing.Point(418, 384);
            this.outLabel.Name = "outLabel";
            this.outLabel.Size = new System.Drawing.Size(91, 17);
            this.outLabel.TabIndex = 31;
            this.outLabel.Tag = "Out";
            this.outLabel.Text = "Out: 00:00.000";
            this.outLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // inLabel
            // 
            this.inLabel.AutoSize = true;
            this.inLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inLabel.ForeColor = System.Drawing.Color.White;
            this.inLabel.Location = new System.Drawing.Point(429, 367);
            this.inLabel.Name = "inLabel";
            this.inLabel.Size = new System.Drawing.Size(80, 17);
            this.inLabel.TabIndex = 30;
            this.inLabel.Tag = "In";
            this.inLabel.Text = "In: 00:00.000";
            this.inLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cursorPositionLabel
            // 
            this.cursorPositionLabel.AutoSize = true;
            this.cursorPositionLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.cursorPositionLabel.ForeColor = System.Drawing.Color.White;
            this.cursorPositionLabel.Location = new System.Drawing.Point(75, 376);
            this.cursorPositionLabel.Name = "cursorPositionLabel";
            this.cursorPositionLabel.Size = new System.Drawing.Size(63, 17);
            this.cursorPositionLabel.TabIndex = 29;
            this.cursorPositionLabel.Text = "00:00.000";
            // 
            // clipNameLabel
            // 
            this.clipNameLabel.AutoSize = true;
            this.clipNameLabel.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clipNameLabel.Location = new System.Drawing.Point(49, -3);
            this.clipNameLabel.Name = "clipNameLabel";
            this.clipNameLabel.Size = new System.Drawing.Size(51, 30);
            this.clipNameLabel.TabIndex = 32;
            this.clipNameLabel.Text = "N/A";
            // 
            // clipDurationLabel
            // 
            this.clipDurationLabel.AutoSize = true;
            this.clipDurationLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.clipDurationLabel.ForeColor = System.Drawing.Color.White;
            this.clipDurationLabel.Location = new System.Drawing.Point(53, 24);
            this.clipDurationLabel.Name = "clipDurationLabel";
            this.clipDurationLabel.Size = new System.Drawing.Size(63, 17);
            this.clipDurationLabel.TabIndex = 33;
            this.clipDurationLabel.Text = "00:00.000";
            // 
            // clipIndexLabel
            // 
            this.clipIndexLabel.BackColor = System.Drawing.Color.Black;
            this.clipIndexLabel.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clipIndexLabel.Location = new System.Drawing.Point(0, 0);
            this.clipIndexLabel.Margin = new System.Windows.Forms.Padding(0);
            this.clipIndexLabel.Name = "clipIndexLabel";
            this.clipIndexLabel.Size = new System.Drawing.Size(48, 42);
            this.clipIndexLabel.TabIndex = 34;
            this.clipIndexLabel.Text = "0";
            this.clipIndexLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // videoView1
            // 
            this.videoView1.BackColor = System.Drawing.Color.Black;
            this.videoView1.Location = new System.Drawing.Point(0, 43);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new System.Drawing.Size(512, 288);
            this.videoView1.TabIndex = 35;
            this.videoView1.Text = "videoView1";
            // 
            // prevTrimSetButton
            // 
            this.prevTrimSetButton.FlatAppearance.BorderSize = 0;
            this.prevTrimSetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prevTrimSetButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.prevTrimSetButton.ForeColor = System.Drawing.Color.White;
            this.prevTrimSetButton.Location = new System.Drawing.Point(198, 404);
            this.prevTrimSetButton.Name = "prevTrimSetButton";
            this.prevTrimSetButton.Size = new System.Drawing.Size(35, 32);
            this.prevTrimSetButton.TabIndex = 36;
            this.prevTrimSetButton.Tag = "In";
            this.prevTrimSetButton.Text = "<";
            this.prevTrimSetButton.UseVisualStyleBackColor = false;
            // 
            // nextTrimSetButton
            // 
            this.nextTrimSetButton.FlatAppearance.BorderSize = 0;
            this.nextTrimSetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextTrimSetButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nextTrimSetButton.ForeColor = System.Drawing.Color.White;
            this.nextTrimSetButton.Location = new System.Drawing.Point(289, 404);
            this.nextTrimSetButton.Name = "nextTrimSetButton";
            this.nextTrimSetButton.Size = new System.Drawing.Size(35, 32);
            this.nextTrimSetButton.TabIndex = 37;
            this.nextTrimSetButton.Tag = "In";
            this.nextTrimSetButton.Text = ">";
            this.nextTrimSetButton.UseVisualStyleBackColor = false;
            // 
            // trimSetLabel
            // 
            this.trimSetLabel.AutoSize = true;
            this.trimSetLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trimSetLabel.Location = new System.Drawing.Point(233, 411);
            this.trimSetLabel.Name = "trimSetLabel";
            this.trimSetLabel.Size = new System.Drawing.Size(56, 17);
            this.trimSetLabel.TabIndex = 38;
            this.trimSetLabel.Tag = "Out";
            this.trimSetLabel.Text = "Trim 0/0";
            this.trimSetLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // removeTrimSetButton
            // 
            this.removeTrimSetButton.FlatAppearance.BorderSize = 0;
            this.removeTrimSetButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.removeTrimSetButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.removeTrimSetButton.ForeColor = System.Drawing.Color.White;
            this.removeTrimSetButton.Location = new System.Drawing.Point(242, 426);
            this.removeTrimSetButton.Name = "removeTrimSetButton";
            this.removeTrimSetButton.Size = new System.Drawing.Size(35, 32);
            this.removeTrimSetButton.TabIndex = 39;
            this.removeTrimSetButton.Tag = "In";
            this.removeTrimSetButton.Text = "X";
            this.removeTrimSetButton.UseVisualStyleBackColor = false;
            // 
            // EditorModule2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.removeTrimSetButton);
            this.Controls.Add(this.trimSetLabel);
            this.Controls.Add(this.nextTrimSetButton);
            this.Controls.Add(this.prevTrimSetButton);
            this.Controls.Add(this.videoView1);
            this.Controls.Add(this.timelinePictureBox);
            this.Controls.Add(this.nextFrameButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.outButton);
            this.Controls.Add(this.inButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.gotoOutButton);
            this.Controls.Add(this.gotoInButton);
            this.Controls.Add(this.outLabel);
            this.Controls.Add(this.inLabel);
            this.Controls.Add(this.cursorPositionLabel);
            this.Controls.Add(this.clipNameLabel);
            this.Controls.Add(this.clipDurationLabel);
            this.Controls.Add(this.clipIndexLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EditorModule2";
            this.Size = new System.Drawing.Size(512, 460);
            ((System.ComponentModel.ISupportInitialize)(this.timelinePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


        /// <summary>
        /// If no seek has run within the last 80 ms, seeks now, pauses and starts the timer;
        /// otherwise it stores the request. Example: requests at 0, 20 and 50 ms apply the first at
        /// once, and at 80 ms the timer applies the 50 ms one, which starts the timer again.
        /// </summary>
        private void SeekPlayer(float position)
        {
            if (_setPositionTimer.Enabled)
            {
                _deferredPosition = position;
            }
            else
            {
                _player.Position = position;
                _player.SetPause(true);
                UpdateTimeLabels();
                _setPositionTimer.Start();
            }
        }

        private void PlayerPlayingChanged()
        {
            // The glyph shows what a click will do: pause while playing, play otherwise.
            playButton.SetText(_player.IsPlaying ? "❙❙" : "▶️");
        }
    }
}
