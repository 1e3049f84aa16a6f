/*
 * A tool window sized 1920x1080 that shows the shared controller's player filling the form. The
 * form can be dragged by its video area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bramevel.Types;
using LibVLCSharp.WinForms;
using TelbeRia;

namespace Bramevel.Controls;

public sealed class ProjectorForm : Form
{
    private readonly DragEnabler _dragEnabler = new();

    public ProjectorForm(MediaPlayerController player)
    {
        Size = new Size(1920, 1080);
        Text = "Bramevel Projector";
        Padding = new Padding(0);
        FormBorderStyle = FormBorderStyle.SizableToolWindow;

        var videoView = new VideoView
        {
            MediaPlayer = player.Player,
            Margin = new Padding(0),
            Dock = DockStyle.Fill
        };
        Controls.Add(videoView);

        _dragEnabler.EnableDragging(this, videoView);

        this.Events()
            .FormClosing
            .Subscribe(e =>
            {
                player.Stop();
                Hide();
                // Cancelling the close and hiding instead keeps this window and its video view
                // reusable; playback is stopped so nothing runs while hidden.
                e.Cancel = true;
            });
    }
}
