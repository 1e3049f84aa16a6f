// A small stand-in for the NuGet package LibVLCSharp.WinForms, which is not served here: a
// control that hands its window to the player, XWindow on Linux and Hwnd on Windows.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WinForms
{
    public class VideoView : Control, ISupportInitialize
    {
        private MediaPlayer _mediaPlayer;

        public MediaPlayer MediaPlayer
        {
            get => _mediaPlayer;
            set
            {
                if (_mediaPlayer == value) return;
                Detach();
                _mediaPlayer = value;
                Attach();
            }
        }

        public void BeginInit() { }

        public void EndInit() => Attach();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Attach();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Detach();
            base.OnHandleDestroyed(e);
        }

        private void Attach()
        {
            if (_mediaPlayer == null || !IsHandleCreated) return;
            if (Environment.OSVersion.Platform == PlatformID.Unix) _mediaPlayer.XWindow = (uint)Handle;
            else _mediaPlayer.Hwnd = Handle;
        }

        private void Detach()
        {
            if (_mediaPlayer == null) return;
            if (Environment.OSVersion.Platform == PlatformID.Unix) _mediaPlayer.XWindow = 0;
            else _mediaPlayer.Hwnd = IntPtr.Zero;
        }
    }
}
