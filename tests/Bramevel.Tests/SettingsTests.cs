using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bramevel.Tests;

/// <summary>
/// Each test runs in a fresh working directory, where the program keeps its files.
/// </summary>
public abstract class InTempFolder : IDisposable
{
    private readonly string _previous = Environment.CurrentDirectory;
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "bramevel-" + Guid.NewGuid().ToString("N"));

    protected InTempFolder()
    {
        Directory.CreateDirectory(Folder);
        Environment.CurrentDirectory = Folder;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = _previous;
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}

public class SettingsTests : InTempFolder
{
    [Fact]
    public void WrittenSettingsLoadBack()
    {
        var settings = new Settings { EditorOpen = true, CopyImportedFiles = true, ViewMode = ViewMode.Image, SortMode = SortMode.Tag };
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
    public void Build12FileKeepsItsTabsAndPlaylists()
    {
        var tabId = Guid.NewGuid();
        File.WriteAllText("settings.json", $@"{{
  ""EditorAutoPlay"": true,
  ""Categories"": [{{ ""Id"": ""{tabId}"", ""Name"": ""Goals"" }}, {{ ""Id"": ""{Guid.NewGuid()}"", ""Name"": ""Saves"" }}],
  ""Outputs"": [{{ ""Name"": ""Main"", ""Args"": {{ ""Slow"": true, ""Mute"": true }}, ""PlaybackScene"": ""Replay"" }}, {{ ""Name"": ""Other"", ""Args"": {{}} }}]
}}");

        var settings = Settings.LoadStatic();

        Assert.True(settings.EditorAutoplay);
        Assert.Equal(new[] { "Goals", "Saves" }, settings.Categories.Select(c => c.Name));
        Assert.Equal(tabId, settings.Categories[0].Id);
        Assert.Equal(new[] { 1, 2 }, settings.Outputs.Select(o => o.Index));
        var output = settings.Outputs[0];
        Assert.Equal("Main", output.Name);
        Assert.Equal("Replay", output.PlaybackScene);
        Assert.True(output.Args.Slow && output.Args.Mute);
        Assert.NotEqual(Guid.Empty, output.Id);
    }
}
