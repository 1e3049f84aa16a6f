/*
 * Provides the shared base for every test class here and checks that settings written to disk load
 * back. InTempFolder's constructor makes a uniquely named temp folder and sets it as the process's
 * current directory, so every relative path used by the program and the tests lands there; Dispose
 * restores the earlier directory and deletes the folder. Because the current directory is shared
 * by the whole process, the assembly attribute turns off parallel test runs. SettingsTests
 * round-trips a few values, and SettingsLoadingTests covers a missing file, an empty JSON object
 * and an older file layout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bramevel.Tests;

/// <summary>
/// Each test runs in a fresh working directory, where the program keeps its files.
/// </summary>
public abstract class InTempFolder : IDisposable
{
    /// <summary>
    /// A field initializer, so this runs before the constructor body changes the current directory.
    /// </summary>
    private readonly string _previous = Environment.CurrentDirectory;
    /// <summary>
    /// The "N" format gives a Guid without dashes, so each instance gets a unique folder name.
    /// </summary>
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "bramevel-" + Guid.NewGuid().ToString("N"));

    protected InTempFolder()
    {
        Directory.CreateDirectory(Folder);
        Environment.CurrentDirectory = Folder;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = _previous;
        // Deletes the folder recursively; an IOException, such as from a file still held open, is
        // swallowed so cleanup does not fail the test.
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    /// <summary>A private field of one of the program's objects, such as Form1's parts.</summary>
    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o);

    /// <summary>Runs the UI thread's messages, as the program's loop would, until the check holds or time is up.</summary>
    protected static bool Eventually(Func<bool> check, double seconds = 8)
    {
        // Checks first; while the check fails and time remains, it pumps messages and sleeps 20
        // ms. A final check after the loop counts a change made at the last moment, and with the
        // default 8 s that is about 400 rounds at most.
        for (var end = DateTime.Now.AddSeconds(seconds); !check() && DateTime.Now < end; Thread.Sleep(20))
            Application.DoEvents();
        return check();
    }

    /// <summary>A video made by ffmpeg from the given inputs, by default a 1 s test picture.</summary>
    protected static string Video(string path, string inputs = "-f lavfi -i testsrc=duration=1:size=160x90")
    {
        // -nostdin keeps ffmpeg from reading input, -y overwrites an existing file, and
        // WaitForExit blocks until the file is written; the absolute path is returned for later
        // calls.
        Process.Start(new ProcessStartInfo("ffmpeg", $"-nostdin -v error {inputs} -y \"{path}\"") { UseShellExecute = false })!.WaitForExit();
        return Path.GetFullPath(path);
    }
}

public class SettingsTests : InTempFolder
{
    [Fact]
    public void WrittenSettingsLoadBack()
    {
        var settings = new Settings { EditorOpen = true, CopyImportedFiles = true, ViewMode = ViewMode.Image, SortMode = SortMode.Tag };
        // The file goes to the current folder, which here is this test's temp folder.
        settings.WriteToDisk();

        var loaded = Settings.LoadStatic();

        Assert.True(loaded.EditorOpen);
        Assert.True(loaded.CopyImportedFiles);
        Assert.Equal(ViewMode.Image, loaded.ViewMode);
        Assert.Equal(SortMode.Tag, loaded.SortMode);
    }
}

public class SettingsLoadingTests : InTempFolder
{
    [Fact]
    public void NoFileGivesWorkingDefaults()
    {
        // No settings.json exists in the fresh folder, so every value comes from the defaults.
        var settings = Settings.LoadStatic();

        Assert.NotNull(settings.ReplayWatcherPaths);
        Assert.NotNull(settings.Categories);
        Assert.NotNull(settings.Tags);
        Assert.NotNull(settings.Hotkeys);
        Assert.NotNull(settings.UserCommands);
        Assert.NotNull(settings.Encoder);
        Assert.NotNull(settings.Outputs);
        Assert.NotNull(settings.ObsWebsocket);
        Assert.NotNull(settings.Playback);
        Assert.True(settings.CheckForUpdates && settings.EditorAutoplay && settings.CopyImportedFiles && settings.LibraryPreviewEnabled);
    }

    [Fact]
    public void FileWithoutListKeysGivesEmptyLists()
    {
        // An empty JSON object, with none of the list keys present.
        File.WriteAllText("settings.json", "{}");

        // Reads through SettingsJson directly instead of Settings.LoadStatic.
        var settings = Bramevel.UserData.Json.SettingsJson.LoadFromFile();

        Assert.Empty(settings.Hotkeys);
        Assert.Empty(settings.Categories);
        Assert.NotNull(settings.Encoder);
    }

    [Fact]
    public void Build12FileKeepsItsTabsAndPlaylists()
    {
        var tabId = Guid.NewGuid();
        // An older layout: EditorAutoPlay with a capital P, categories with ids, and outputs with
        // neither Index nor Id.
        File.WriteAllText("settings.json", $@"{{
  ""EditorAutoPlay"": true,
  ""Categories"": [{{ ""Id"": ""{tabId}"", ""Name"": ""Goals"" }}, {{ ""Id"": ""{Guid.NewGuid()}"", ""Name"": ""Saves"" }}],
  ""Outputs"": [{{ ""Name"": ""Main"", ""Args"": {{ ""Slow"": true, ""Mute"": true }}, ""PlaybackScene"": ""Replay"" }}, {{ ""Name"": ""Other"", ""Args"": {{}} }}]
}}");

        var settings = Settings.LoadStatic();

        Assert.True(settings.EditorAutoplay);
        Assert.Equal(new[] { "Goals", "Saves" }, settings.Categories.Select(c => c.Name));
        Assert.Equal(tabId, settings.Categories[0].Id);
        // Outputs without an Index are numbered 1 and 2 in file order.
        Assert.Equal(new[] { 1, 2 }, settings.Outputs.Select(o => o.Index));
        var output = settings.Outputs[0];
        Assert.Equal("Main", output.Name);
        Assert.Equal("Replay", output.PlaybackScene);
        Assert.True(output.Args.Slow && output.Args.Mute);
        // An output with no Id in the file gets a new Guid that is not empty.
        Assert.NotEqual(Guid.Empty, output.Id);
    }
}
