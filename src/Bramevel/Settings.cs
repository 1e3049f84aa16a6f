/*
 * Holds the user's settings; properties marked [Reactive] raise change notifications through
 * ReactiveUI. LoadStatic reads settings.json in the current shape. If that fails, it tries the
 * older build-12 shape, and as a last resort it backs the file up and returns defaults. With no
 * file at all, it returns defaults directly. Saving goes through SettingsJson.WriteToDisk, which
 * serialises this object itself.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using Bramevel.UrzHotkey;
using ZalroRo;
using Bramevel.UserData.Json;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using QuaroNix;
using Bramevel.Types;
using System.Windows.Forms;

namespace Bramevel;

public class Settings : ReactiveObject
{
    private const string FILE_PATH = "settings.json";
    [DataMember] [Reactive] public bool CheckForUpdates { get; set; } = true;
    [DataMember] [Reactive] public Size MainWindowSize { get; set; } = new(948, 600);
    [DataMember] [Reactive] public bool EditorOpen { get; set; }
    /// <summary>
    /// Properties without [Reactive] raise no change notifications when they are set.
    /// </summary>
    [DataMember] public bool EditorAutoplay { get; set; } = true;
    [DataMember] public bool OutputByTab { get; set; }
    [DataMember] [Reactive] public bool CopyImportedFiles { get; set; } = true;
    [DataMember] [Reactive] public bool LibraryPreviewEnabled { get; set; } = true;
    [DataMember] public RxList<InputPath> ReplayWatcherPaths { get; set; } = new();
    [DataMember] public CategoryList? Categories = new();
    [DataMember] public TagList? Tags = new();
    [DataMember] public List<Bramevel.UrzHotkey.Hotkey>? Hotkeys = new();
    [DataMember] public RxList<UserCommand>? UserCommands = new();
    [DataMember] public EncoderArgs Encoder { get; set; } = new();
    [DataMember] public OutputList<PlaylistOutput> Outputs { get; set; } = new();
    [DataMember] public ReplayOutput ReplayOutput { get; set; } = null!;
    [DataMember] public ObsWebsocketArgs ObsWebsocket { get; set; } = new();
    [DataMember] public PlaybackArgs Playback { get; set; } = new();

    [DataMember]
    [Reactive]
    public ViewMode ViewMode { get; set; }

    [DataMember]
    [Reactive]
    public SortMode SortMode { get; set; }


    public static Settings LoadStatic()
    {
        if (File.Exists(FILE_PATH))
        {
            var json = File.ReadAllText(FILE_PATH);
            // Only JsonSerializationException leads to the fallbacks below; any other exception
            // from reading or parsing reaches the caller.
            try
            {
                // Loaded lists replace the defaults rather than being added to them, so that each
                // list is built by its own constructor (OutputList numbers its playlists there).
                return JsonConvert.DeserializeObject<Settings>(json, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace })!;
            }
            catch (JsonSerializationException)
            {
                try
                {
                    return LoadBuild12Settings(json);
                }
                catch (JsonSerializationException)
                {
                    // The copy overwrites any earlier settings.old and leaves settings.json itself
                    // unchanged.
                    File.Copy(FILE_PATH, "settings.old", true);
                    var newSettings = new Settings();
                    MessageBox.Show("Could not parse settings file. A new settings file has been created.\n\n Your existing settings file has been renamed to settings.old.");
                    return newSettings;
                }
            }
        }

        return new();
    }

    /// <summary>
    /// Converts the build-12 format by copying a few editor and encoder options, the categories and
    /// the playlist outputs. Every other setting keeps its default.
    /// </summary>
    private static Settings LoadBuild12Settings(string json)
    {
        var old = JsonConvert.DeserializeObject<SettingsBuild12>(json)!;
        var newSettings = new Settings
        {
            EditorOpen = old.EditorOpen,
            EditorAutoplay = old.EditorAutoPlay,
            OutputByTab = old.OutputByTab,
            LibraryPreviewEnabled = old.LibraryPreviewEnabled,
            Encoder = old.Encoder
        };

        // The default category list is replaced, and each category is rebuilt with only its Id and
        // Name.
        newSettings.Categories = new();
        old.Categories.ForEach(x => newSettings.Categories.Add(new() { Id = x.Id, Name = x.Name }));
        // Outputs are numbered from 1 in file order; for example, three old outputs get 1, 2 and
        // 3.
        var id = 1;
        old.Outputs.ForEach(x => newSettings.Outputs.Add(new(id++)
        {
            Name = x.Name,
            Args = new()
            {
                Slow = x.Args.Slow,
                SlowSpeed = x.Args.SlowSpeed,
                Mute = x.Args.Mute,
                Music = x.Args.Music,
                MusicPath = x.Args.MusicPath,
                MusicVolume = x.Args.MusicVolume,
                AudioTrack = x.Args.AudioTrack,
                Crossfade = x.Args.Crossfade
            },
            PlaybackScene = x.PlaybackScene
        }));

        return newSettings;
    }

    /// <summary>
    /// Delegates to SettingsJson, which writes this Settings object rather than a SettingsJson
    /// copy.
    /// </summary>
    public void WriteToDisk()
    {
        SettingsJson.WriteToDisk(this);
    }
}
