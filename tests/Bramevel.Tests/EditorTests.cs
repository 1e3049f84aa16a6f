/*
 * Drives the two clip editors and clip storage through real controls and a real LibVLC player,
 * reading results from label texts, clip fields and private fields fetched by reflection.
 * EditorTests shows EditorModule2 in an EditorForm, loads an 8 s generated clip and waits for the
 * pause glyph before any test runs; Dispose unloads the clip before the form goes. Clicks, mouse
 * moves and scrubs are raised by invoking protected Control handlers or pushing into the
 * timeline's PositionChanged stream, so no real input is needed. TrimStorageTests round-trips trim
 * sets through the saved clip list, and EditorModuleTests covers the older EditorModule on a plain
 * form.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bramevel.Controls;
using Bramevel.Types;
using LibVLCSharp.Shared;
using Xunit;

namespace Bramevel.Tests;

/// <summary>
/// The editor as Form1 builds it: EditorModule2 on a real LibVLC inside EditorForm, with an 8 s
/// clip whose first trim set runs from 2 s to 6 s.
/// </summary>
public class EditorTests : InTempFolder, IDisposable
{
    private readonly Clip _clip;
    private readonly EditorModule2 _editor;
    private readonly EditorForm _form;

    public EditorTests()
    {
        _clip = MakeClip();
        // LibVLCSharp's native libraries must be initialized before the first LibVLC instance is
        // created.
        Core.Initialize();
        _editor = new EditorModule2(new LibVLC());
        _form = new EditorForm(_editor);
        _form.Show();
        _editor.LoadClip(_clip);
        // Construction fails unless the play button shows the pause glyph, so every test starts
        // with the clip already playing.
        Until(() => Text("playButton") == "❙❙");
    }

    /// <summary>
    /// Hides the base Dispose with new; the clip is unloaded while the form still exists, then the
    /// form is disposed, then the base class cleans up.
    /// </summary>
    public new void Dispose()
    {
        _editor.UnloadClip();
        _form.Dispose();
        base.Dispose();
    }

    internal static Clip MakeClip()
    {
        // The file comes from the lavfi test source at 8 s and 25 fps, matching the Duration given
        // here.
        var clip = new Clip { FileName = "clip.mp4", FullPath = Video("clip.mp4", "-f lavfi -i testsrc=duration=8:size=320x180:rate=25 -pix_fmt yuv420p"), FileLocation = FileLocation.External, Duration = TimeSpan.FromSeconds(8) };
        // The one trim set spans 2 s to 6 s, a length of 4 s.
        clip.TrimSets.Add(new TrimSet { InPoint = TimeSpan.FromSeconds(2), OutPoint = TimeSpan.FromSeconds(6) });
        return clip;
    }

    /// <summary>
    /// Fails the test if the condition has not held by the time Eventually gives up on its default
    /// wait.
    /// </summary>
    internal static void Until(Func<bool> condition) => Assert.True(Eventually(condition));

    private string Text(string name) => _editor.Controls[name].Text;

    /// <summary>
    /// Takes the last space-separated word of a label and parses it as minutes, seconds and
    /// hundredths, so "In: 00:02.00" gives 2 s.
    /// </summary>
    private TimeSpan Shown(string name) => TimeSpan.ParseExact(Text(name).Split(' ').Last(), "mm\\:ss\\.ff", null);

    /// <summary>
    /// Within half a second either way, so 4.3 s is near 4 but 4.6 s is not; a null time throws
    /// rather than returning false.
    /// </summary>
    private static bool Near(TimeSpan? time, double seconds) => Math.Abs(time!.Value.TotalSeconds - seconds) < 0.5;

    /// <summary>
    /// Invokes the named control's protected OnMouseClick with a left single click at (1, 1), so
    /// its click handling runs without a real mouse.
    /// </summary>
    private void Click(string name) => typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)!
        .Invoke(_editor.Controls[name], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });

    /// <summary>
    /// Pushes a fraction of the clip length into the timeline's PositionChanged stream as a drag
    /// would; on the 8 s clip 0.5 is 4 s and 0.625 is 5 s.
    /// </summary>
    private void Scrub(float position) => _editor.Controls.OfType<Controls.EditorModule.TimelineControl>().Single().PositionChanged.OnNext(position);

    [Fact]
    public void LoadedClipPlaysFromTheFirstSetsInPoint()
    {
        // The cursor must reach the set's 2 s in point and still read below 4 s, inside the 2 to 6
        // s range.
        Until(() => Shown("cursorPositionLabel") >= TimeSpan.FromSeconds(2));

        Assert.True(Shown("cursorPositionLabel") < TimeSpan.FromSeconds(4));
        Assert.Equal("Trim 1/1", Text("trimSetLabel"));
        Assert.Equal("In: 00:02.00", Text("inLabel"));
        Assert.Equal("Out: 00:06.00", Text("outLabel"));
    }

    [Fact]
    public void TogglePlaybackPausesAndPlays()
    {
        _editor.TogglePlayback();
        Until(() => Text("playButton") == "▶️");

        _editor.TogglePlayback();
        Until(() => Text("playButton") == "❙❙");
    }

    [Fact]
    public void ScrubbingSeeksAndPauses()
    {
        // Half of 8 s is 4 s; a scrub must both move the cursor there and leave the play button
        // showing paused.
        Scrub(0.5f);

        Until(() => Text("playButton") == "▶️" && Near(Shown("cursorPositionLabel"), 4));
    }

    [Fact]
    public void InAndOutAreSetAtThePlayersTime()
    {
        // Paused first, and each seek is given time to settle before the player's time is taken.
        _editor.TogglePlayback();
        Until(() => Text("playButton") == "▶️");
        // 0.625 × 8 s = 5 s becomes the out point, then 0.5 × 8 s = 4 s becomes the in point.
        Scrub(0.625f);
        Until(() => Near(Shown("cursorPositionLabel"), 5));
        Thread.Sleep(300);
        _editor.SetOutPoint();
        Scrub(0.5f);
        Until(() => Near(Shown("cursorPositionLabel"), 4));
        Thread.Sleep(300);
        _editor.SetInPoint();
        // The seek to the out point is checked after the stored values, back at 5 s.
        _editor.GoToOutPoint();

        // Both points are checked within half a second, with their actual values in the failure
        // message.
        Assert.True(Near(_clip.TrimSets[0].InPoint, 4) && Near(_clip.TrimSets[0].OutPoint, 5), $"{_clip.TrimSets[0].InPoint} {_clip.TrimSets[0].OutPoint}");
        Until(() => Near(Shown("cursorPositionLabel"), 5));
    }

    [Fact]
    public void InAfterAFrameStepIsWhereTheTimelineIs()
    {
        // The clip's only keyframe is at 0 s, so a seek answered with the keyframe's time misses.
        _editor.TogglePlayback();
        Until(() => Text("playButton") == "▶️");
        // A frame step comes before the scrub, so the in point must follow the later seek to 4 s.
        _editor.AdvancePlayerOneFrame();
        Thread.Sleep(300);
        Scrub(0.5f);
        Until(() => Near(Shown("cursorPositionLabel"), 4));
        Thread.Sleep(300);
        _editor.SetInPoint();

        Assert.True(Near(_clip.TrimSets[0].InPoint, 4), $"{_clip.TrimSets[0].InPoint}");
    }

    [Fact]
    public void PlaybackMovesTheTimelineCursorOnlyOnTheUiThread()
    {
        var timeline = _editor.Controls.OfType<Controls.EditorModule.TimelineControl>().Single();
        // Reads the X of the timeline's private _floatingCursor rectangle, where the cursor is
        // drawn.
        int X() => Field<System.Drawing.Rectangle>(timeline, "_floatingCursor").X;
        var x = X();

        // Nothing moves while this thread runs no messages, and its next messages move it.
        for (var end = DateTime.Now.AddSeconds(2); X() == x && DateTime.Now < end;) Thread.Sleep(20);
        // After up to 2 s of sleeping without running messages, the cursor is unmoved, so playback
        // reaches the cursor only through this thread's queue.
        Assert.Equal(x, X());
        Until(() => X() != x);
    }

    [Fact]
    public void RemovingASetShowsTheOneBefore()
    {
        // Stepping past the last set adds a second one with a zero in point, shown as Trim 2/2.
        _editor.LoadNextTrimSet();
        Until(() => Text("trimSetLabel") == "Trim 2/2" && Text("inLabel") == "In: 00:00.00");

        // Removing the shown second set leaves one set and brings back the first set's 2 s in
        // point.
        Click("removeTrimSetButton");

        Assert.Single(_clip.TrimSets);
        Until(() => Text("trimSetLabel") == "Trim 1/1" && Text("inLabel") == "In: 00:02.00");
    }
}

public class TrimStorageTests : InTempFolder
{
    [Fact]
    public void SavedSetsLoadBackAndPlaylistItemsUseThem()
    {
        Directory.CreateDirectory(GlobalStatic.THUMBNAIL_DIRECTORY);
        var clip = EditorTests.MakeClip();
        // A second set with only a 1 s in point; its out point stays unset.
        clip.TrimSets.Add(new TrimSet { InPoint = TimeSpan.FromSeconds(1) });
        new ClipList { clip }.WriteToDisk();

        var loaded = new ClipList();
        loaded.Load(new CategoryList { new Category() }, new TagList());
        var item = new SequenceItem(loaded.Single(), new OutputArgs());

        // Both sets load back in order, 2 s from MakeClip then 1 s, and the item selects the
        // first.
        Assert.Equal(new TimeSpan?[] { TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1) }, item.TrimSets.Select(t => t.InPoint));
        Assert.Equal(0, item.SelectedTrimSet);
        // The first set's duration is its out minus its in, 6 s − 2 s = 4 s.
        Assert.Equal(TimeSpan.FromSeconds(4), loaded.Single().GetDuration(item.SelectedTrimSet));
    }
}

/// <summary>
/// The first editor, EditorModule, on its own form, with 8 s clips under the clips\ name it plays
/// (here a file name with a backslash in it).
/// </summary>
public class EditorModuleTests : InTempFolder, IDisposable
{
    private readonly EditorModule _editor;
    private readonly Form _form = new();

    public EditorModuleTests()
    {
        Core.Initialize();
        _editor = new EditorModule(new LibVLC());
        _form.Controls.Add(_editor);
        _form.Show();
    }

    public new void Dispose()
    {
        // The player's events are handled before it stops, so none waits for this thread.
        Eventually(() => false, 0.5);
        Field<MediaPlayer>(_editor, "_player")?.Stop();
        Eventually(() => false, 0.5);
        _form.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Puts the video under clips\ while the clip holds only the bare name; the in point is set
    /// only when inSeconds is given, else it stays null.
    /// </summary>
    private static Clip Clip(string name, double? inSeconds = null)
    {
        Video(@"clips\" + name, "-f lavfi -i testsrc=duration=8:size=320x180:rate=25 -pix_fmt yuv420p");
        return new Clip { FileName = name, CustomName = name, InPoint = inSeconds.HasValue ? TimeSpan.FromSeconds(inSeconds.Value) : null };
    }

    /// <summary>
    /// The private player's current time in milliseconds.
    /// </summary>
    private long Time() => Field<MediaPlayer>(_editor, "_player").Time;

    /// <summary>
    /// Invokes a protected Control handler, such as OnClick or OnMouseMove, on the single control
    /// of that name found anywhere below the editor.
    /// </summary>
    private void Raise(string name, string method, EventArgs e) => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!
        .Invoke(_editor.Controls.Find(name, true).Single(), new object[] { e });

    [Fact]
    public void ClipLoadedAfterDisablePlaysAndOpensAtItsInPoint()
    {
        _editor.LoadClip(Clip("a.mp4"));
        EditorTests.Until(() => Time() > 0);
        // Disable comes between the two loads, so the second load has to start playback again.
        _editor.Disable();

        _editor.LoadClip(Clip("b.mp4", 4));

        // At the in point from the start, not played on to it.
        EditorTests.Until(() => Time() > 0);
        // More than 3.5 s at the first nonzero time, with a 4 s in point.
        Assert.True(Time() > 3500, $"{Time()}");
    }

    [Fact]
    public void RenamingTheClipLoadedBeforeLeavesTheLabels()
    {
        var first = Clip("a.mp4");
        _editor.LoadClip(first);
        EditorTests.Until(() => Time() > 0);
        // b.mp4 replaces a.mp4, so the first clip's later rename must not reach the name label.
        _editor.LoadClip(Clip("b.mp4"));

        first.CustomName = "renamed";

        Assert.Equal("b.mp4", _editor.Controls.Find("nameLabel", true).Single().Text);
    }

    [Fact]
    public void OutBeforeTheInPointIsNotSetAndClearingInIsSignalled()
    {
        var clip = Clip("a.mp4", 4);
        var changes = 0;
        _editor.ClipChanged += (_, _) => changes++;
        _editor.LoadClip(clip);
        // The 4 s in point is reached first.
        EditorTests.Until(() => Time() > 3500);
        Raise("timelinePanel", "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 128, 10, 0));
        // The move to x 128 on the timeline panel must seek to between 1.5 s and 2.5 s, before the
        // in point.
        EditorTests.Until(() => Time() is > 1500 and < 2500);

        // An out point near 2 s would fall before the 4 s in point, so it stays null.
        Raise("outButton", "OnClick", EventArgs.Empty);
        Assert.Null(clip.OutPoint);

        Raise("inButton", "OnClick", EventArgs.Empty);
        Assert.Null(clip.InPoint);
        // Exactly one ClipChanged is counted across the load and both clicks.
        Assert.Equal(1, changes);
    }

    [Fact]
    public void PlaybackDrawsTheTimelineOnlyOnTheUiThread()
    {
        using var image = new System.Drawing.Bitmap(512, 37);
        using var graphics = System.Drawing.Graphics.FromImage(image);
        _editor.LoadClip(Clip("a.mp4"));
        EditorTests.Until(() => Time() > 0);
        // Swaps the private Graphics g for one on this 512 × 37 bitmap, so the editor's drawing
        // lands where pixel (300, 10) can be read.
        typeof(EditorModule).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(_editor, graphics);

        // Nothing is drawn while this thread runs no messages, and its next messages draw.
        for (var end = DateTime.Now.AddSeconds(3); image.GetPixel(300, 10).A == 0 && DateTime.Now < end;) Thread.Sleep(20);
        // Still fully transparent after up to 3 s without messages, so playback drew nothing off
        // the UI thread.
        Assert.Equal(0, image.GetPixel(300, 10).A);
        EditorTests.Until(() => image.GetPixel(300, 10).A != 0);
        // Playback stops and its events get half a second before the using blocks dispose the
        // graphics the editor draws on.
        Field<MediaPlayer>(_editor, "_player").Stop();
        Eventually(() => false, 0.5);
    }
}
