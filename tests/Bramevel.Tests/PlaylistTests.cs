/*
 * Exercises playlist outputs end to end: the WinForms panels that mirror a playlist's sequence,
 * the sequence's Saved and Encoded flags, saving settings and sequences to disk and loading them
 * back, and real encodes run through ffmpeg. Each test builds its own PlaylistOutput, sequences
 * and clips, so the only state tests share is the per-instance working folder set up by
 * InTempFolder. Encode tests first create their source media with Video. They then enable an
 * OutputProcessor and block on Process inside Task.Run. Last, they read the output back with the
 * Probe helper, which uses ffprobe, and the MaxVolume helper, which uses ffmpeg's volumedetect
 * filter.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bramevel.Controls.OutputModule;
using Bramevel.Controls.SequenceLibraryModule;
using Bramevel.Types;
using Xunit;

namespace Bramevel.Tests;

/// <summary>
/// Each test instance gets its own empty working folder from the base class, so the relative
/// "sequences" and "clips" paths below land there.
/// </summary>
public class PlaylistTests : InTempFolder
{
    /// <summary>
    /// Builds a clip with a fresh Id whose CustomName carries its length, so NewClip(8) is named c8
    /// and lasts 8 s; tests follow order by the name and check totals by the duration.
    /// </summary>
    private static Clip NewClip(int seconds) => new() { Id = Guid.NewGuid(), CustomName = "c" + seconds, Duration = TimeSpan.FromSeconds(seconds) };

    /// <summary>
    /// The panels take a scene selector factory as a constructor argument, so one is built here
    /// from default websocket arguments.
    /// </summary>
    private static SceneSelectorFactory Scenes() => new(new ObsSceneSwitcher(new ObsWebsocketArgs()));

    /// <summary>
    /// Joins the text of the panel's direct Label children with "|", so adjacent labels read as one
    /// string such as "2 items|~00:13" and a single Contains checks a count and a total together.
    /// </summary>
    private static string Texts(Control panel) => string.Join("|", panel.Controls.OfType<Label>().Select(x => x.Text));

    [Fact]
    public void PanelFollowsItsSequence()
    {
        var sequences = new SequenceList();
        var playlist = new PlaylistOutput(1);
        playlist.LoadSequence(sequences.CreateSequence());
        // The panel is built after the sequence is loaded, and the rows and encode button are
        // looked up once; the asserts below show those same controls updating in place as the
        // sequence changes.
        var panel = new PlaylistPanel(playlist, Scenes());
        var rows = panel.Controls.OfType<PlaylistSequencePanel>().Single();
        var encode = panel.Controls.OfType<OutputProcessButton>().Single();

        playlist.QueueClip(NewClip(8));
        playlist.QueueClip(NewClip(5));
        // Moving index 1 to index 0 puts the 5 s clip first, so the rows must reorder to c5, c8.
        playlist.Sequence.Items.Move(1, 0);
        Assert.Equal(new[] { "c5", "c8" }, rows.Controls.Cast<SequenceItemViewPanel>().Select(x => x.SequenceItem.Clip.CustomName));
        // The total shown is 8 s + 5 s, that is ~00:13.
        Assert.Contains("2 items|~00:13", Texts(panel));
        Assert.True(encode.Enabled);

        // Marking the sequence saved must leave the rows enabled for editing.
        playlist.Sequence.Saved = true;
        Assert.True(rows.Enabled);
        // Removing the first item (c5) leaves c8, so the label turns singular, "1 item", and the
        // total drops to ~00:08.
        playlist.Sequence.Remove(playlist.Sequence.Items[0]);
        Assert.Contains("1 item|~00:08", Texts(panel));
        // Clearing empties the rows; the total then loses its ~ and reads 00:00, and the encode
        // button turns off.
        playlist.Sequence.Clear();
        Assert.Empty(rows.Controls);
        Assert.Contains("0 items|00:00", Texts(panel));
        Assert.False(encode.Enabled);

        playlist.LoadSequence(sequences.CreateSequence());
        // Loading a second sequence from the same list must swap the name in the
        // RalleRa.ClickInTextBox label to that sequence's default name.
        Assert.Equal("Sequence 2", panel.Controls.OfType<RalleRa.ClickInTextBox>().Single().Controls.OfType<Label>().Single().Text);
    }

    [Fact]
    public void FileDraggedOverARowLeavesTheOrder()
    {
        var playlist = new PlaylistOutput(1);
        playlist.QueueClip(NewClip(8));
        playlist.QueueClip(NewClip(5));
        var rows = new PlaylistSequencePanel(playlist.Sequence);
        // The rows panel is loaded with the sequence explicitly before its rows are read.
        rows.LoadSequence(playlist.Sequence);
        var name = rows.Controls.Cast<SequenceItemViewPanel>().Last().Controls.OfType<Label>().First();
        // A file-drop payload, not a row being dragged.
        var file = new DataObject(DataFormats.FileDrop, new[] { "clip.mp4" });

        // OnDragEnter is protected, so reflection calls it on the last row's name label to act out
        // a file drag reaching that row; the order must stay c8, c5.
        typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(name, new object[] { new DragEventArgs(file, 0, 0, 0, DragDropEffects.All, DragDropEffects.None) });
        Assert.Equal("c8", playlist.Sequence.Items[0].Clip.CustomName);
    }

    [Fact]
    public void ItemWithoutATrimSetShowsNoneChosen()
    {
        var clip = NewClip(8);
        // The clip has a trim set, but the item is created without one chosen.
        clip.TrimSets.Add(new TrimSet());
        var row = new SequenceItemViewPanel(new SequenceItem(clip, new OutputArgs()));

        Assert.Null(row.SequenceItem.SelectedTrimSet);
        // With no trim set chosen, the drop-down shows only the ✂ glyph.
        Assert.Equal("✂", row.Controls.OfType<QuaroNix.WinForms.ReactiveDropDown<TrimSet>>().Single().Text);
    }

    [Fact]
    public void ItemSettingsClearEncoded()
    {
        var playlist = new PlaylistOutput(1);
        playlist.QueueClip(NewClip(8));
        var item = playlist.Sequence.Items[0];

        // Encoded is set again before each change so that each assertion shows that one argument
        // alone clears it: first Mute, then Crossfade.
        playlist.Sequence.Encoded = true;
        item.Args.Mute = true;
        Assert.False(playlist.Sequence.Encoded);

        playlist.Sequence.Encoded = true;
        item.Args.Crossfade = "fade";
        Assert.False(playlist.Sequence.Encoded);
    }

    [Fact]
    public void QueuedItemsCopyThePlaylistArgs()
    {
        var playlist = new PlaylistOutput(1);
        playlist.Args.Slow = true;
        playlist.Args.SlowSpeed = "50%";
        playlist.QueueClip(NewClip(8));
        // Slow is switched off on the playlist after queueing, yet the item keeps it, so the item
        // holds its own copy of the args.
        playlist.Args.Slow = false;

        var item = playlist.Sequence.Items[0];
        Assert.True(item.Args.Slow);
        // At 50 % speed the 8 s clip plays for 16 s, so the item's Duration follows its own args.
        Assert.Equal(TimeSpan.FromSeconds(16), item.Duration);
    }

    [Fact]
    public void SwitchingFromAHotkeyThreadShowsThatPanel()
    {
        var sequences = new SequenceList();
        var playlists = new OutputList<PlaylistOutput>(new[] { new PlaylistOutput(1), new PlaylistOutput(2) });
        foreach (var playlist in playlists) playlist.LoadSequence(sequences.CreateSequence());
        var module = new PlaylistModule(playlists, Scenes());
        using var form = new Form();
        form.Controls.Add(module);
        form.Show();
        // Sets a known active playlist before the switch, so the expected target of SetNextActive
        // is fixed.
        playlists.SetActive(1);

        // SetNextActive runs on a plain thread, as from a global hotkey; Join waits for it, and
        // then DoEvents runs whatever UI work it posted.
        var hotkeyThread = new Thread(playlists.SetNextActive);
        hotkeyThread.Start();
        hotkeyThread.Join();
        Application.DoEvents();

        // Exactly one panel may be visible; it must belong to the second playlist and be usable
        // from this thread without Invoke.
        var shown = module.Controls.OfType<PlaylistPanel>().Single(x => x.Visible);
        Assert.Equal(playlists[1].Id, shown.OutputId);
        Assert.False(shown.InvokeRequired);
    }

    [Fact]
    public void SavedSequenceIsKeptAndActiveOnesReloadAfterRestart()
    {
        Directory.CreateDirectory("sequences");
        var clip = NewClip(8);
        var clips = new ClipList { clip };
        var settings = Settings.LoadStatic();
        // Builds the state to persist: one playlist whose active sequence holds the clip, a second
        // sequence marked Saved, and a third that is neither.
        settings.Outputs.Add(new PlaylistOutput(1));
        var sequences = new SequenceList();
        var playlist = settings.Outputs[0];
        playlist.LoadSequence(sequences.CreateSequence());
        playlist.QueueClip(clip);
        var saved = sequences.CreateSequence();
        saved.Saved = true;
        // This third sequence is neither saved nor active, and it must not come back after the
        // reload.
        sequences.CreateSequence();
        settings.WriteToDisk();
        sequences.WriteToDisk();

        // The reload uses only fresh objects; the clip list passed to TryLoadFromDisk lets loaded
        // items resolve to the same Clip instance.
        var outputs = Settings.LoadStatic().Outputs;
        var loaded = new SequenceList();
        loaded.TryLoadFromDisk(clips, outputs);
        outputs[0].LoadSequence(loaded.GetSequence(outputs[0].ActiveSequenceId));

        // Only the playlist's active sequence and the saved one come back, in that order.
        Assert.Equal(new[] { playlist.Sequence.Id, saved.Id }, loaded.Select(x => x.Id));
        Assert.Same(clip, outputs[0].Sequence.Items.Single().Clip);
    }

    /// <remarks>
    /// Async tests wait inside Task.Run: xunit goes on with later tests on the thread where an
    /// await resumes, while Mono's WinForms posts stay on the thread that made the first control.
    /// </remarks>
    [Fact]
    public void EncodeCutsATrimPastOneMinuteWithThePlaylistArgs()
    {
        Directory.CreateDirectory("sequences");
        // A 63 s source with video and audio, so the 59 s to 61 s trim below crosses the
        // one-minute mark.
        var source = Video("long.mp4", "-f lavfi -i testsrc=size=64x36:rate=5:duration=63 -f lavfi -i sine=duration=63 -shortest");
        var clip = new Clip { Id = Guid.NewGuid(), FileLocation = FileLocation.External, FullPath = source, Duration = TimeSpan.FromSeconds(63) };
        clip.TrimSets.Add(new TrimSet { InPoint = TimeSpan.FromSeconds(59), OutPoint = TimeSpan.FromSeconds(61) });
        var playlist = new PlaylistOutput(1);
        playlist.LoadSequence(new Sequence());
        playlist.QueueClip(clip);
        // Mute is set on the playlist only after the clip has been queued.
        playlist.Args.Mute = true;
        var processor = new OutputProcessor(new EncoderArgs());
        processor.Enable();

        // Process runs inside Task.Run and is blocked on with Result, as the remarks above
        // explain; its bool result must be true.
        Assert.True(Task.Run(() => processor.Process(playlist.Sequence, true)).Result);

        Assert.True(playlist.Sequence.Encoded);
        // Streams, then the duration: the playlist's mute leaves only the video.
        var probe = Probe("sequences/" + playlist.Sequence.FileName);
        Assert.Equal(new[] { "video" }, probe.Take(probe.Length - 1));
        // The 59 s to 61 s trim must give 2 s, compared to one decimal place.
        Assert.Equal(2.0, double.Parse(probe.Last(), CultureInfo.InvariantCulture), 1);
    }

    [Fact]
    public void MusicIsEncodedAtThePlaylistsVolumeMutedAndMixed()
    {
        Directory.CreateDirectory("sequences");
        var music = Video("music.wav", "-f lavfi -i sine=duration=2");
        // The music is a 2 s tone, and the clip's own audio is silence from anullsrc, so any level
        // measured in the output comes from the music.
        var source = Video("quiet.mp4", "-f lavfi -i testsrc=size=64x36:rate=5:duration=2 -f lavfi -i anullsrc -shortest");
        var processor = new OutputProcessor(new EncoderArgs());
        processor.Enable();

        // Both the muted and the unmuted case run, each with a fresh playlist and sequence,
        // through one shared processor.
        foreach (var mute in new[] { true, false })
        {
            var playlist = new PlaylistOutput(1);
            playlist.LoadSequence(new Sequence());
            playlist.QueueClip(new Clip { Id = Guid.NewGuid(), FileLocation = FileLocation.External, FullPath = source, Duration = TimeSpan.FromSeconds(2) });
            playlist.Args.Mute = mute;
            playlist.Args.Music = true;
            playlist.Args.MusicPath = music;
            playlist.Args.MusicVolume = 20;

            Assert.True(Task.Run(() => processor.Process(playlist.Sequence, true)).Result);

            // 20 % is 14 dB down; mixing with the silent source halves it once more.
            Assert.True(MaxVolume("sequences/" + playlist.Sequence.FileName) < MaxVolume(music) - 10, $"mute: {mute}");
        }
    }

    [Fact]
    public void AnUntrimmedClipIsEncodedWithItsChosenAudioTrack()
    {
        Directory.CreateDirectory("sequences");
        // A Matroska file with three streams in this order: the test picture, silent audio, and a
        // sine tone; the -map options keep all three.
        var source = Video("tracks.mkv", "-f lavfi -i testsrc=size=64x36:rate=5:duration=2 -f lavfi -i anullsrc -f lavfi -i sine -map 0 -map 1 -map 2 -shortest");
        var playlist = new PlaylistOutput(1);
        playlist.LoadSequence(new Sequence());
        playlist.QueueClip(new Clip { Id = Guid.NewGuid(), FileLocation = FileLocation.External, FullPath = source, Duration = TimeSpan.FromSeconds(2) });
        // The track is chosen on the item's own args, and the clip has no trim set, so the
        // untrimmed path is the one covered.
        playlist.Sequence.Items[0].Args.AudioTrack = 2;
        var processor = new OutputProcessor(new EncoderArgs());
        processor.Enable();

        Assert.True(Task.Run(() => processor.Process(playlist.Sequence, true)).Result);

        // Only the second track, the tone, is kept.
        var probe = Probe("sequences/" + playlist.Sequence.FileName);
        Assert.Equal(new[] { "video", "audio" }, probe.Take(probe.Length - 1));
        // A sine tone peaks well above -20 dB, which the silent track could not do.
        Assert.True(MaxVolume("sequences/" + playlist.Sequence.FileName) > -20);
    }

    [Fact]
    public void DurationIsReadPastAStreamInfoLongerThanThePipe()
    {
        // A 3000-line comment tag makes the stream information printed for this file very long.
        var comment = string.Join("\n", Enumerable.Range(1, 3000).Select(i => "line " + i));
        var source = Video("tags.mkv", $"-f lavfi -i testsrc=size=64x36:rate=5:duration=3 -metadata comment=\"{comment}\"");

        var probe = Task.Run(() => FfmpegMethods.GetDuration(source));
        // The 20 s limit on Wait makes a hang fail the assertion rather than stall the test run.
        Assert.True(probe.Wait(TimeSpan.FromSeconds(20)));
        Assert.Equal(TimeSpan.FromSeconds(3), probe.Result);
        // DraneNex.Methods.GetDuration must agree on 3 s for the same file.
        Assert.Equal(TimeSpan.FromSeconds(3), Task.Run(() => DraneNex.Methods.GetDuration(source)).Result);
    }

    /// <remarks>The jobs write to Windows paths, which here name files in the working folder.</remarks>
    [Fact]
    public void ClipJobsTrimSlowAndMixAsAsked()
    {
        // The jobs write under clips/_working, so that folder must exist first.
        Directory.CreateDirectory("clips/_working");
        // -g 1 makes every frame a keyframe, so cuts can fall on whole seconds.
        Video("clips/clip.mp4", "-f lavfi -i testsrc=size=64x36:rate=5:duration=3 -f lavfi -i anullsrc -g 1 -shortest");
        var tone = Video("tone.wav", "-f lavfi -i sine=duration=3");
        // The last entry from Probe is the format duration in seconds.
        double Seconds(string path) => double.Parse(Probe(path).Last(), CultureInfo.InvariantCulture);

        // One point alone cuts from the start or to the end, and a second cut replaces the first.
        FfmpegMethods.ClipTrim(new Clip { FileName = "clip.mp4", Duration = TimeSpan.FromSeconds(3), InPoint = TimeSpan.FromSeconds(1) });
        // InPoint 1 s on a 3 s clip leaves 2 s; then OutPoint 1 s alone leaves 1 s, written over
        // the same trimmed_clip.mp4.
        Assert.Equal(2.0, Seconds("clips\\_working\\trimmed_clip.mp4"), 1);
        FfmpegMethods.ClipTrim(new Clip { FileName = "clip.mp4", Duration = TimeSpan.FromSeconds(3), OutPoint = TimeSpan.FromSeconds(1) });
        Assert.Equal(1.0, Seconds("clips\\_working\\trimmed_clip.mp4"), 1);

        FfmpegMethods.ClipSlow("clips/clip.mp4", "25%", false);
        // 3 s at 25 % speed is 12 s, and anything from 11 to 12 is accepted.
        Assert.InRange(Seconds("clips\\_working\\slow.mkv"), 11, 12);

        FfmpegMethods.ClipMixAudio("clips/clip.mp4", tone);
        // Mixing the 3 s tone into the clip's silent track must raise its peak above -40 dB.
        Assert.True(MaxVolume("clips\\_working\\mix.mkv") > -40);
    }

    private static double MaxVolume(string path)
    {
        // Runs ffmpeg's volumedetect over the file with the null muxer, so nothing is written, and
        // captures stderr, where the summary is printed.
        var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -i \"{path}\" -af volumedetect -f null -")
            { UseShellExecute = false, RedirectStandardError = true })!;
        var log = ffmpeg.StandardError.ReadToEnd();
        // Takes the text between "max_volume:" and " dB"; for "max_volume: -6.0 dB" that is "
        // -6.0", whose leading space double.Parse accepts, giving -6.0.
        var start = log.IndexOf("max_volume:") + "max_volume:".Length;
        return double.Parse(log.Substring(start, log.IndexOf(" dB", start) - start), CultureInfo.InvariantCulture);
    }

    private static string[] Probe(string path)
    {
        // Asks ffprobe for each stream's codec_type and then the format duration, one bare value
        // per line, for example video, audio, 2.000000.
        var ffprobe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries stream=codec_type:format=duration -of csv=p=0 \"{path}\"")
            { UseShellExecute = false, RedirectStandardOutput = true })!;
        // Splitting on \n with empty entries removed drops the trailing newline, leaving the
        // duration as the last element, which callers rely on.
        return ffprobe.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void LibraryRowRenamesAndUnsaves()
    {
        var sequence = new SequenceList().CreateSequence();
        sequence.Saved = true;
        var row = new SequenceViewPanelRx(sequence);

        // Typing into the inner TextBox of the RalleRa.ClickInTextBox must rename the sequence at
        // once.
        row.Controls.OfType<RalleRa.ClickInTextBox>().Single().Controls.OfType<TextBox>().Single().Text = "Goals";
        Assert.Equal("Goals", sequence.Name);

        sequence.Saved = false;
        // Clearing Saved must hide the library row.
        Assert.False(row.Visible);
    }

    [Fact]
    public void LibraryRowShowsAWorkersEncodeOnTheUiThread()
    {
        var sequence = new SequenceList().CreateSequence();
        using var form = new Form();
        form.Controls.Add(new SequenceViewPanelRx(sequence));
        form.Show();
        var play = form.Controls[0].Controls.OfType<RalleRa.Button>().Single(x => x.Text == "▶️");
        var ui = Thread.CurrentThread;
        var offThread = false;
        // Records whether any BackColorChanged handler ran off the thread that created the form.
        play.BackColorChanged += (_, _) => offThread |= Thread.CurrentThread != ui;

        // Encoded is set on a pool thread and waited for, so the button's update must reach the UI
        // thread by a post.
        Task.Run(() => sequence.Encoded = true).Wait();
        // Eventually pumps messages until the posted update turns the button light green.
        Assert.True(Eventually(() => play.BackColor == Color.LightGreen));
        Assert.False(offThread);
    }

    [Fact]
    public void ReplayReplacesItsClipAndEncodesAtOnce()
    {
        var replay = new ReplayOutput(1);
        var requests = 0;
        replay.ProcessingRequested.Subscribe(_ => requests++);

        replay.QueueClip(NewClip(8));
        var clip = NewClip(5);
        replay.QueueClip(clip);

        Assert.Same(clip, replay.Sequence.Items.Single().Clip);
        // Each QueueClip raises ProcessingRequested, so two queued clips give two requests, and
        // the second clip replaces the first instead of being added.
        Assert.Equal(2, requests);
    }
}
