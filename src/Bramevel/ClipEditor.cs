/*
 * Previews one clip's video through LibVLC and lets the user mark an in point and an out point on
 * a timeline strip. LoadClip attaches a clip, marks its status as being edited, opens
 * clips\<FileName> muted and starts playback. If the control is hidden, LoadClip first calls
 * Enable to create the LibVLC objects, which Disable disposes again. The private state field,
 * recomputed in SetUiState from the clip's points, decides which point a timeline click or the in
 * and out buttons set or clear, and each of those edits ends by redrawing the timeline and
 * recolouring the buttons. Seeks from mouse moves and the goto buttons share positionChangeTimer,
 * so at most one seek starts per 40 ms window, and point edits raise ClipChanged while clearing,
 * renaming and deleting write the clip's parent to disk directly.
 */
using System;
using LibVLCSharp.Shared;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace Bramevel
{
    /// <summary>
    /// Owns the LibVLC instance, the player and the timeline Graphics; the player and LibVLC exist
    /// only between Enable and Disable.
    /// </summary>
    public class ClipEditor : UserControl
    {
        #region Variables

        /// <summary>
        /// One-shot 40 ms throttle for seeks. While it is Enabled, SetPlayerPosition and mouse-move
        /// seeks are skipped; with AutoReset false the timer turns itself off after one interval,
        /// which lets the next seek through.
        /// </summary>
        private Timer positionChangeTimer = new Timer { AutoReset = false, Interval = 40 };
        private Clip clip;
        /// <summary>
        /// Decides which point the next click sets. It defaults to Empty, and SetUiState overwrites
        /// it from the clip's points, so ForceOut survives only while both points are null.
        /// </summary>
        private State state;

        private LibVLC vlc;
        private MediaPlayer player;
        /// <summary>
        /// Drawing surface for the timeline, created once in the constructor; the timeline is drawn
        /// on it directly.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// Cursor time in milliseconds, divided by player.Media.Duration when drawing.
        /// </summary>
        private long cursorTime;
        private Settings settings;

        private SolidBrush cursorBrush = new SolidBrush(Color.Red);
        private SolidBrush rectBrush = new SolidBrush(Color.DarkGray);
        #endregion

        public ClipEditor(Settings settings)
        {
            InitializeComponent();

            this.settings = settings;

            //load all modules
            Core.Initialize("bin\\libvlc");

            // Created after InitializeComponent, because timelinePanel exists only from then on.
            // Core.Initialize above has to run before Enable constructs a LibVLC.
            g = timelinePanel.CreateGraphics();

            AddTooltips();
        }
        
        /// <summary>
        /// Creates a separate ToolTip for each control and text pair below.
        /// </summary>
        public void AddTooltips()
        {

            var list = new System.Collections.Generic.List<(Control, string)>();
            list.Add((gotoInButton, "Move cursor to in point"));
            list.Add((inButton, "Set in point"));
            list.Add((playButton, "Play/pause preview"));
            list.Add((nextFrameButton, "Advance cursor one frame"));
            list.Add((outButton, "Set out point"));
            list.Add((gotoOutButton, "Move cursor to out point"));

            foreach(var item in list)
            {
                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(item.Item1, item.Item2);
            }
        }

        #region UI

        public void LoadClip(Clip c)
        {
            // Hands the previous clip back: Editing becomes None and QueuedAndEditing becomes
            // Queued. Its rename handler is detached so it no longer updates nameLabel.
            if (clip != null)
            {
                if (clip.Status == Clip.ClipStatus.Editing)
                {
                    clip.Status = Clip.ClipStatus.None;
                }
                else if (clip.Status == Clip.ClipStatus.QueuedAndEditing)
                {
                    clip.Status = Clip.ClipStatus.Queued;
                }
                clip.CustomNameChanged -= clip_CustomNameChanged;
            }

            clip = c;
            clip.CustomNameChanged += clip_CustomNameChanged;

            // Queued becomes QueuedAndEditing; every other status, None included, becomes Editing.
            if (clip.Status == Clip.ClipStatus.Queued)
            {
                clip.Status = Clip.ClipStatus.QueuedAndEditing;
            }
            else
            {
                clip.Status = Clip.ClipStatus.Editing;
            }

            // Shown 1-based, so the first clip in its parent reads 1.
            orderLabel.Text = (clip.Parent.IndexOf(clip) + 1).ToString();
            nameLabel.Text = clip.CustomName;


            // Disable leaves the control hidden with the player disposed, so Enable rebuilds
            // LibVLC and the player before they are used below.
            if (!Visible)
            {
                Enable();
            }

            // Skipped on the first load after Enable, when the new player has no Media yet.
            if (player.Media != null)
            {
                player.Media.Dispose();
            }

            player.Media = new Media(vlc, @"clips\" + clip.FileName, FromType.FromPath);
            // Parsed before the seek below, which needs the media's duration.
            player.Media.Parse(MediaParseOptions.ParseLocal).Wait();
            player.Mute = true;
            player.Play();

            // Starts the preview at the in point when there is one; otherwise it plays from the
            // start.
            if (clip.InPoint != null)
                SetPlayerPosition(clip.InPoint.Value);

            SetUiState();
        }





        /// <summary>
        /// Hovering scrubs. The label and cursor are drawn from the player's current time, then,
        /// unless a seek is still inside its 40 ms window, the player is sent to the hovered
        /// fraction and paused. Example: x 256 on a 512-pixel panel seeks to 0.5.
        /// </summary>
        private void timelinePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (player.Media == null)
                return;

            UpdateCursorPositionLabel();

            cursorTime = player.Time;
            DrawVideoTimeline();

            if (!positionChangeTimer.Enabled)
            {
                var position = e.X / (float)timelinePanel.Width;
                // Capped at 0.995, so a hover at the right edge seeks just short of the end
                // instead of onto it.
                player.Position = position < 0.995f ? position : 0.995f;
                player.SetPause(true);
                positionChangeTimer.Start();
            }

        }

        /// <summary>
        /// TimeSpan text is hh:mm:ss, or hh:mm:ss.fffffff when there is a fraction. Strings under
        /// 12 characters are shown whole; longer ones keep mm:ss.fff, so 00:01:05.1234567 becomes
        /// 01:05.123.
        /// </summary>
        private void UpdateCursorPositionLabel()
        {
            var ts = GetPositionAsTimeSpan();
            cursorPositionLabel.Text = ts.ToString().Length < 12 ? ts.ToString() : ts.ToString().Substring(3, 9);

        }




        private void DrawVideoTimeline()
        {

            // Maps time to pixels. Width 512, cursorTime 5000 ms, duration 20000 ms gives x 128.
            var cursorXFloat = timelinePanel.Width * (cursorTime / (float)player.Media.Duration);

            // Clears to the panel's own background colour, then draws the band and last the
            // 1-pixel cursor, so the cursor sits on top of the band.
            g.Clear(Color.FromArgb(47, 47, 47));

            DrawClipDurationRectangle();

            g.FillRectangle(cursorBrush, new Rectangle((int)cursorXFloat, 0, 1, 38));

        }

        private void DrawClipDurationRectangle()
        {

            // Left edge of the band, which is 0 when no in point is set.
            var inPx = (int)(clip.InPoint != null ? (clip.InPoint.Value.TotalMilliseconds / player.Media.Duration) * timelinePanel.Width : 0);

            // outPx is the x of the out point, or the right edge when there is none. The band
            // width is that x minus inPx. Example: out 10000 ms gives 256, so the width is 205.
            var outXFloat = clip.OutPoint != null ?
                (clip.OutPoint.Value.TotalMilliseconds / player.Media.Duration) * timelinePanel.Width :
                timelinePanel.Width;
            var outPx = (int)outXFloat;

            // A height of 37 fills the panel.
            var rect = new Rectangle(inPx, 0, outPx - inPx, 37);

            g.FillRectangle(rectBrush, rect);
        }


        /// <summary>
        /// Creates a fresh LibVLC and player on each call and wires their events. Disable disposes
        /// both, so the two calls alternate. It also persists EditorOpen as true.
        /// </summary>
        public void Enable()
        {
            vlc = new LibVLC();
            player = new MediaPlayer(vlc) { EnableHardwareDecoding = true, };


            videoView1.MediaPlayer = player;

            // LibVLC raises these events on its own threads. Controls and the timeline surface are
            // touched only on the UI thread.
            player.TimeChanged += (sender, e) => this.InvokeIfRequired(() =>
            {
                cursorTime = e.Time;
                DrawVideoTimeline();
                UpdateCursorPositionLabel();
            });
            // Loops playback: when the end is reached, the same Media is reassigned and played
            // again. The work is queued on the thread pool, which keeps the call into the player
            // out of LibVLC's event callback.
            player.EndReached += (sender, e) => ThreadPool.QueueUserWorkItem(_ =>
            {
                player.Media = player.Media;
                player.Play();
            });

            player.Paused += (sender, e) => playButton.SetText("▶️");

            player.Playing += (sender, e) => playButton.SetText("❙❙");

            Visible = settings.EditorOpen = true;
            settings.WriteToDisk();
        }

        /// <summary>
        /// Detaches the player from the view before disposing it, then disables and resets the
        /// controls and persists EditorOpen as false. The clip field is left in place.
        /// </summary>
        public void Disable()
        {
            videoView1.MediaPlayer = null;
            player.Dispose();
            vlc.Dispose();

            timelinePanel.Enabled = gotoInButton.Enabled = gotoOutButton.Enabled = nextFrameButton.Enabled = playButton.Enabled = clearButton.Enabled = outButton.Enabled = inButton.Enabled = false;

            inButton.BackColor = Color.FromArgb(88,87,88);
            outButton.BackColor = Color.FromArgb(88,87,88);
            inLabel.Text = "In: 00:00.000";
            outLabel.Text = "Out: 00:00.000";

            settings.EditorOpen = Visible = false;
            settings.WriteToDisk();
        }


        /// <summary>
        /// Derives state from the clip's points, then colours the buttons: orange marks the point
        /// the next click will set, green a set point, and grey an unset point that is not armed.
        /// The checks run in order, so any set point overrides a ForceOut chosen by the buttons.
        /// </summary>
        private void SetUiState()
        {

            // SetActive and SetEmpty differ only in colour; both reset the label to its Tag
            // followed by zero time.
            void SetActive(Button button, Label label)
            {
                button.BackColor = Color.DarkOrange;
                label.Text = label.Tag?.ToString() + ": 00:00.000";
            }
            void SetEmpty(Button button, Label label)
            {
                button.BackColor = Color.FromArgb(88, 87, 88);
                label.Text = label.Tag?.ToString() + ": 00:00.000";
            }
            void SetFilled(Button button, Label label, TimeSpan? t)
            {
                button.BackColor = Color.ForestGreen;
                var text = t.ToString();
                // Uses the same trimming as UpdateCursorPositionLabel, so a time with a fraction
                // shows as mm:ss.fff.
                label.Text = $"{label.Tag}: {(text.Length < 12 ? text : text.Substring(3, 9))}";
            }

            // Everything is enabled first, and the cases below then turn the goto buttons off
            // where their point is missing.
            clearButton.Enabled = outButton.Enabled = inButton.Enabled = playButton.Enabled = nextFrameButton.Enabled =
                gotoInButton.Enabled = gotoOutButton.Enabled = timelinePanel.Enabled = true;



            var inPoint = clip.InPoint;
            var outPoint = clip.OutPoint;

            // Example: pressing Clear in ForceOut leaves both points null, so ForceOut is kept;
            // the same Clear from BothFilled yields Empty.
            if (state != State.ForceOut && inPoint == null && outPoint == null)
                state = State.Empty;

            if (inPoint != null && outPoint == null)
                state = State.InFilled;

            if (inPoint == null && outPoint != null)
                state = State.OutFilled;

            if (inPoint != null && outPoint != null)
                state = State.BothFilled;

            switch (state)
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

        #endregion UI
        /// <summary>
        /// Seeks to a time as a fraction of the duration, so 5000 ms in a 20000 ms clip gives 0.25.
        /// The request is dropped, not queued, while the throttle timer is running.
        /// </summary>
        private void SetPlayerPosition(TimeSpan timeStamp)
        {
            if (!positionChangeTimer.Enabled)
            {
                player.Position = (float)timeStamp.TotalMilliseconds / player.Media.Duration;
                positionChangeTimer.Start();
            }
        }

        /// <summary>
        /// Works the inverse of SetPlayerPosition: 20000 ms times 0.25 gives 00:00:05. Precision is
        /// limited by the float Position.
        /// </summary>
        private TimeSpan GetPositionAsTimeSpan()
        {
            return TimeSpan.FromMilliseconds(player.Media.Duration * player.Position);
        }

        /// <summary>
        /// Zero yields 00:00:00; other values are cut to mm:ss.fff.
        /// </summary>
        private string GetPositionAsString()
        {

            return GetPositionAsTimeSpan() == TimeSpan.Zero ? TimeSpan.Zero.ToString() : GetPositionAsTimeSpan().ToString().Substring(3, 9);
        }

        /// <summary>
        /// Follows renames of the loaded clip only, because LoadClip moves this subscription when
        /// the clip changes. It persists the whole parent list.
        /// </summary>
        private void clip_CustomNameChanged(object sender, EventArgs e)
        {
            nameLabel.Text = clip.CustomName;
            clip.Parent.WriteToDisk();
        }



        #region Form Control Actions

        /// <summary>
        /// A left click sets whichever point is armed, at the player's current position rather than
        /// the pointer x. An in point must stay before the out point and an out point after the in
        /// point. A click that breaks that order, or any click in BothFilled, changes nothing.
        /// </summary>
        private void timelinePanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (state == State.Empty || state == State.OutFilled)
                {
                    var inPoint = GetPositionAsTimeSpan();
                    if (clip.OutPoint == null || inPoint < clip.OutPoint)
                    {
                        clip.InPoint = GetPositionAsTimeSpan();
                        OnClipChanged(EventArgs.Empty);
                    }

                }
                else if (state == State.InFilled || state == State.ForceOut)
                {
                    var outPoint = GetPositionAsTimeSpan();
                    if (clip.InPoint == null || outPoint > clip.InPoint)
                    {
                        clip.OutPoint = GetPositionAsTimeSpan();
                        OnClipChanged(EventArgs.Empty);
                    }
                }
            }

            SetUiState();
        }





        /// <summary>
        /// Clears both points and persists through the parent list. Unlike the point buttons, it
        /// does not raise ClipChanged.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            clip.InPoint = null;
            clip.OutPoint = null;
            clip.Parent.WriteToDisk();


            SetUiState();
        }


        /// <summary>
        /// Acts on the player's state: Ended reloads the same Media before playing, Playing pauses,
        /// and any state other than NothingSpecial resumes.
        /// </summary>
        private void playButton_Click(object sender, EventArgs args)
        {
            switch (player.State)
            {
                case VLCState.NothingSpecial: player.Play(); break;
                case VLCState.Playing: player.SetPause(true); break;
                case VLCState.Ended:
                    player.Media = player.Media;
                    player.Play();
                    break;
                default: player.SetPause(false); break;
            }
        }






        private void inButton_Click(object sender, EventArgs e)
        {
            switch (state)
            {
                // Empty and OutFilled record the in point, OutFilled only before the out point.
                // InFilled and BothFilled clear it. ForceOut goes back to arming the in point.
                case State.Empty:
                    clip.InPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.InFilled:
                    clip.InPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.OutFilled:
                    // Nothing changes when the position is at or past the out point.
                    if (GetPositionAsTimeSpan() >= clip.OutPoint)
                        break;
                    clip.InPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.BothFilled:
                    clip.InPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    break;
                case State.ForceOut:
                    state = State.Empty;
                    break;
            }

            SetUiState();
        }








        private void outButton_Click(object sender, EventArgs e)
        {
            switch (state)
            {
                // Empty moves to ForceOut so the out point can be set first. InFilled sets it only
                // after the in point. Clearing an existing out point also arms it again.
                case State.Empty:
                    state = State.ForceOut;
                    break;
                case State.InFilled:
                    if (GetPositionAsTimeSpan() <= clip.InPoint)
                        break;
                    clip.OutPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
                // Both points are now null, so SetUiState keeps ForceOut and the out point stays
                // armed.
                case State.OutFilled:
                    clip.OutPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    state = State.ForceOut;
                    break;
                // The in point remains, so SetUiState turns this ForceOut into InFilled, with the
                // out button lit as armed.
                case State.BothFilled:
                    clip.OutPoint = null;
                    OnClipChanged(EventArgs.Empty);
                    state = State.ForceOut;
                    break;
                case State.ForceOut:
                    // ForceOut exists only while both points are null, so no ordering check is
                    // needed here.
                    clip.OutPoint = GetPositionAsTimeSpan();
                    OnClipChanged(EventArgs.Empty);
                    break;
            }

            SetUiState();
        }







        /// <summary>
        /// Raised after each point change made from the buttons or a timeline click.
        /// </summary>
        protected virtual void OnClipChanged(EventArgs e)
        {
            ClipChanged?.Invoke(this, e);
        }


        public event EventHandler ClipChanged;




        /// <summary>
        /// Steps one frame, then redraws the cursor and label from the player's new time.
        /// </summary>
        private void nextFrameButton_Click(object sender, EventArgs e)
        {
            player.NextFrame();
            cursorTime = player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
        }

        /// <summary>
        /// Seeks to the in point when one is set, then redraws and pauses. The seek is skipped if
        /// another seek started within the last 40 ms.
        /// </summary>
        private void gotoInButton_Click(object sender, EventArgs e)
        {
            if (clip.InPoint != null)
                SetPlayerPosition(clip.InPoint.Value);

            cursorTime = player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
            player.SetPause(true);
        }

        private void gotoOutButton_Click(object sender, EventArgs e)
        {
            if (clip.OutPoint != null)
                SetPlayerPosition(clip.OutPoint.Value);

            cursorTime = player.Time;
            DrawVideoTimeline();
            UpdateCursorPositionLabel();
            player.SetPause(true);
        }

        #endregion

        /// <summary>
        /// Opens the edit dialog for the loaded clip. If the dialog asks for deletion, the clip is
        /// removed from its parent list and the list is saved.
        /// </summary>
        private void nameLabel_Click(object sender, EventArgs e)
        {
            using (var form = new FormEditClip(clip))
            {
                form.ShowDialog();
                if (form.DeleteClip)
                {
                    clip.Parent.Remove(clip);
                    clip.Parent.WriteToDisk();
                }
            }
        }

        /// <summary>
        /// Editing modes. The first four mirror which points are set, while ForceOut arms the out
        /// point when neither is set.
        /// </summary>
        private enum State
        {
            Empty,
            InFilled,
            OutFilled,
            BothFilled,
            ForceOut
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Panel timelinePanel;
        private LibVLCSharp.WinForms.VideoView videoView1;
        private Label cursorPositionLabel;
        private Label inLabel;
        private Button clearButton;
        private Button inButton;
        private Button outButton;
        private Label outLabel;
        private Button playButton;
        private Button nextFrameButton;
        private Button gotoOutButton;
        private Button gotoInButton;
        private Panel headerPanel;
        private Label orderLabel;
        private Label nameLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The Tag on inLabel and outLabel supplies the In and Out prefixes that
        /// SetUiState writes into their text.
        /// </summary>
        private void InitializeComponent()
        {
            this.timelinePanel = new Panel();
            this.videoView1 = new LibVLCSharp.WinForms.VideoView();
            this.cursorPositionLabel = new Label();
            this.inLabel = new Label();
            this.clearButton = new Button();
            this.inButton = new Button();
            this.outButton = new Button();
            this.outLabel = new Label();
            this.playButton = new Button();
            this.nextFrameButton = new Button();
            this.gotoOutButton = new Button();
            this.gotoInButton = new Button();
            this.headerPanel = new Panel();
            this.nameLabel = new Label();
            this.orderLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).BeginInit();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // timelinePanel
            // 
            this.timelinePanel.BackColor = Color.FromArgb(47, 47, 47);
            this.timelinePanel.Enabled = false;
            this.timelinePanel.Location = new Point(8, 321);
            this.timelinePanel.Name = "timelinePanel";
            this.timelinePanel.Size = new Size(512, 37);
            this.timelinePanel.TabIndex = 1;
            this.timelinePanel.MouseClick += new MouseEventHandler(this.timelinePanel_MouseClick);
            this.timelinePanel.MouseMove += new MouseEventHandler(this.timelinePanel_MouseMove);
            // 
            // videoView1
            // 
            this.videoView1.BackColor = Color.Black;
            this.videoView1.Location = new Point(8, 33);
            this.videoView1.MediaPlayer = null;
            this.videoView1.Name = "videoView1";
            this.videoView1.Size = new Size(512, 288);
            this.videoView1.TabIndex = 2;
            this.videoView1.Text = "videoView1";
            // 
            // cursorPositionLabel
            // 
            this.cursorPositionLabel.AutoSize = true;
            this.cursorPositionLabel.Font = new Font("Segoe UI", 9.75F);
            this.cursorPositionLabel.ForeColor = Color.White;
            this.cursorPositionLabel.Location = new Point(86, 372);
            this.cursorPositionLabel.Name = "cursorPositionLabel";
            this.cursorPositionLabel.Size = new Size(63, 17);
            this.cursorPositionLabel.TabIndex = 3;
            this.cursorPositionLabel.Text = "00:00.000";
            // 
            // inLabel
            // 
            this.inLabel.AutoSize = true;
            this.inLabel.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.inLabel.ForeColor = Color.White;
            this.inLabel.Location = new Point(440, 362);
            this.inLabel.Name = "inLabel";
            this.inLabel.Size = new Size(80, 17);
            this.inLabel.TabIndex = 4;
            this.inLabel.Tag = "In";
            this.inLabel.Text = "In: 00:00.000";
            this.inLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // clearButton
            // 
            this.clearButton.BackColor = Color.FromArgb(88, 87, 88);
            this.clearButton.Enabled = false;
            this.clearButton.FlatAppearance.BorderSize = 0;
            this.clearButton.FlatStyle = FlatStyle.Flat;
            this.clearButton.Font = new Font("Segoe UI", 8.25F);
            this.clearButton.ForeColor = Color.White;
            this.clearButton.Location = new Point(8, 366);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new Size(60, 32);
            this.clearButton.TabIndex = 15;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = false;
            this.clearButton.Click += new EventHandler(this.clearButton_Click);
            // 
            // inButton
            // 
            this.inButton.BackColor = Color.FromArgb(88, 87, 88);
            this.inButton.Enabled = false;
            this.inButton.FlatAppearance.BorderSize = 0;
            this.inButton.FlatStyle = FlatStyle.Flat;
            this.inButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.inButton.ForeColor = Color.White;
            this.inButton.Location = new Point(209, 364);
            this.inButton.Name = "inButton";
            this.inButton.Size = new Size(35, 32);
            this.inButton.TabIndex = 16;
            this.inButton.Tag = "In";
            this.inButton.Text = "]";
            this.inButton.UseVisualStyleBackColor = false;
            this.inButton.Click += new EventHandler(this.inButton_Click);
            // 
            // outButton
            // 
            this.outButton.BackColor = Color.FromArgb(88, 87, 88);
            this.outButton.Enabled = false;
            this.outButton.FlatAppearance.BorderSize = 0;
            this.outButton.FlatStyle = FlatStyle.Flat;
            this.outButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.outButton.ForeColor = Color.White;
            this.outButton.Location = new Point(332, 364);
            this.outButton.Name = "outButton";
            this.outButton.Size = new Size(35, 32);
            this.outButton.TabIndex = 18;
            this.outButton.Tag = "Out";
            this.outButton.Text = "[";
            this.outButton.UseVisualStyleBackColor = false;
            this.outButton.Click += new EventHandler(this.outButton_Click);
            // 
            // outLabel
            // 
            this.outLabel.AutoSize = true;
            this.outLabel.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.outLabel.ForeColor = Color.White;
            this.outLabel.Location = new Point(429, 379);
            this.outLabel.Name = "outLabel";
            this.outLabel.Size = new Size(91, 17);
            this.outLabel.TabIndex = 4;
            this.outLabel.Tag = "Out";
            this.outLabel.Text = "Out: 00:00.000";
            this.outLabel.TextAlign = ContentAlignment.TopRight;
            // 
            // playButton
            // 
            this.playButton.BackColor = Color.FromArgb(88, 87, 88);
            this.playButton.Enabled = false;
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatStyle = FlatStyle.Flat;
            this.playButton.Font = new Font("Segoe UI", 8.25F);
            this.playButton.ForeColor = Color.White;
            this.playButton.Location = new Point(250, 364);
            this.playButton.Name = "playButton";
            this.playButton.Size = new Size(35, 32);
            this.playButton.TabIndex = 20;
            this.playButton.Text = "▶\uFE0F";
            this.playButton.UseVisualStyleBackColor = false;
            this.playButton.Click += new EventHandler(this.playButton_Click);
            // 
            // nextFrameButton
            // 
            this.nextFrameButton.BackColor = Color.FromArgb(88, 87, 88);
            this.nextFrameButton.Enabled = false;
            this.nextFrameButton.FlatAppearance.BorderSize = 0;
            this.nextFrameButton.FlatStyle = FlatStyle.Flat;
            this.nextFrameButton.Font = new Font("Segoe UI", 8.25F);
            this.nextFrameButton.ForeColor = Color.White;
            this.nextFrameButton.Location = new Point(291, 364);
            this.nextFrameButton.Name = "nextFrameButton";
            this.nextFrameButton.Size = new Size(35, 32);
            this.nextFrameButton.TabIndex = 21;
            this.nextFrameButton.Text = "I▶\uFE0F";
            this.nextFrameButton.UseVisualStyleBackColor = false;
            this.nextFrameButton.Click += new EventHandler(this.nextFrameButton_Click);
            // 
            // gotoOutButton
            // 
            this.gotoOutButton.BackColor = Color.FromArgb(88, 87, 88);
            this.gotoOutButton.Enabled = false;
            this.gotoOutButton.FlatAppearance.BorderSize = 0;
            this.gotoOutButton.FlatStyle = FlatStyle.Flat;
            this.gotoOutButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gotoOutButton.ForeColor = Color.White;
            this.gotoOutButton.Location = new Point(373, 364);
            this.gotoOutButton.Name = "gotoOutButton";
            this.gotoOutButton.Size = new Size(35, 32);
            this.gotoOutButton.TabIndex = 22;
            this.gotoOutButton.Tag = "In";
            this.gotoOutButton.Text = "›[";
            this.gotoOutButton.UseVisualStyleBackColor = false;
            this.gotoOutButton.Click += new EventHandler(this.gotoOutButton_Click);
            // 
            // gotoInButton
            // 
            this.gotoInButton.BackColor = Color.FromArgb(88, 87, 88);
            this.gotoInButton.Enabled = false;
            this.gotoInButton.FlatAppearance.BorderSize = 0;
            this.gotoInButton.FlatStyle = FlatStyle.Flat;
            this.gotoInButton.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gotoInButton.ForeColor = Color.White;
            this.gotoInButton.Location = new Point(168, 364);
            this.gotoInButton.Name = "gotoInButton";
            this.gotoInButton.Size = new Size(35, 32);
            this.gotoInButton.TabIndex = 23;
            this.gotoInButton.Tag = "In";
            this.gotoInButton.Text = "]‹";
            this.gotoInButton.UseVisualStyleBackColor = false;
            this.gotoInButton.Click += new EventHandler(this.gotoInButton_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.nameLabel);
            this.headerPanel.Controls.Add(this.orderLabel);
            this.headerPanel.Location = new Point(8, 3);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(512, 30);
            this.headerPanel.TabIndex = 24;
            // 
            // nameLabel
            // 
            this.nameLabel.BackColor = Color.DarkOrchid;
            this.nameLabel.Dock = DockStyle.Fill;
            this.nameLabel.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.nameLabel.ForeColor = Color.White;
            this.nameLabel.Location = new Point(34, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(478, 30);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "<No clip loaded>";
            this.nameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.nameLabel.Click += new EventHandler(this.nameLabel_Click);
            // 
            // orderLabel
            // 
            this.orderLabel.BackColor = Color.Indigo;
            this.orderLabel.Dock = DockStyle.Left;
            this.orderLabel.Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.orderLabel.ForeColor = Color.White;
            this.orderLabel.Location = new Point(0, 0);
            this.orderLabel.Name = "orderLabel";
            this.orderLabel.Size = new Size(34, 30);
            this.orderLabel.TabIndex = 0;
            this.orderLabel.Text = "#";
            this.orderLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ClipEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.gotoInButton);
            this.Controls.Add(this.gotoOutButton);
            this.Controls.Add(this.outLabel);
            this.Controls.Add(this.inLabel);
            this.Controls.Add(this.nextFrameButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.outButton);
            this.Controls.Add(this.inButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.cursorPositionLabel);
            this.Controls.Add(this.videoView1);
            this.Controls.Add(this.timelinePanel);
            this.Margin = new Padding(0);
            this.Name = "ClipEditor";
            this.Size = new Size(528, 404);
            ((System.ComponentModel.ISupportInitialize)(this.videoView1)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
