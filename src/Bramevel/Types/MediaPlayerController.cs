using System;
using System.Reactive.Linq;
using LibVLCSharp.Shared;
using Path = System.IO.Path;

namespace Bramevel.Types;

public class MediaPlayerController
{
    private readonly LibVLC _vlc;
    private readonly MediaPlayer _player;
    public bool Enabled;

    public MediaPlayerController(LibVLC vlc, PlaybackActions playback)
    {
        _vlc = vlc;
        // Hardware decoding is turned off for every clip played through this player.
        _player = new MediaPlayer(_vlc) { EnableHardwareDecoding = false };
        // Start requests are ignored while Enabled is false. Stop and pause requests only act
        // while a clip is marked active.
        playback.Started.Where(_ => Enabled).Subscribe(Play);
        playback.Stopped.Where(_ => PlaybackActive).Subscribe(_ => Stop());
        playback.Paused.Where(_ => PlaybackActive).Subscribe(_ => Pause());
        playback.Slowed.Subscribe(_ => SlowPlayback());
        playback.Hastened.Subscribe(_ => HastenPlayback());
    }

    public MediaPlayer Player => _player;
    public bool PlaybackActive { get; private set; }

    public void Play(Uri fileUri)
    {
        // The player holds its own reference to the media, which it lets go for the next clip;
        // this one is released when Play returns.
        using var media = new Media(_vlc, fileUri);
        _player.Media = media;
        media.Parse(MediaParseOptions.ParseLocal);
        PlaybackActive = true;
        _player.Play();
    }

    /// <summary>
    /// Relative paths are resolved against the current working directory. The start position is
    /// handed to the media as its start time, since a seek before playback starts is ignored.
    /// </summary>
    public void Play((string path, TimeSpan start) tuple)
    {
        using var media = new Media(_vlc, new Uri(Path.GetFullPath(tuple.path)));
        _player.Media = media;
        PlaybackActive = true;
        media.Parse(MediaParseOptions.ParseLocal);
        media.AddOption(FormattableString.Invariant($":start-time={tuple.start.TotalSeconds}"));
        _player.Play();
    }

    /// <summary>
    /// Stopping pauses instead of stopping the player, so the last frame stays loaded. Calling
    /// Pause while paused would resume, which is why it checks IsPlaying first.
    /// </summary>
    public void Stop()
    {
        if (_player.IsPlaying) _player.Pause();
        PlaybackActive = false;
    }

    public void Pause()
    {
        _player.Pause();
    }

    /// <summary>
    /// Each step changes the rate by 0.1 from the current value, for example 1.0 → 0.9 → 0.8. There
    /// is no lower or upper limit.
    /// </summary>
    public void SlowPlayback()
    {
        _player.SetRate(_player.Rate - 0.1f);
    }

    public void HastenPlayback()
    {
        _player.SetRate(_player.Rate + 0.1f);
    }
}
