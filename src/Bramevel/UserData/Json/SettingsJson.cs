/*
 * Describes the plain shape of settings.json and turns it into a Settings object. LoadFromFile
 * reads the file, which must exist, and deserialises it into this class. It then copies each value
 * into a new Settings, wrapping the lists in fresh collections. WriteToDisk serialises a Settings
 * instance directly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reactive.Subjects;
using Bramevel.UrzHotkey;
using ZalroRo;
using Newtonsoft.Json;
using QuaroNix;
using Bramevel.Types;

namespace Bramevel.UserData.Json;

public class SettingsJson
{
    private const string FILE_PATH = "settings.json";
    public bool CheckForUpdates { get; set; } = true;
    /// <summary>
    /// Unlike Settings, this has no default size, so a file without this value loads as 0 by 0.
    /// </summary>
    public Size MainWindowSize { get; set; }
    public bool EditorOpen { get; set; }
    public bool EditorAutoplay { get; set; } = true;
    public bool CopyImportedFiles { get; set; } = true;
    public bool LibraryPreviewEnabled { get; set; } = true;
    public List<InputPath>? ReplayWatcherPaths;
    public List<Category>? Categories;
    public List<Tag>? Tags;
    public List<Bramevel.UrzHotkey.Hotkey>? Hotkeys;
    public List<UserCommand> UserCommands = new();
    public EncoderArgs? Encoder;
    public OutputList<PlaylistOutput>? Outputs;
    public ObsWebsocketArgs? ObsWebsocket;
    public PlaybackArgs? Playback;
    public ViewMode ViewMode { get; set; }
    public SortMode SortMode { get; set; }

    public static Settings LoadFromFile()
    {
        var json = File.ReadAllText(FILE_PATH);
        var dataContract = JsonConvert.DeserializeObject<SettingsJson>(json);

        // A file holding only null deserialises to null and yields default settings.
        if (dataContract == null) return new();

        // Hotkeys, Encoder, ObsWebsocket and Playback fall back to defaults when absent. The other
        // lists are passed on with the null-forgiving operator, so the file is expected to contain
        // them.
        return new()
        {
            CheckForUpdates = dataContract.CheckForUpdates,
            MainWindowSize = dataContract.MainWindowSize,
            EditorOpen = dataContract.EditorOpen,
            EditorAutoplay = dataContract.EditorAutoplay,
            CopyImportedFiles = dataContract.CopyImportedFiles,
            LibraryPreviewEnabled = dataContract.LibraryPreviewEnabled,
            ReplayWatcherPaths = new(dataContract.ReplayWatcherPaths!),
            Categories = new(dataContract.Categories!),
            Tags = new(dataContract.Tags!),
            Hotkeys = new(dataContract.Hotkeys ?? new()),
            UserCommands = new(dataContract.UserCommands!),
            Encoder = dataContract.Encoder ?? new(),
            Outputs = new(dataContract.Outputs!),
            ObsWebsocket = dataContract.ObsWebsocket ?? new(),
            Playback = dataContract.Playback ?? new(),
            ViewMode = dataContract.ViewMode,
            SortMode = dataContract.SortMode
        };
    }

    public static void WriteToDisk(Settings settings)
    {
        var serializerSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented
        };

        // Null values are written out, unlike in the clip file.
        File.WriteAllText(FILE_PATH, JsonConvert.SerializeObject(settings, serializerSettings));
    }
}
