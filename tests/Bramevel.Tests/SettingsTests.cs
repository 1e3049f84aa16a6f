using System;
using System.IO;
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
