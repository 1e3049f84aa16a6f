/*
 * A user control that previews one clip through LibVLC and lets the user mark an in point and an
 * out point on it, writing them to the Clip and raising ClipChanged after each change. LoadClip
 * binds the clip's name and index to the header, makes the player through Enable when there is
 * none, loads and parses the media, then calls SetUiState, which derives a State from the set
 * points, recolours the buttons and labels and redraws the timeline. Player time events, timeline
 * mouse moves and the frame and goto buttons all set cursorTime and redraw through one Graphics
 * made from the panel. Seeks are throttled by positionChangeTimer. Disable disposes the player and
 * disables the controls until the next LoadClip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Bramevel.Types;
using LibVLCSharp.Shared;
using ReactiveUI;

namespace Bramevel
{
    public partial class EditorModule : UserControl
    {
        private Clip _clip;
        /// <summary>
        /// Derived from the clip's points in SetUiState, except ForceOut: the out button sets it,
        /// and SetUiState keeps it while neither point is set.
        /// </summary>
        private State _state;
        private LibVLC _vlc;
        private MediaPlayer _player;
        /// <summary>
        /// Runs once per Start because AutoReset is false, so Enabled stays true for 40 ms after a
        /// seek; SetPlayerPosition and the mouse-move seek skip seeking while it is true.
        /// </summary>
        private System.Timers.Timer positionChangeTimer = new System.Timers.Timer() { AutoReset = false, Interval = 40 };
        /// <summary>
        /// Says which point the next action sets: in Empty and OutFilled a timeline click sets the
        /// in point, in InFilled and ForceOut it sets the out point.
        /// </summary>
        private enum State
        {
            Empty,
            InFilled,
            OutFilled,
            BothFilled,
            ForceOut,
        }
        /// <summary>
        /// Made once from the timeline panel in the constructor and reused by every redraw.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Player time in milliseconds where the red cursor line is drawn.
        /// </summary>
        private long cursorTime;
        private SolidBrush cursorBrush = new SolidBrush(Color.Red);
        private SolidBrush rectBrush = new SolidBrush(Color.DarkGray);
        /// <summary>
        /// Bindings of the loaded clip; LoadClip disposes and clears them before binding the next
        /// clip.
        /// </summary>
        private List<IDisposable> _clipSubscriptions = new();

        public EditorModule(LibVLC vlc)
        {
            InitializeComponent();
            _vlc = vlc;
            g = timelinePanel.CreateGraphics();
            AddTooltips();
        }

        /// <summary>
        /// Each control gets its own ToolTip instance.
        /// </summary>
        public void AddTooltips()
        {
            new List<(Control, string)>
            {
                (gotoInButton, "Move cursor to in point"),
                (inButton, "Set in point"),
                (playButton, "Play/pause preview"),
                (nextFrameButton, "Advance cursor one frame"),
                (outButton, "Set out point"),
                (gotoOutButton, "Move cursor to out point"),
            }
            .ForEach(x => new ToolTip().SetToolTip(x.Item1, x.Item2));
        }

        /// <summary>
        /// A null clip is ignored and the current clip stays loaded.
        /// </summary>
        public void LoadClip(Clip clip)
        {
            if (clip == null) return;

            // The previous clip's bindings go, so its changes no longer reach the labels.
            _clipSubscriptions.ForEach(x => x.Dispose());
            _clipSubscriptions.Clear();
            _clip = clip;
            _clip.WhenAnyValue(x => x.CustomName)
                .BindTo(nameLabel, l => l.Text).DisposeWith(_clipSubscriptions);
            _clip.WhenAnyValue(x => x.Index).BindTo(orderLabel, l => l.Text).DisposeWith(_clipSubscriptions);

            // Needed on the first load and after Disable, both of which leave _player null.
            if (_player == null) { Enable(); }
            // The previous clip's media is disposed before being replaced.
            if (_player.Media != null) { _player.Media.Dispose(); }
            // The file is looked up by name under a clips folder relative to the working
            // directory.
            _player.Media = new Media(_vlc, $"clips\\{_clip.FileName}");
            // Parsed before the seek below, which needs the media's duration.
            _player.Media.Parse(MediaParseOptions.ParseLocal).Wait();
            _player.Mute = true;
            _player.Play();
            // Without an in point the preview starts at the beginning.
            if (_clip.InPoint.HasValue)
            {
                SetPlayerPosition(_clip.InPoint.Value);
            }
            SetUiState();
        }

        public void Enable()
        {
            _player = new MediaPlayer(_vlc) { EnableHardwareDecoding = true };
            videoView1.MediaPlayer = _player;
            // TimeChanged is raised off the UI thread, so the event's time, the drawing and the
            // label update are all handed to the UI thread.
            _player.TimeChanged += (sender, e) => this.InvokeIfRequired(() =>
            {
                cursorTime = e.Time;
                DrawVideoTimeline();
                UpdateCursorPositionLabel();
            });
            // When the end is reached, the same media is reassigned and played again, so the
            // preview loops; this runs on a thread-pool thread rather than inside the event
            // handler.
            _player.EndReached += (sender, e) =>
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    _player.Media = _player.Media;
                    _player.Play();
                });
            };
            // The play button shows play while paused and pause while playing.
            _player.Paused += (sender, e) => playButton.SetText("▶️");
            _player.Playing += (sender, e) => playButton.SetText("❙❙");
        }

        public void Disable()
        {
            videoView1.MediaPlayer = null;
            _player.Dispose();
            // LoadClip makes a new player through Enable.
            _player = null;
            timelinePanel.Enabled = inButton.Enabled = outButton.Enabled = clearButton.Enabled = playButton.Enabled =
                nextFrameButton.Enabled = gotoInButton.Enabled = gotoOutButton.Enabled = false;
            inButton.BackColor = Color.FromArgb(88, 87, 88);
            outButton.BackColor = Color.FromArgb(88, 87, 88);
            inLabel.Text = "In: 00:00.000";
            outLabel.Text = "Out: 00:00.000";
        }

        /// <summary>
        /// The label and cursor are updated from the player before this move's seek, so they show
        /// the previous position.
        /// </summary>
        private void timelinePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (_player.Media == null) return;
            UpdateCursorPositionLabel();

            cursorTime = _player.Time;
            DrawVideoTimeline();

            if (positionChangeTimer.Enabled) return;
            // The x coordinate becomes a fraction of the panel width, capped at 0.995: x = 512 on
            // a 512 px panel gives 1.0, which is cut to 0.995; the player is then paused.
            float position = (float)e.X / timelinePanel.Width;
            _player.Position = position < 0.995f ? position : 0.995f;
            _player.SetPause(true);
            positionChangeTimer.Start();
        }

        /// <summary>
        /// TimeSpan text is "hh:mm:ss" at whole seconds and "hh:mm:ss.fffffff" otherwise; the long
        /// form is cut to minutes, seconds and milliseconds, e.g. 00:01:05.1230000 becomes
        /// 01:05.123, while 00:01:05 is shown as is.
        /// </summary>
        private void UpdateCursorPositionLabel()
        {
            var time = GetPositionAsTimeSpan();
            cursorPositionLabel.Text = time.ToString().Length < 12 ? time.ToString() : time.ToString().Substring(3, 9);
        }

        /// <summary>
        /// Each redraw clears the panel, draws the gray in-to-out range, then the 1 px red cursor
        /// on top.
        /// </summary>
        private void DrawVideoTimeline()
        {
            // Media.Duration is in milliseconds; cursorTime = 5000 of 20000 on a 512 px panel puts the
            // cursor at x = 128.
            float pixelPos = timelinePanel.Width * ((float)cursorTime / _player.Media.Duration);
            g.Clear(Color.FromArgb(47, 47, 47));
            DrawClipDurationRectangle();
            g.FillRectangle(cursorBrush, new Rectangle((int)pixelPos, 0, 1, 38));
        }

        /// <summary>
        /// Points are scaled to pixels by duration; a missing in point means 0 and a missing out
        /// point the full width. In 5 s and out 15 s of 20 s on 512 px give a rectangle from 128,
        /// 256 wide.
        /// </summary>
        private void DrawClipDurationRectangle()
        {
            var inPos = _clip.InPoint.HasValue ?
                (int)(_clip.InPoint.Value.TotalMilliseconds / _player.Media.Duration * timelinePanel.Width) : 0;
            var outPos = _clip.OutPoint.HasValue ?
                (int)(_clip.OutPoint.Value.TotalMilliseconds / _player.Media.Duration * timelinePanel.Width) : timelinePanel.Width;
            var rect = new Rectangle(inPos, 0, outPos - inPos, 37);
            g.FillRectangle(rectBrush, rect);
        }

        /// <summary>
        /// Every control is enabled first; the goto buttons are then narrowed by state.
        /// </summary>
        private void SetUiState()
        {
            // Orange marks the point the next action sets; the label's Tag supplies the "In" or
            // "Out" prefix.
            void SetActive(Button button, Label label)
            {
                button.BackColor = Color.DarkOrange;
                label.Text = label.Tag + ": 00:00.000";
            }
            void SetEmpty(Button button, Label label)
            {
                button.BackColor = Color.FromArgb(88, 87, 88);
                label.Text = label.Tag + ": 00:00.000";
            }
            void SetFilled(Button button, Label label, TimeSpan? t)
            {
                button.BackColor = Color.ForestGreen;
                // Only called where the point has a value.
                label.Text = $"{label.Tag}: {t.Value.ToString(@"mm\:ss\.fff")}";
            }

            timelinePanel.Enabled =
                inButton.Enabled =
                outButton.Enabled =
                clearButton.Enabled =
                playButton.Enabled =
                nextFrameButton.Enabled =
                gotoInButton.Enabled =
                gotoOutButton.Enabled = true;
            var inPoint = _clip.InPoint;
            var outPoint = _clip.OutPoint;
            // ForceOut with no points matches none of these checks and is kept; any set point
            // overrides it.
            if (_state != State.ForceOut && !inPoint.HasValue && !outPoint.HasValue)
            {
                _state = State.Empty;
            }
            if (inPoint.HasValue && !outPoint.HasValue)
            {
                _state = State.InFilled;
            }
            if (!inPoint.HasValue && outPoint.HasValue)
            {
                _state = State.OutFilled;
            }
            if (inPoint.HasValue && outPoint.HasValue)
            {
                _state = State.BothFilled;
            }

            switch (_state)
            {
                case State.Empty:
                    SetActive(inButton, inLabel);
                    SetEmpty(outButton, outLabel);
                    gotoInButton.Enabled = gotoOutButton.Enabled = false;
                    break;
                case State.InFilled:
                    SetFilled(inButton, inLabel, inPoint);
                    SetActive(outButton, outLabel);
                    gotoInButton.Enabled = true;
                    gotoOutButton.Enabled = false;
                    break;
                case State.OutFilled:
                    SetActive(inButton, inLabel);
                    SetFilled(outButton, outLabel, outPoint);
                    gotoInButton.Enabled = false;
                    gotoOutButton.Enabled = true;
                    break;
                case State.BothFilled:
                    SetFilled(inButton, inLabel, inPoint);
                    SetFilled(outButton, outLabel, outPoint);
                    gotoInButton.Enabled = gotoOutButton.Enabled = true;
                    break;
                case State.ForceOut:
                    SetEmpty(inButton, inLabel);
                    SetActive(outButton, outLabel);
                    gotoInButton.Enabled = gotoOutButton.Enabled = false;
                    break;
            }
            DrawVideoTimeline();
        }

        /// <summary>
        /// The time becomes a fraction of the duration: 5000 ms of 20000 ms gives 0.25. Skipped
        /// entirely while the throttle timer runs.
        /// </summary>
        private void SetPlayerPosition(TimeSpan timeStamp)
        {
            if (positionChangeTimer.Enabled) return;
            _player.Position = (float)timeStamp.TotalMilliseconds / _player.Media.Duration;
            positionChangeTimer.Start();
        }

        /// <summary>
        /// Position is a 0–1 fraction, so fraction times duration in milliseconds gives the time.
        /// </summary>
        private TimeSpan GetPositionAsTimeSpan()
            => TimeSpan.FromMilliseconds(_player.Media.Duration * _player.Position);

        private string GetPositionAsString()
        {
            // At zero this returns "00:00:00"; otherwise the text from the fourth character on,
            // nine long.
            if (GetPositionAsTimeSpan() == TimeSpan.Zero) return TimeSpan.Zero.ToString();
            return GetPositionAsTimeSpan().ToString().Substring(3, 9);
        }

        /// <summary>
        /// A left click sets a point from the player's current position, not from the click's x;
        /// other buttons only refresh the UI.
        /// </summary>
        private void timelinePanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_state == State.Empty || _state == State.OutFilled)
                {
                    var position = GetPositionAsTimeSpan();
                    // A comparison with a null point is false, so the explicit null check lets the
                    // first point be set.
                    if (position < _clip.OutPoint || _clip.OutPoint == null)
                    {
                        _clip.InPoint = GetPositionAsTimeSpan();
                        OnClipChanged(EventArgs.Empty);
                    }
                }
                // Setting the in point above leaves _state unchanged until SetUiState, so this
                // branch does not also fire on the same click.
                if (_state == State.InFilled || _state == State.ForceOut)
                {
                    var position = GetPositionAsTimeSpan();
                    if (position > _clip.InPoint || _clip.InPoint == null)
                    {
                        _clip.OutPoint = GetPositionAsTimeSpan();
                        OnClipChanged(EventArgs.Empty);
                    }
                }
            }
            SetUiState();
        }

        /// <summary>
        /// From BothFilled this returns to Empty; from ForceOut it stays ForceOut, since SetUiState
        /// keeps ForceOut while no point is set.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            _clip.InPoint = null;
            _clip.OutPoint = null;
            OnClipChanged(EventArgs.Empty);
            SetUiState();
        }

        /// <summary>
        /// An ended player needs its media reassigned before Play starts it again; paused and other
        /// states resume with SetPause(false).
        /// </summary>
        private void playButton_Click(object sender, EventArgs e)
        {
            switch (_player.State)
            {
                case VLCState.NothingSpecial:
                    _player.Play();
                    break;
                case VLCState.Playing:
                    _player.SetPause(true);
                    break;
                case VLCState.Ended:
                    _player.Media = _player.Media;
                    _player.Play();
                    break;
                default:
                    _player.SetPause(false);
                    break;
            }
        }

        /// <summary>
        /// The in button toggles: it sets the in point when none is set and clears it when one is.
        /// </summary>
        private void inButton_Click(object sender, EventArgs e)
        {
            switch (_state)
            {
                case State.Empty:
                    _clip.InPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                // Clearing a point raises ClipChanged too, so the change is kept.
                case State.InFilled:
                    _clip.InPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.OutFilled:
                    // An in point is only set before the out point.
                    if (GetPositionAsTimeSpan() >= _clip.OutPoint) break;
                    _clip.InPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.BothFilled:
                    _clip.InPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    break;
                // ForceOut goes back to Empty without touching the clip, so the next action sets
                // the in point again.
                case State.ForceOut:
                    _state = State.Empty;
                    break;
            }
            SetUiState();
        }

        /// <summary>
        /// The out button sets the out point, or clears it and switches to ForceOut; from
        /// BothFilled the remaining in point turns ForceOut into InFilled in SetUiState.
        /// </summary>
        private void outButton_Click(object sender, EventArgs e)
        {
            switch (_state)
            {
                // ForceOut lets an out point be set before any in point.
                case State.Empty:
                    _state = State.ForceOut;
                    break;
                case State.InFilled:
                    // An out point is only set after the in point.
                    if (GetPositionAsTimeSpan() <= _clip.InPoint) break;
                    _clip.OutPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.OutFilled:
                    _clip.OutPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    _state = State.ForceOut;
                    break;
                case State.BothFilled:
                    _clip.OutPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    _state = State.ForceOut;
                    break;
                // In ForceOut no in point is set, as SetUiState would otherwise have changed the
                // state, so no ordering check is needed.
                case State.ForceOut:
                    _clip.OutPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
            }
            SetUiState();
        }

        protected virtual void OnClipChanged(EventArgs e)
        {
            ClipChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Raised after each change to the clip's points, but not when only _state changes.
        /// </summary>
        public event EventHandler ClipChanged;

        private void nextFrameButton_Click(object sender, EventArgs e)
        {
            _player.NextFrame();
            cursorTime = _player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
        }

        /// <summary>
        /// The seek is skipped if the throttle timer is running; the player is paused afterwards in
        /// either case.
        /// </summary>
        private void gotoInButton_Click(object sender, EventArgs e)
        {
            if (_clip.InPoint.HasValue)
            {
                SetPlayerPosition(_clip.InPoint.Value);
            }
            cursorTime = _player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
            _player.SetPause(true);
        }

        private void gotoOutButton_Click(object sender, EventArgs e)
        {
            if (_clip.OutPoint.HasValue)
            {
                SetPlayerPosition(_clip.OutPoint.Value);
            }
            cursorTime = _player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
            _player.SetPause(true);
        }

        /// <summary>
        /// Clicking the clip name asks the host to show information for the loaded clip.
        /// </summary>
        private void nameLabel_Click(object sender, EventArgs e)
        {
            ClipInfoFormRequested?.Invoke(this, new ClipEventArgs(_clip));
        }

        public event EventHandler<ClipEventArgs> ClipInfoFormRequested;
    }
}
