/*
 * Exercises the clip library through a full Form1 made in a fresh folder: importing, watched
 * replay folders, tabs, view and sort modes, tags, clip info, hover preview, queuing and
 * durations. Private fields such as clips, clipViews, categories, settings and playlists are read
 * by reflection, and program actions are run by id or name from the private command handler. Most
 * tests add clips through AddClip, which writes an empty file and a thumbnail and runs the message
 * queue so the views attach. Results are checked on page controls, on the clip objects and in
 * clips/clips.json.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bramevel.Types;
using LibVLCSharp.WinForms;
using Xunit;

namespace Bramevel.Tests;

/// <summary>
/// Each test builds the main form in a fresh folder and drives the library as Form1 joins it.
/// </summary>
public class LibraryTests : InTempFolder
{
    private readonly Form1 _form;

    public LibraryTests() => _form = new Form1();

    private T Get<T>(string field) => Field<T>(_form, field);

    private ClipList Clips => Get<ClipList>("clips");
    private ClipViewList Views => Get<ClipViewList>("clipViews");
    private CategoryList Tabs => Get<CategoryList>("categories");
    private Settings Settings => Get<Settings>("settings");
    private OutputList<PlaylistOutput> Playlists => Get<OutputList<PlaylistOutput>>("playlists");

    /// <summary>
    /// Runs the first program action with this id, passing value; First throws if no action has it.
    /// </summary>
    private void Run(int id, object value = null) =>
        Get<global::ZalroRo.CommandHandler>("commandHandler").ProgramActions.First(a => a.Id == id).Action(value);

    private void Run(string name, object value) =>
        Get<global::ZalroRo.CommandHandler>("commandHandler").ProgramActions.First(a => a.Name == name).Action(value);

    /// <summary>
    /// Every control below c, each listed before its own children, not counting c itself.
    /// </summary>
    private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

    /// <summary>
    /// The single page anywhere in the form whose Category is this tab.
    /// </summary>
    private ClipButtonPage Page(Category category) => All(_form).OfType<ClipButtonPage>().Single(p => p.Category == category);

    private ClipView View(Clip clip) => Views.Single(v => v.Clip == clip);

    /// <summary>
    /// A clip that points at a file beside the library, with its thumbnail made. Rx attaches event
    /// handlers through the UI thread's message queue, so the queue is run as the program's loop
    /// would.
    /// </summary>
    private Clip AddClip(string name)
    {
        // An empty file is enough, as Duration is set by hand and nothing here plays it.
        File.WriteAllText(name, "");
        // A blank 16 × 9 PNG named after the file without its extension, a.png for a.mp4.
        new Bitmap(16, 9).Save("clips/thumbnails/" + Path.GetFileNameWithoutExtension(name) + ".png", ImageFormat.Png);
        var clip = new Clip { Id = Guid.NewGuid(), FileName = name, FullPath = Path.GetFullPath(name), FileLocation = FileLocation.External, Duration = TimeSpan.FromSeconds(8) };
        Clips.AddClip(clip);
        Application.DoEvents();
        return clip;
    }

    [Fact]
    public void ImportedFileBecomesAClipOnThePage()
    {
        // With copying off, the clip keeps the source file's own path.
        Settings.CopyImportedFiles = false;
        var source = Video("shot.mp4");

        Get<MediaImporter>("mediaImporter").QueueFileForImport(source);
        // The import finishes asynchronously, so up to 30 s is allowed.
        Eventually(() => Clips.Any(), 30);

        var clip = Clips.Single();
        Assert.Equal(source, clip.FullPath);
        Assert.True(File.Exists("clips/thumbnails/shot.png"));
        Assert.Contains(View(clip).TextView, Page(Tabs.First()).Controls.Cast<Control>());
        Clips.WriteToDisk();
        Assert.Contains(source, File.ReadAllText("clips/clips.json"));
    }

    [Fact]
    public void ReplayFileInAWatchedFolderIsImported()
    {
        Directory.CreateDirectory("watch");
        // Watched from the start, as a saved watch folder is.
        File.WriteAllText("settings.json", $@"{{ ""CopyImportedFiles"": false, ""ReplayWatcherPaths"": [{{ ""Path"": ""{Path.GetFullPath("watch")}"" }}] }}");
        using var form = new Form1();
        var clips = Field<ClipList>(form, "clips");

        // Only the file named Replay 1 becomes a clip; the other copy in the watch folder is
        // passed over.
        File.Copy(Video("shot.mp4"), "watch/NotAReplay.mp4");
        File.Copy("shot.mp4", "watch/Replay 1.mp4");
        Eventually(() => clips.Any(), 30);

        Assert.Equal("Replay 1.mp4", clips.Single().FileName);
    }

    [Fact]
    public void ReplayStillBeingWrittenIsCopiedOnceComplete()
    {
        Directory.CreateDirectory("watch");
        // Added to the running form's settings, unlike the saved watch folder of the test before.
        Settings.ReplayWatcherPaths.Add(new InputPath { Path = Path.GetFullPath("watch") });
        // Each of the eight dd parts is size / 8 + 1 bytes, so together they cover the file: for
        // 800 bytes, 101 each, reaching 808.
        var size = new FileInfo(Video("shot.mp4")).Length;

        // Another program writes the replay in place, in eight parts over two seconds.
        Process.Start(new ProcessStartInfo("bash", $"-c \"for i in 0 1 2 3 4 5 6 7; do dd if=shot.mp4 of=watch/Replay1.mp4 bs={size / 8 + 1} skip=$i seek=$i count=1 conv=notrunc status=none; sleep 0.25; done\"") { UseShellExecute = false });
        // A thumbnail marks a finished import.
        Eventually(() => Directory.GetFiles("clips/thumbnails").Any(), 30);

        // The copy is read from clips/ here: a copied clip resolves under the program's own
        // folder, which in a test is the test host's.
        Assert.Equal(size, new FileInfo(Directory.GetFiles("clips", "*.mp4").Single()).Length);
    }

    [Fact]
    public void ClipsFollowTabMovesAndLeaveARemovedTabForTheFirst()
    {
        var clip = AddClip("a.mp4");
        var second = new Category();
        Settings.Categories.Add(second);

        // Dropped on its own tab first, then on the other.
        clip.ChangeCategory(Tabs.First());
        clip.ChangeCategory(second);
        // Action 174 switches to the second tab and 139 back to the first.
        Run(174);
        Assert.Equal(second, Tabs.ActiveCategory);
        Assert.Contains(View(clip).TextView, Page(second).Controls.Cast<Control>());
        Run(139);
        Assert.Equal(Tabs.First(), Tabs.ActiveCategory);

        // Removing the tab moves its clip, the clip's view and the saved category id over to the
        // first tab.
        Settings.Categories.Remove(second);

        Assert.Equal(Tabs.First(), clip.Category);
        Assert.Contains(View(clip).TextView, Page(Tabs.First()).Controls.Cast<Control>());
        Assert.Contains(Tabs.First().Id.ToString(), File.ReadAllText("clips/clips.json"));
    }

    [Fact]
    public void ViewAndSortModesCycleAndAreSaved()
    {
        var clip = AddClip("a.mp4");

        // Actions 194 and 197 set the view mode to Image and the sort mode to Oldest, as the
        // reloaded settings show.
        Run(194);
        Run(197);
        Assert.Contains(View(clip).ImageView, Page(Tabs.First()).Controls.Cast<Control>());
        var added = new Category();
        Settings.Categories.Add(added);
        clip.ChangeCategory(added);
        // A tab added afterwards shows its clips in the image view too.
        Assert.Contains(View(clip).ImageView, Page(added).Controls.Cast<Control>());

        Settings.WriteToDisk();
        var saved = Settings.LoadStatic();
        Assert.Equal(ViewMode.Image, saved.ViewMode);
        Assert.Equal(SortMode.Oldest, saved.SortMode);
    }

    [Fact]
    public void TagPickedInTheSelectorIsSavedAndClearedWithItsTag()
    {
        var clip = AddClip("a.mp4");
        var tag = new Tag();
        Settings.Tags.Add(tag);

        // Asks for the tag selector with no target and no position, then picks the tag's label in
        // the newest open selector.
        View(clip).TagSelectorRequested.OnNext((null, Point.Empty));
        var selector = Application.OpenForms.OfType<Controls.DialogFormTagSelector>().Last();
        All(selector).OfType<Controls.TagLabel>().Single(l => l.Item == tag).Selected.OnNext(tag);
        Clips.WriteToDisk();
        Assert.Equal(tag, clip.Tag);
        Assert.Contains(tag.Id.ToString(), File.ReadAllText("clips/clips.json"));

        // Removing the tag from the settings clears it on the clip and from the saved file.
        Settings.Tags.Remove(tag);

        Assert.Null(clip.Tag);
        Assert.DoesNotContain(tag.Id.ToString(), File.ReadAllText("clips/clips.json"));
    }

    [Fact]
    public void ClipInfoRenamesAndRemovesTheClip()
    {
        var clip = AddClip("a.mp4");

        View(clip).InfoFormRequested.OnNext(clip);
        var info = Application.OpenForms.OfType<FormEditClip>().Last();
        info.Controls.OfType<TextBox>().Single().Text = "Goal";
        info.Controls.OfType<Button>().Single(b => b.Text == "Rename").PerformClick();
        Assert.Contains("Goal", File.ReadAllText("clips/clips.json"));
        var view = View(clip);
        // The view is taken before removal, as View throws once the clip is gone.
        info.Controls.OfType<Button>().Single(b => b.Text == "Remove").PerformClick();

        Assert.Empty(Clips);
        Assert.DoesNotContain(view.TextView, Page(Tabs.First()).Controls.Cast<Control>());
        Assert.DoesNotContain("Goal", File.ReadAllText("clips/clips.json"));
        Assert.False(File.Exists("clips/thumbnails/a.png"));
        // The thumbnail is deleted, but the media file stays.
        Assert.True(File.Exists("a.mp4"));
    }

    [Fact]
    public void HoverPreviewOpensTheClipsOwnFileAndStopsWhileOpening()
    {
        var clip = AddClip("a.mp4");
        // Overwrites the empty file with a real 5 s video so the preview can open it.
        Video("a.mp4", "-f lavfi -i testsrc=duration=5:size=160x90");

        View(clip).PreviewRequested.OnNext((View(clip), Point.Empty));
        Eventually(() => Application.OpenForms.OfType<Controls.FormClipHoverPreview>().Any(f => f.Visible), 30);
        var preview = Application.OpenForms.OfType<Controls.FormClipHoverPreview>().Last();
        var player = preview.Controls.OfType<VideoView>().Single().MediaPlayer;

        // The player's media is the clip's full path as a file URI.
        Assert.Equal(new Uri(clip.FullPath).AbsoluteUri, player.Media.Mrl);
        preview.Stop();
        // The mouse leaves right after the preview starts, while the player is still opening it.
        preview.Play();
        preview.Stop();
        // Two seconds for the opening to finish; the player must still not end up Playing.
        Eventually(() => false, 2);
        Assert.NotEqual(LibVLCSharp.Shared.VLCState.Playing, player.State);
    }

    [Fact]
    public void QueueActionsFillThePlaylistOnce()
    {
        var first = AddClip("a.mp4");
        var newest = AddClip("b.mp4");
        var tag = new Tag();
        Settings.Tags.Add(tag);
        first.SetTag(tag);
        var items = Playlists.ActiveOutput.Sequence.Items;

        // Action 149 run twice still queues each clip once, first then newest.
        Run(149);
        Run(149);
        Assert.Equal(new[] { first, newest }, items.Select(i => i.Clip));

        View(first).DequeueRequested.OnNext(View(first));
        Assert.Equal(new[] { newest }, items.Select(i => i.Clip));

        Playlists.ActiveOutput.Clear();
        // The tag action takes a long argument, 0 here; after action 167 both clips are queued
        // once.
        Run("Queue all Clips with Tag", 0L);
        Run(167);
        Assert.Equal(new[] { first, newest }, items.Select(i => i.Clip));
    }

    [Fact]
    public void ClipGoesToItsTabsOutputWithOutputByTab()
    {
        var clip = AddClip("a.mp4");
        Settings.OutputByTab = true;
        // With OutputByTab on, the first tab's clips go to the second playlist.
        Tabs.First().Output = Playlists[1];

        View(clip).Queue();

        Assert.Equal(clip, Playlists[1].Sequence.Items.Single().Clip);
        Assert.Empty(Playlists[0].Sequence.Items);

        // With its playlist removed, the tab's clips go to the first playlist.
        Playlists.Remove(Playlists[1]);
        View(clip).Queue();
        Assert.Equal(clip, Playlists[0].Sequence.Items.Single().Clip);
    }

    [Fact]
    public void DurationLabelShowsTheActiveTrimSet()
    {
        var clip = AddClip("a.mp4");
        var label = View(clip).TextView.DurationLabel;
        Assert.Equal("00:08", label.Text);

        var trim = clip.GetOrCreateTrimSet(0);
        trim.InPoint = TimeSpan.FromSeconds(1);
        trim.OutPoint = TimeSpan.FromSeconds(6);

        // 1 s to 6 s gives 5 s, and the scissors mark shows a trim is in use.
        Assert.Equal("00:05✂", label.Text);
    }
}
