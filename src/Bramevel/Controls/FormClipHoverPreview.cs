/*
 * A borderless popup, kept out of the taskbar, that plays a muted preview of a clip's video after
 * the pointer has rested for a short delay. QueuePlayback records the clip and popup position and
 * restarts a 350 ms timer. The timer's tick calls Play, which shows the form and swaps in new
 * media for the clip's file path. Stop cancels any pending tick, hides the form, stops playback
 * and disposes the media. The caller supplies the LibVLC instance, while the form creates and
 * disposes the player and timer itself.
 */
using System.Windows.Forms;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;

namespace Bramevel.Controls;

public class FormClipHoverPreview : Form
{
    /// <summary>
    /// Delay in milliseconds between QueuePlayback and Play.
    /// </summary>
    private Timer hoverDelayTimer = new Timer{Interval = 350};
    private Panel backgroundPanel = new Panel { BackColor = System.Drawing.Color.RoyalBlue };
    private LibVLC vlc;
    private MediaPlayer player;
    public ClipView? Clip;
    public FormClipHoverPreview(LibVLC vlc)
    {
        StartPosition = FormStartPosition.Manual;
        FormBorderStyle = FormBorderStyle.None;
        ShowInTaskbar = false;
        Size = new System.Drawing.Size(328, 188);
        ControlBox = false;

        this.vlc = vlc;
        player = new MediaPlayer(vlc)
        {
            EnableHardwareDecoding = true
        };
        // The panel fills the form while the video view is inset 4 px per side (320x180 inside
        // 328x188), leaving a blue border.
        backgroundPanel.Size = Size;
        Controls.Add(backgroundPanel);
        var videoView = new VideoView
        {
            Size = new System.Drawing.Size(Size.Width - 8, Size.Height - 8),
            Location = new System.Drawing.Point(4, 4),
            Margin = new Padding(0, 0, 0, 0)
        };
        videoView.MediaPlayer = player;
        Controls.Add(videoView);
        // The panel was added first, so the video must be raised to draw over it.
        videoView.BringToFront();
        hoverDelayTimer.Tick += (_, _) =>
        {
            Play();
        };
    }

    public void QueuePlayback(ClipView clip, System.Drawing.Point location)
    {
        if(clip == null) return;
        if(player is null) return;
        // Stopping before Start restarts the whole delay, so moving quickly across clips previews
        // only the last one hovered.
        hoverDelayTimer.Stop();
        this.Clip = clip;
        Location = location;
        hoverDelayTimer.Start();
    }

    public void Play()
    {
        hoverDelayTimer.Stop();
        Show();
        if(Clip is null) return;
        // The previous clip's media is released before being replaced.
        if (player.Media != null)
            player.Media.Dispose();
        player.Media = new Media(vlc, Clip.Clip.FullPath);

        player.Media.AddOption(":no-audio");
        player.Media.Parse(MediaParseOptions.ParseLocal);
        player.Play();
    }

    public void Stop()
    {
        if (player is null) return;
        hoverDelayTimer.Stop();
        Hide();
        // The player is stopped whenever it has media, since its state still reads the old one
        // while it opens or buffers; then the media is disposed.
        if (player.Media != null)
            player.Stop();

        if (player.Media != null)
            player.Media.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            hoverDelayTimer.Dispose();
            player.Dispose();
        }
        base.Dispose(disposing);
    }
}
