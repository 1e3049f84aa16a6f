/*
 * Drives PlaybackHandler and the players under it with placeholder and generated media. Each test
 * gets a handler whose args turn off the OBS end buffer and turn on NDI output, with a switcher
 * never connected to OBS; tests change _args before or while playing. EncodedSequence writes
 * placeholder text where the sequence's path points and marks it encoded, so the countdown runs on
 * Duration alone. Other tests play a generated clip through MediaPlayerController, redraw the
 * playback strip, encode and play a playlist through Form1, and close the projector window.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Windows.Forms;
using Bramevel.Controls;
using Bramevel.Types;
using LibVLCSharp.Shared;
using Xunit;

namespace Bramevel.Tests;

public class PlaybackTests : InTempFolder
{
    private readonly PlaybackArgs _args = new() { ObsEndBufferEnabled = false, NdiOutputEnabled = true };
    private readonly PlaybackHandler _handler;

    public PlaybackTests()
    {
        Core.Initialize();
        _handler = new PlaybackHandler(_args, new ObsSceneSwitcher(new ObsWebsocketArgs()));
    }

    /// <summary>An encoded sequence whose file lies where Sequence.Uri points.</summary>
    private static Sequence EncodedSequence(TimeSpan duration)
    {
        // A fresh Guid name keeps each test's sequence file apart, and its folder is created
        // first.
        var sequence = new Sequence { FileName = Guid.NewGuid() + ".mkv" };
        Directory.CreateDirectory(Path.GetDirectoryName(sequence.Path));
        File.WriteAllText(sequence.Path, "video");
        sequence.Encoded = true;
        sequence.Duration = duration;
        return sequence;
    }

    [Fact]
    public void PlayingAPlaylistCopiesItsFileAndCountsDownToStop()
    {
        // With file output on, starting copies the sequence file to output/playlist1.mkv.
        _args.FileOutputEnabled = true;
        var playlist = new PlaylistOutput(1);
        playlist.LoadSequence(EncodedSequence(TimeSpan.FromMilliseconds(300)));
        var ended = new ManualResetEventSlim();
        _handler.PlaybackEnded.Subscribe(_ => ended.Set());

        _handler.Start(playlist);

        Assert.True(_handler.PlaybackActive);
        Assert.Equal(File.ReadAllText(playlist.Sequence.Path), File.ReadAllText("output/playlist1.mkv"));
        // The 300 ms countdown ends playback and raises PlaybackEnded within 5 s.
        Assert.True(ended.Wait(5000));
        Assert.False(_handler.PlaybackActive);
        File.Delete(playlist.Sequence.Path);
    }

    [Fact]
    public void SequenceThatIsNotEncodedDoesNotPlay()
    {
        var sequence = EncodedSequence(TimeSpan.FromSeconds(5));
        // The same file, but not encoded, so Start leaves playback off.
        sequence.Encoded = false;

        _handler.Start(sequence);

        Assert.False(_handler.PlaybackActive);
        File.Delete(sequence.Path);
    }

    [Fact]
    public void SequenceStartedDuringTheEndBufferKeepsPlaying()
    {
        // A 300 ms end buffer follows the stop, and the second start falls inside it.
        _args.ObsEndBufferEnabled = true;
        _args.ObsEndBufferDuration = 300;
        _handler.Start(EncodedSequence(TimeSpan.FromSeconds(5)));
        _handler.Stop();

        _handler.Start(EncodedSequence(TimeSpan.FromSeconds(5)));
        // 600 ms outlasts the 300 ms buffer, so the buffer's end must not stop the second
        // sequence's NDI player.
        Thread.Sleep(600);

        Assert.True(Field<MediaPlayerController>(_handler, "_ndi").PlaybackActive);
    }

    [Fact]
    public void PauseHoldsTheCountdownUntilResumed()
    {
        _handler.Start(EncodedSequence(TimeSpan.FromMilliseconds(300)));

        // The first Pause pauses and the second resumes; a 300 ms sequence is still active after
        // 600 ms paused.
        _handler.Pause();
        Thread.Sleep(600);
        Assert.True(_handler.PlaybackActive);

        _handler.Pause();
        Assert.True(SpinWait.SpinUntil(() => !_handler.PlaybackActive, 5000));
    }

    [Fact]
    public void ClipPlaysFromItsStartPosition()
    {
        // Dummy video and audio outputs let LibVLC play without a window or a sound device.
        var controller = new MediaPlayerController(new LibVLC("--vout=vdummy", "--aout=adummy"), new PlaybackActions());

        controller.Play((Video("start.mp4", "-f lavfi -i testsrc=duration=4:size=64x36"), TimeSpan.FromSeconds(2)));

        Assert.True(SpinWait.SpinUntil(() => controller.Player.Time > 0, 5000));
        // Starting at 2 s, the first nonzero time lies between 1.5 s and the 4 s end.
        Assert.InRange(controller.Player.Time, 1500, 4000);
    }

    [Fact]
    public void ProgressRedrawLeavesTheStripsFont()
    {
        var module = new PlaybackModule(_handler, new SceneSelectorFactory(new ObsSceneSwitcher(new ObsWebsocketArgs())));
        var font = module.Font;

        // One tick redraws the progress, and the module must keep the very same Font object.
        _handler.Ticked.OnNext(Unit.Default);

        Assert.Same(font, module.Font);
    }

    [Fact]
    public void PlaylistWithAutomaticPlaybackPlaysOnceEncoded()
    {
        using var form = new Form1();
        var playlist = Field<OutputList<PlaylistOutput>>(form, "playlists").ActiveOutput;
        var source = Video("auto.mp4", "-f lavfi -i testsrc=duration=1:size=64x36 -f lavfi -i sine=duration=1");
        var clip = new Clip { Id = Guid.NewGuid(), FileLocation = FileLocation.External, FullPath = source, Duration = TimeSpan.FromSeconds(1) };
        // Automatic playback should start once ProcessQueue has encoded the sequence.
        playlist.AutomaticPlayback = true;
        playlist.QueueClip(clip);

        playlist.ProcessQueue();
        EditorTests.Until(() => Field<PlaybackHandler>(form, "playbackHandler").PlaybackActive);

        Assert.True(playlist.Sequence.Encoded);
    }

    [Fact]
    public void ClosingTheProjectorHidesItAndTurnsItOff()
    {
        // Turning projector output on opens a ProjectorForm once messages run.
        _args.ProjectorOutputEnabled = true;
        Application.DoEvents();
        var projector = Application.OpenForms.OfType<ProjectorForm>().Last();
        Assert.True(projector.Visible);

        projector.Close();

        // Closing hides the projector rather than disposing it, and switches the setting off.
        Assert.False(projector.IsDisposed || projector.Visible);
        Assert.False(_args.ProjectorOutputEnabled);
    }
}
