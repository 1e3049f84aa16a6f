/*
 * Builds and wires the main window of a clip library and playout tool. At startup it creates the
 * storage folders, loads settings, playlists, categories, clips and sequences, writes them back,
 * then creates the LibVLC engine, the OBS scene switcher, the playback handler and the encoder.
 * The UI modules are placed around the designer's title bar, and their observable events are
 * routed to the data objects through Rx subscriptions, with changes saved as they happen and again
 * on closing. Program actions are registered by numeric id on a command handler, which hotkeys,
 * the quick-access panel and user commands run through. Startup has to keep its order, since each
 * step reads what an earlier one loaded or created.
 */
using LibVLCSharp.Shared;
using Newtonsoft.Json;
using NHotkey.WindowsForms;
using OBSWebsocketDotNet;
using ReactiveUI;
using SimpleExec;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QuaroNix;
using Bramevel.Controls.OutputModule;
using static MoreLinq.Extensions.ForEachExtension;
using Keys = System.Windows.Forms.Keys;

namespace Bramevel{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Replaced in Startup by the loaded settings; this instance only holds the field until
        /// then.
        /// </summary>
        Settings settings = new();
        /// <summary>
        /// Set in Startup to the same object as settings.ReplayOutput, so changes made through
        /// either reference are saved with the settings.
        /// </summary>
        Types.ReplayOutput replayOutput;
        /// <summary>
        /// Set in Startup to settings.Categories itself, so adding, removing or relinking a
        /// category changes what the settings write to disk.
        /// </summary>
        Types.CategoryList categories;
        /// <summary>
        /// Created and loaded in Startup after categories and tags exist; clip edits, removals and
        /// closing write it back to disk.
        /// </summary>
        ClipList clips;
        /// <summary>
        /// Starts as an empty list and is replaced by settings.Outputs in Startup, so the playlists
        /// and the saved outputs are one and the same list object.
        /// </summary>
        Types.OutputList<Types.PlaylistOutput> playlists = new(null);
        /// <summary>
        /// Views over the loaded clips; tab actions set the active category both here and on the
        /// category list, and the two are kept in step by hand.
        /// </summary>
        Types.ClipViewList clipViews;
        /// <summary>
        /// Loaded from disk after clips and playlists; any change on the list is written straight
        /// back.
        /// </summary>
        Types.SequenceList sequences;
        ObsSceneSwitcher obsSceneSwitcher;
        Types.SceneSelectorFactory _sceneSelectorFactory;
        Types.PlaybackHandler playbackHandler;

        /// <summary>
        /// Holds the program actions by id and the user commands; hotkeys, the quick-access panel
        /// and command lookups in the settings module all go through this one instance.
        /// </summary>
        readonly global::ZalroRo.CommandHandler commandHandler = new();
        /// <summary>
        /// Bound to both the main form and the editor form; it is switched off while the settings
        /// module is visible and switched on again when it hides.
        /// </summary>
        readonly UrzHotkey.HotkeyManager hotkeyManager = new();
        readonly TelbeRia.DragEnabler dragEnabler = new();

        /// <summary>
        /// Declared for a projector window; Startup does not assign it.
        /// </summary>
        Controls.ProjectorForm projectorForm;
        Controls.SettingsModule.SettingsModule settingsModule;

        Controls.LibraryModule.LibraryModule libraryModule;
        Controls.PlaybackModule playbackModule;
        Controls.OutputModule.PlaylistModule playlistModule;
        Controls.EditorModule2 editorModule;
        Controls.OutputModule.ReplayPanel replayPanel;
        Controls.SequenceLibraryModule.SequenceLibraryModule sequenceLibraryModule;
        Controls.CommandQuickAccessPanel _commandQuickAccessPanel;
        Controls.EditorForm editorForm;

        Types.MediaImporter mediaImporter;
        Types.OutputProcessor outputProcessor;

        /// <summary>
        /// One engine shared by the hover preview and the editor module; it can only be created
        /// after Core.Initialize has run in Startup.
        /// </summary>
        LibVLC vlc;

        /// <summary>
        /// Runs the designer layout, restyles the title bar, then performs the whole of Startup
        /// before the constructor returns, so every module exists by the time the form is first
        /// shown.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // With KeyPreview the form receives key events before the focused child control, so
            // local hotkeys fire whichever module has the focus.
            this.KeyPreview = true;

            // The header colour replaces the fixed dark grey that the designer sets on the title
            // panel and its buttons.
            this.titlePanel.BackColor = this.closeButton.BackColor = GlobalStatic.LocalColor.Header;
            this.settingsButton.BackColor = this.editorButton.BackColor =
                GlobalStatic.LocalColor.Header;

            this.statusPanel.BackColor = Color.DarkBlue;

            // Startup runs inside the constructor; nothing else in the form may touch the data
            // fields before it has returned.
            this.Startup();
        }

        /// <summary>
        /// Performs all loading and wiring in one pass: storage folders, data, engines, then UI and
        /// subscriptions. Later steps read fields set by earlier ones, so the blocks cannot be
        /// reordered freely; for example the UI block needs clips, playlists and the LibVLC
        /// instance already in place.
        /// </summary>
        private void Startup()
        {
#region Init
            #region Defaults

            {
                // The clip, thumbnail and sequence folders are made before any list reads or
                // writes them; CreateDirectory also creates missing parent folders.
                if (!Directory.Exists(GlobalStatic.CLIP_DIRECTORY))
                {
                    Directory.CreateDirectory(GlobalStatic.CLIP_DIRECTORY);
                }

                if (!Directory.Exists(GlobalStatic.THUMBNAIL_DIRECTORY))
                {
                    Directory.CreateDirectory(GlobalStatic.THUMBNAIL_DIRECTORY);
                }

                if (!Directory.Exists(GlobalStatic.SEQUENCE_DIRECTORY))
                {
                    Directory.CreateDirectory(GlobalStatic.SEQUENCE_DIRECTORY);
                }
            }

            #endregion

            #region Data

            {
                // Settings come first because playlists, the replay output, categories, tags,
                // watcher paths and hotkeys all hang off this object.
                this.settings = Settings.LoadStatic();

                {
                    // ToList takes a snapshot so that entries can be removed from
                    // ReplayWatcherPaths while the snapshot is walked; entries whose Path is null
                    // or empty are dropped.
                    this.settings.ReplayWatcherPaths.ToList()
                        .Where(x => string.IsNullOrEmpty(x.Path))
                        .ForEach(x => this.settings.ReplayWatcherPaths.Remove(x));
                }


                this.playlists = this.settings.Outputs;

                // fill up to at least 4 playlists
                var index = this.playlists.Count;

                // Numbering continues from the saved count. Example: with one saved playlist,
                // index starts at 1 and the loop adds playlists numbered 2, 3 and 4; with five
                // saved, nothing is added.
                while (this.playlists.Count < 4)
                {
                    this.playlists.Add(new Types.PlaylistOutput(index + 1));
                    index++;
                }

                // A settings file without a replay output gets one numbered 1; it stays in the
                // settings and is saved by the WriteToDisk call further down.
                if (this.settings.ReplayOutput == null)
                {
                    this.settings.ReplayOutput = new Types.ReplayOutput(1);
                }

                this.replayOutput = this.settings.ReplayOutput;

                this.categories = this.settings.Categories;

                // At least one category must exist, because First() is called on this list just
                // below and would throw on an empty list.
                if (!this.categories.Any())
                {
                    this.categories.Add(new Category());
                }

                // Each category is linked to the playlist its OutputId names, or to the first
                // playlist when none matches, and is given the list that owns it.
                foreach (var category in this.categories)
                {
                    category.Output = this.playlists.GetOutput(category.OutputId) ?? this.playlists.First();
                    category.ParentList = this.categories;
                }

                // The first category becomes active at each start, whatever tab was active when
                // the program closed.
                this.categories.SetActive(this.categories.First());


                // Clips are loaded only once categories and tags exist, since Load is handed both.
                this.clips = new ClipList();
                this.clips.Load(this.categories, this.settings.Tags);

                // Views are built from the loaded clips and then filtered to the active category
                // chosen above.
                this.clipViews = new Types.ClipViewList(this.clips);
                this.clipViews.SetActiveCategory(this.categories.ActiveCategory);

                this.sequences = new Types.SequenceList();
                // Sequences need the clips and the playlists, both of which are complete at this
                // point.
                this.sequences.TryLoadFromDisk(this.clips, this.playlists);

                // Each playlist reopens the sequence whose id it had stored as active.
                this.playlists.ForEach(x => x.LoadSequence(this.sequences.GetSequence(x.ActiveSequenceId)));

                // Writing straight back keeps the changes made above: dropped empty watcher paths,
                // added playlists, a new replay output or default category.
                this.settings.WriteToDisk();
                this.sequences.WriteToDisk();
            }

            #endregion

            #region Misc

            // LibVLC's native libraries must be located before the first LibVLC instance is
            // created. On Windows the path is relative to the working directory; elsewhere the
            // system's libvlc is used.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) Core.Initialize(@"bin\libvlc");
            else Core.Initialize();

            // Created only after Core.Initialize has located the native libraries; the hover
            // preview and editor module below both receive this instance.
            this.vlc = new LibVLC();

            // The importer is given the cleaned watcher paths and the clip list it adds imported
            // files to.
            this.mediaImporter = new Types.MediaImporter(
                this.settings.ReplayWatcherPaths, this.clips);

            // The scene switcher is shared by the scene selector factory and the playback handler,
            // so both act on one connection.
            this.obsSceneSwitcher = new ObsSceneSwitcher(this.settings.ObsWebsocket);
            this._sceneSelectorFactory = new Types.SceneSelectorFactory(this.obsSceneSwitcher);

            this.playbackHandler = new Types.PlaybackHandler(this.settings.Playback, this.obsSceneSwitcher);

            // The encoder works from the saved encoder settings; it is enabled only at the end of
            // Startup.
            this.outputProcessor = new Types.OutputProcessor(this.settings.Encoder);

            // A connection attempt is made here only when the saved websocket settings ask for it
            // at startup.
            if (this.obsSceneSwitcher.Args.ConnectAtStartup) this.obsSceneSwitcher.TryObsConnect();

            #endregion

            #region UI
            {
                // The hover preview, clip info form and tag selector are created once and reused
                // by the handlers of every clip view registered below.
                var formHoverPreview = new Controls.FormClipHoverPreview(this.vlc);
                var formEditClip = new FormEditClip();
                var formEditTag = new Controls.DialogFormTagSelector(this.settings.Tags);

                // Actions must be registered first, because the default-hotkey step below reads
                // commandHandler.ProgramActions.
                this.RegisterProgramActions();

                this.commandHandler.UserCommands = this.settings.UserCommands;
                this.settings.UserCommands.ForEach(this.commandHandler.PopulateCommandActions);


                // Toggle Playlist Slow once shared id 231 with Switch to Playlist; its saved default
                // key M would shadow the one added below for its own id.
                this.settings.Hotkeys.RemoveAll(h => h.ProgramActionId == 231 && h.LocalKeys == Keys.M);

                // Each action that has a default key and no saved hotkey for its id gets one saved
                // hotkey with that key. Example: Set In Point (513) with no saved entry gets I; an
                // action already bound to any key keeps only its saved bindings.
                this.commandHandler.ProgramActions
                    .Where(p => p.DefaultHotkey != Keys.None &&
                                !this.settings.Hotkeys.Any(h => h.ProgramActionId == p.Id))
                    .ForEach(p => this.settings.Hotkeys.Add(
                        new UrzHotkey.Hotkey { ProgramActionId = p.Id, LocalKeys = p.DefaultHotkey.GetValueOrDefault()}));

                // The settings module receives the settings, the scene switcher and the command
                // handler, so it can edit hotkeys and commands against the registered actions.
                this.settingsModule = new Controls.SettingsModule.SettingsModule();
                this.settingsModule.Initialize(this.settings, this.obsSceneSwitcher, this.commandHandler);

                // WinForms keeps the form at or above its MinimumSize of 948 x 600, so a smaller
                // saved size is raised to that. The size is set before the modules are placed, so
                // their anchors keep them where they are placed whatever the designer's scaling.
                this.Size = this.settings.MainWindowSize;

                // Placed just right of the logo, which ends at x = 7 + 166 = 173, with a fixed
                // height of 44 to match the title buttons, and stretched sideways as the window
                // widens; it is added to the title panel further down.
                this.playbackModule = new Controls.PlaybackModule(this.playbackHandler, this._sceneSelectorFactory)
                {
                    Location = new Point(180, 7), MinimumSize = new Size(550, 44), MaximumSize = new Size(Int32.MaxValue, 44),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
                };
                // Clips in a deleted category move to the first one before the library module
                // drops the category's page, so their views move with them.
                this.categories.Removed
                    .Subscribe(this.clips.ReplaceDeletedCategory);
                // The library fills the area under the playback module and is anchored on all four
                // sides, so it grows with the window.
                this.libraryModule = new Controls.LibraryModule.LibraryModule(this.clipViews, this.categories)
                {
                    Location = new Point(0, this.playbackModule.Bottom), Margin = Padding.Empty,
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                };
                // Hidden replay panel of 120 by 120 at the library's lower left corner.
                this.replayPanel = new Controls.OutputModule.ReplayPanel(this.replayOutput, this._sceneSelectorFactory)
                {Location = new Point(this.libraryModule.Left, this.libraryModule.Bottom), Size = new Size(120, 120), Visible = false};

                // A horizontal split to the right of the library, playlists above and sequence
                // library below, as wide as the output modules and as tall as the library; it is
                // anchored top, bottom and right, so only the library widens.
                var innerContainer = new SplitContainer
                {
                    Orientation = Orientation.Horizontal,
                    Size = new Size(OutputModuleValues.MainWidth, this.libraryModule.Height),
                    Location = new Point(this.libraryModule.Right, this.libraryModule.Top),
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right,
                    BorderStyle = BorderStyle.None
                };

                // Both modules fill their split panels, so moving the splitter resizes them.
                this.playlistModule = new Controls.OutputModule.PlaylistModule(this.playlists, this._sceneSelectorFactory) { Dock = DockStyle.Fill };
                this.sequenceLibraryModule = new Controls.SequenceLibraryModule.SequenceLibraryModule(this.sequences) { Dock = DockStyle.Fill };

                innerContainer.Panel1.Controls.Add(this.playlistModule);
                innerContainer.Panel2.Controls.Add(this.sequenceLibraryModule);

                // The bar sits under the sequence library, in the same split container panel, and
                // takes its height from the library only while it shows, that is while a loaded
                // command is marked for quick access.
                this._commandQuickAccessPanel = new Controls.CommandQuickAccessPanel(this.settings.UserCommands)
                    {Dock = DockStyle.Bottom};
                // Added after the sequence library, which is docked Fill, so the bar docked Bottom
                // takes its place first and the library fills what remains.
                innerContainer.Panel2.Controls.Add(this._commandQuickAccessPanel);
                // The title panel is docked Top and was added by the designer, so these controls
                // sit under it at the positions computed above.
                this.Controls.AddRange(new Control[] { this.libraryModule, this.replayPanel, innerContainer});
                // The playback module goes inside the title panel, between the logo and the
                // right-anchored buttons.
                this.titlePanel.Controls.Add(this.playbackModule);

                this.editorModule = new Controls.EditorModule2(this.vlc);
                // The module stays Visible itself; whether it can be seen depends on the editor
                // form that hosts it.
                this.editorModule.Visible = true;

                // The editor form wraps the module and is shown and hidden by the editor button
                // and by clip views.
                this.editorForm = new Controls.EditorForm(this.editorModule);

                // This list is filled once here from the outputs plus the replay output, and is
                // then handed to the output settings form. Playlists added later are not added
                // to it.
                var playlistOutputs = new QuaroNix.RxList<Types.OutputBase>();
                this.settings.Outputs.ForEach(playlistOutputs.Add);
                playlistOutputs.Add(this.replayOutput);

                // One settings form is shared by every output; RegisterOutputHandlers shows it for
                // whichever output asks.
                var outputSettingsForm = new Controls.SettingsModule.OutputSettingsForm();
                outputSettingsForm.Initialize(playlistOutputs);

                // Runs after the modules exist, because the drag list includes the library,
                // playlist and editor modules.
                this.EnableDragging();
                // Hotkeys are enabled only now, with all actions registered, defaults added and
                // the editor form created, and are bound to both windows so they fire from either.
                this.hotkeyManager.EnableHotkeys(this.commandHandler, this.settings.Hotkeys, new Control[] {this, this.editorForm});

                // The import dialog accepts several files at once; on any result other than OK
                // nothing is queued, otherwise each chosen path is queued with the importer in the
                // order the dialog returns them.
                this.libraryModule.MediaImportRequested.Subscribe(_ =>
                {
                    using(var ofd = new OpenFileDialog {
                               Filter = "Compatible files (*mp4;*.mkv)|*.mp4;*.mkv|All files (*.*)|*.*",
                               Multiselect = true}) {
                        if (ofd.ShowDialog() != DialogResult.OK)
                            return;

                       foreach(var name in ofd.FileNames)
                           this.mediaImporter.QueueFileForImport(name);
                    }
                });

                // A command chosen in the quick-access bar runs through the same handler as
                // hotkeys do.
                this._commandQuickAccessPanel.CommandInvoked.Subscribe(this.commandHandler.Execute);

                // Setting Cancel turns closing the editor window into hiding it, so the same form
                // and its loaded clip survive and Show can bring it back.
                this.editorForm.Events().FormClosing.Subscribe(e =>
                {
                    e.Cancel = true;
                    this.editorForm.Hide();
                });

                // Fires on every show and hide: the button is lit while the editor is visible, and
                // the open state is saved at once.
                this.editorForm.Events().VisibleChanged.Subscribe(_ =>
                {
                    this.editorButton.BackColor = this.editorForm.Visible ?GlobalStatic.LocalColor.OnColor : GlobalStatic.LocalColor.Header;
                    this.editorButton.ForeColor = this.editorForm.Visible ?GlobalStatic.LocalColor.OnText : Color.White;

                    this.settings.EditorOpen = this.editorForm.Visible;
                    this.settings.WriteToDisk();
                });

                // The editor button toggles the window; Show with this form as owner keeps the
                // editor tied to the main window.
                this.editorButton.Events().MouseClick.Subscribe(_ =>
                {
                    if (!this.editorForm.Visible)
                    {
                        this.editorForm.Show(this);
                    }
                    else
                    {
                        this.editorForm.Hide();
                    }
                });

                // Each clip edit is saved immediately; a removal first takes the clip out of the
                // list and then saves, so the file no longer holds it.
                formEditClip.ClipChanged += (_, _) => { this.clips.WriteToDisk(); };
                formEditClip.ClipRemoved += (_, e) =>
                {
                    this.clips.RemoveClip(e.Clip);
                    this.clips.WriteToDisk();
                };

                // The settings button toggles the settings module; showing and hiding it also
                // turns hotkeys off and on through the VisibleChanged handlers below.
                this.settingsButton.Events().MouseClick.Subscribe( _ =>
                {
                    if (!this.settingsModule.Visible)
                    {
                        this.ShowSettingsPanel();
                    }
                    else
                    {
                        this.HideSettingsPanel();
                    }
                });

                // Close raises FormClosing, whose handler saves size, settings, clips and
                // sequences, before Dispose releases the form.
                this.closeButton.Events().MouseClick.Subscribe(_ =>
                {
                    this.Close();
                    this.Dispose();
                });

                // Double-clicking the thin status strip switches between normal and maximized; any
                // state other than Normal, minimized included, goes back to Normal.
                this.statusPanel.Events().DoubleClick.Subscribe( _ =>
                {
                    this.WindowState = this.WindowState == FormWindowState.Normal
                        ? FormWindowState.Maximized
                        : FormWindowState.Normal;

                });


                // On close, window size, settings, clips and sequences are all written to disk.
                // The editor's player is stopped, so its threads do not keep the process alive.
                this.FormClosing += (_, _) =>
                {
                    // The current size is stored before the settings are written, so the next
                    // start restores it through MainWindowSize.
                    this.settings.MainWindowSize = this.Size;
                    this.settings.WriteToDisk();
                    this.clips.WriteToDisk();
                    this.sequences.WriteToDisk();
                    this.editorModule.UnloadClip();
                };

                // While the settings module is visible both global and local hotkeys are off, so
                // no key pressed there runs an action.
                this.settingsModule.Events().VisibleChanged.Where(_ => this.settingsModule.Visible).Subscribe(_ =>
                {
                    this.hotkeyManager.DisableGlobalHotkeys();
                    this.hotkeyManager.DisableLocalHotkeys();
                });
                // On hiding, settings are saved and hotkeys are enabled again from the current
                // list, so bindings edited in the settings take effect.
                this.settingsModule.Events().VisibleChanged.Where(_ => !this.settingsModule.Visible).Subscribe(_ =>
                {
                    this.settings.WriteToDisk();
                    this.hotkeyManager.EnableHotkeys(this.commandHandler, this.settings.Hotkeys, new Control[] { this, this.editorForm });
                    // Mono leaves the keys with the hidden settings window until the main window
                    // takes the focus back.
                    this.Focus();
                });

                // Routes one clip view's requests to outputs, editor, forms and preview; it runs
                // for each view present now and for each view added later.
                void RegisterClipViewHandlers(ClipView clipView)
                {
                    // With OutputByTab on, a clip goes to its category's playlist, or to the
                    // active playlist when the category has none; with it off, always to the
                    // active playlist.
                    clipView.QueueRequested.Select(view =>
                    {
                        return this.settings.OutputByTab ? (view.Clip, view.Category.Output 
                            ?? this.playlists.ActiveOutput) : (view.Clip, this.playlists.ActiveOutput);
                    }).Subscribe(x => x.Item2.QueueClip(x.Item1));

                    // Removal picks the playlist by the same rule as queuing, read again at the
                    // time of the request.
                    clipView.DequeueRequested.Select(view =>
                    {
                        return this.settings.OutputByTab ? (view.Clip, view.Category.Output 
                            ?? this.playlists.ActiveOutput) : (view.Clip, this.playlists.ActiveOutput);
                    }).Subscribe(x => x.Item2.DequeueClip(x.Item1));

                    // Replay requests always go to the single replay output, whatever the playlist
                    // settings.
                    clipView.ReplayQueueRequested.Subscribe(x => this.replayOutput.QueueClip(x.Clip));

                    // The hover preview is stopped before the clip is loaded, so the preview does
                    // not keep playing beside the editor.
                    clipView.EditorRequested.Subscribe(view =>
                    {
                        formHoverPreview.Stop();

                        this.editorModule.LoadClip(view);
                        this.editorForm.Show(this);
                    });

                    clipView.InfoFormRequested.Subscribe(clip =>
                    {
                        formEditClip.Load(clip);
                    });

                    // The tag selector is modal and receives the view's clip together with the
                    // second value of the request.
                    clipView.TagSelectorRequested.Subscribe(x =>
                    {
                        formEditTag.ShowDialog(clipView.Clip, x.Item2);
                    });

                    // LibraryPreviewEnabled is read at each event, so switching the setting takes
                    // effect without subscribing again.
                    clipView.PreviewRequested
                        .Where(_ => this.settings.LibraryPreviewEnabled)
                        .Subscribe(x => formHoverPreview.QueuePlayback(x.Item1, x.Item2));

                    clipView.PreviewAbortRequested
                        .Where(_ => this.settings.LibraryPreviewEnabled)
                        .Subscribe(_ => formHoverPreview.Stop());
                }

                // Subscribing to Added before walking the existing views means no view added from
                // here on misses its handlers.
                this.clipViews.Added.Subscribe(RegisterClipViewHandlers);
                this.clipViews.ForEach(RegisterClipViewHandlers);

                // Clips carrying a deleted tag are passed to the clip list's replacement handler.
                this.settings.Tags.Removed.Subscribe(this.clips.ReplaceDeletedTag);

                // Playlists added later get the same output handlers as the existing ones.
                this.playlists.Added.Subscribe(x => this.RegisterOutputHandlers(x, outputSettingsForm));

                // Categories on a removed playlist fall back to the first one, as at startup.
                this.playlists.Removed.Subscribe(output =>
                {
                    // OutputId is updated along with Output, so the new link is what the settings
                    // save.
                    this.categories.Where(cat => cat.OutputId == output.Id)
                        .ForEach(cat =>
                        {
                            cat.Output = this.playlists.First();
                            cat.OutputId = cat.Output.Id;
                        });

                    this.settings.WriteToDisk();
                });

                // Every existing playlist and the replay output get processing, playback,
                // new-sequence and settings-form handlers.
                this.playlists.ForEach(x => this.RegisterOutputHandlers(x, outputSettingsForm));
                this.RegisterOutputHandlers(this.replayOutput, outputSettingsForm);

                // Any change on the sequence list is written to disk straight away.
                this.sequences.Changed.Subscribe(_ => this.sequences.WriteToDisk());

                // Existing sequences get handlers now and new ones as they are added.
                this.sequences.ForEach(this.RegisterSequenceHandlers);
                this.sequences.Added.Subscribe(this.RegisterSequenceHandlers);

                // WhenAnyValue emits the current return scene at subscription, so the playback
                // module shows it from the start and on every change.
                this.obsSceneSwitcher.WhenAnyValue(x => x.ReturnScene).Subscribe(x => this.playbackModule.SetReturnSceneText(x));
                // When the watched folders change, the importer is given the whole current list
                // again.
                this.settings.ReplayWatcherPaths.Changed.Subscribe(_ => { this.mediaImporter.Populate(this.settings.ReplayWatcherPaths); });
                // WhenAnyValue pushes the saved copy setting to the importer at once and on each
                // later change.
                this.settings.WhenAnyValue(x => x.CopyImportedFiles).Subscribe(x => this.mediaImporter.CopyImportedFiles = x);

                // BindViewAndSortModes keeps view and sort mode in sync both ways, starting from the
                // saved settings.
                this.BindViewAndSortModes();

                // The first playlist becomes active at each start.
                this.playlists.SetActive(this.playlists.First());
                // The encoder is enabled last, after every output and sequence has its handlers.
                this.outputProcessor.Enable();

                // Take(1) ends the subscription after the first Shown event, so the update check
                // runs once per run.
                this.Events().Shown.Take(1).Subscribe(_ =>
                {
                    this.CheckForUpdates();
                });
            }
            #endregion

        #endregion
        }

        /// <summary>
        /// Registers actions on the handler by string key and display name, with an optional input
        /// control type and the data that control picks from. Switch-style actions read x as a
        /// boxed long: 0 sets false, 1 sets true, 2 flips the current value.
        /// </summary>
        void PopulateProgramActions()
        {
            #region Library

            {
                // Convert.ToInt32 accepts a boxed int or long; null becomes 0.
                this.commandHandler.Add("SelectPlaylist", "Select playlist", x =>
                    {
                        this.playlists.SetActive(Convert.ToInt32(x));
                    }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput),
                    this.playlists);
                this.commandHandler.Add("CreateSequence", "Create new sequence", x =>
                    {
                        // A new sequence is created in the sequence list and loaded into the
                        // chosen playlist.
                        this.playlists.GetOutput(Convert.ToInt32(x)).LoadSequence(this.sequences.CreateSequence());
                    }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                    this.playlists);
                this.commandHandler.Add("ClearPlaylist", "Clear playlist",
                    x => { this.playlists.GetOutput(Convert.ToInt32(x)).Clear(); },
                    typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                    this.playlists);
                // As an Action<object>, this async lambda returns to its caller at the first
                // incomplete await, and encoding carries on after that.
                this.commandHandler.Add("EncodePlaylist", "Encode playlist", async x =>
                    {
                        await this.outputProcessor.Process(this.playlists.GetOutput(Convert.ToInt32(x)).Sequence, true);
                    }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput),
                    this.playlists);
                // Setting Saved raises the sequence's Saved change, which RegisterSequenceHandlers
                // turns into a write of the sequence list.
                this.commandHandler.Add("SaveSequence", "Save sequence",
                    x => { this.playlists.GetOutput(Convert.ToInt32(x)).Sequence.Saved = true; },
                    typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                    this.playlists);
                this.commandHandler.Add("SetPlaylistMuted", "Set playlist muted", x =>
                    {
                        // A value that is not a boxed long, null included, counts as 0 and sets
                        // false; a long other than 0, 1 or 2 matches no arm and throws
                        // SwitchExpressionException.
                        this.playlists.ActiveOutput.Args.Mute = (x as long? ?? 0) switch
                        {
                            0 => false,
                            1 => true,
                            2 => !this.playlists.ActiveOutput.Args.Mute
                        };
                    }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput),
                    null);
                this.commandHandler.Add("SetPlaylistSlow", "Set playlist slow", x =>
                    {
                        this.playlists.ActiveOutput.Args.Slow = (x as long? ?? 0) switch
                        {
                            0 => false,
                            1 => true,
                            2 => !this.playlists.ActiveOutput.Args.Slow,
                        };
                    }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput),
                    null);
                this.commandHandler.Add("SetPlaylistMusic", "Set playlist music enabled", x =>
                    {
                        this.playlists.ActiveOutput.Args.Music = (x as long? ?? 0) switch
                        {
                            0 => false,
                            1 => true,
                            2 => !this.playlists.ActiveOutput.Args.Music,
                        };
                    }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput),
                    null);

                // Playback starts on the playlist that the number selects.
                this.commandHandler.Add("PlaylistPlay", "Playback playlist",
                    x => { this.playbackHandler.Start(this.playlists.GetOutput(Convert.ToInt32(x))); },
                    typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                    this.playlists);
                this.commandHandler.Add("ReplayPlay", "Playback replay",
                    x => { this.playbackHandler.Start(this.replayOutput); });


                this.commandHandler.Add("PlaybackStop", "Stop active playback", _ => { this.playbackHandler.Stop(); });
                // These switches act on the playback handler's shared Args, so they affect every
                // output played afterwards.
                this.commandHandler.Add("SetPlaybackSwitcher", "Set OBS scene switcher", x =>
                {
                    this.playbackHandler.Args.ObsSceneSwitcherEnabled = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playbackHandler.Args.ObsSceneSwitcherEnabled,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);
                this.commandHandler.Add("SetFilePlayback", "Set file playback", x =>
                {
                    this.playbackHandler.Args.FileOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playbackHandler.Args.FileOutputEnabled,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);
                this.commandHandler.Add("SetNdiPlayback", "Set NDI playback", x =>
                {
                    this.playbackHandler.Args.NdiOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playbackHandler.Args.NdiOutputEnabled,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);
                this.commandHandler.Add("SetProjectorPlayback", "Set projector playback", x =>
                {
                    this.playbackHandler.Args.ProjectorOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playbackHandler.Args.ProjectorOutputEnabled,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);


                // The category list and the views are both moved, since the views do not follow
                // the category list on their own here.
                this.commandHandler.Add("LibraryNextTab", "Select next library tab", _ =>
                {
                    this.categories.SetNextActive();
                    this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
                });

                this.commandHandler.Add("LibraryPreviousTab", "Select previous library tab", _ =>
                {
                    this.categories.SetPreviousActive();
                    this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
                });

                this.commandHandler.Add("QueueAllClips", "Add all clips to playlist", _ =>
                {
                    this.clipViews.QueueAll(this.categories.ActiveCategory);
                });

                this.commandHandler.Add("QueueAllClipsWithTag", "Add all clips with tag to playlist", x =>
                {
                    // The tag is taken by position in the settings' tag list.
                    this.clipViews.QueueAll(this.categories.ActiveCategory, this.settings.Tags[Convert.ToInt32(x)]);
                }, typeof(ZalroRo.Settings.ActionDataInputControls.IntegerInput), null);

                // The most recent clip is the last one in the clip list whose category is the
                // active tab; when there is none, LastOrDefault gives null and that is what gets
                // queued.
                this.commandHandler.Add("QueueLatestClip", "Queue most recent clip", _ =>
                {
                    this.playlists.ActiveOutput.QueueClip(this.clips.LastOrDefault(x => x.Category == this.categories.ActiveCategory));
                });

                this.commandHandler.Add("DequeueAllClips", "Remove all clips from playlist", _ =>
                {
                    this.clipViews.DequeueAll(this.categories.ActiveCategory);
                });



                // Same choice of clip as above, sent to the replay output instead of the active
                // playlist.
                this.commandHandler.Add("InstantReplayLatest", "Instant replay newest clip", _ =>
                {
                    this.replayOutput.QueueClip(this.clips.LastOrDefault(x => x.Category == this.categories.ActiveCategory));
                });
                this.commandHandler.Add("ReplayPlay", "Playback replay", _ =>
                {

                    MessageBox.Show("");
                });


                // Automatic playback makes an output start playing by itself once processing has
                // finished; see RegisterOutputHandlers.
                this.commandHandler.Add("SetPlaylistAutomaticPlayback", "Set playlist automatic playback", x =>
                {
                    this.playlists.ActiveOutput.AutomaticPlayback = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.playlists.ActiveOutput.AutomaticPlayback,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);

                this.commandHandler.Add("SetReplayMuted", "Set replay muted", x =>
                {
                    this.replayOutput.Args.Mute = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.replayOutput.Args.Mute,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);
                this.commandHandler.Add("SetReplaySlow", "Set replay slow", x =>
                    {
                        this.replayOutput.Args.Slow = (x as long? ?? 0) switch
                        {
                            0 => false, 1 => true, 2 => !this.replayOutput.Args.Slow,
                        };
                    }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput),
                    null);
                this.commandHandler.Add("SetReplayMusic", "Set replay music enabled", x =>
                    {
                        this.replayOutput.Args.Music = (x as long? ?? 0) switch
                        {
                            0 => false, 1 => true, 2 => !this.replayOutput.Args.Music,
                        };
                    }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput),
                    null);
                this.commandHandler.Add("SetReplayAutomaticPlayback", "Set replay automatic playback", x =>
                {
                    this.replayOutput.AutomaticPlayback = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.replayOutput.AutomaticPlayback,
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput), null);

                this.commandHandler.Add("ApplyTagLatest", "Apply tag to latest clip", x =>
                {
                    var tag = this.settings.Tags[Convert.ToInt32(x)];

                    this.clipViews.Where(c => c.Category == this.categories.ActiveCategory).LastOrDefault().Clip.Tag = tag;
                }, typeof(ZalroRo.Settings.ActionDataInputControls.IntegerInput), null);


                this.commandHandler.Add("PlaylistSelectNext", "Select next playlist", _ => this.playlists.SetNextActive());
                this.commandHandler.Add("PlaylistSelectPrevious", "Select previous playlist", _ => this.playlists.SetPreviousActive());
                // Blocks the thread that runs the action for the given number of seconds; for
                // example 3 becomes Sleep(3000).
                this.commandHandler.Add("Pause", "Pause (seconds)", x => System.Threading.Thread.Sleep(Convert.ToInt32(x) * 1000),
                    typeof(ZalroRo.Settings.ActionDataInputControls.IntegerInput), null);
            }

            #endregion
        }

        /// <summary>
        /// Builds ProgramAction objects for library tab and queue actions, then marks each with the
        /// Library category before adding it to the handler.
        /// </summary>
        void PopulateLibraryActions()
        {
            var actions = new List<global::ZalroRo.ProgramAction>();

            // Playlist picker controls get the playlist list as their data; any other input type
            // gets null.
            void AddAction(int id, string name, Action<object> action, Type dataWidgetType = null,
                bool hotkeyEnabled = false, Keys? defaultHotkey = null)
            {
                actions.Add(new global::ZalroRo.ProgramAction(id,
                    name,
                    action,
                    dataWidgetType,
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput) ||
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent)
                        ? this.playlists
                        : null,
                    hotkeyEnabled, defaultHotkey));
            }

            // Ctrl+Tab by default, and Ctrl+Shift+Tab for the previous tab below.
            AddAction(174, "Switch to next Library tab", _ =>
            {
                this.categories.SetNextActive();
                this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
            }, null, true, Keys.Tab | Keys.Control);
            AddAction(139, "Switch to previous Library tab",  _ =>
            {
                this.categories.SetPreviousActive();
                this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
            }, null, true, Keys.Control | Keys.Tab | Keys.Shift);
            AddAction(149, "Queue all Clips in current Tab",  _ =>
            {
                this.clipViews.QueueAll(this.categories.ActiveCategory);
            }, null, true);
            AddAction(167, "Queue most recent clip in current Tab", _ =>
            {
                this.playlists.ActiveOutput.QueueClip(this.clips.LastOrDefault(x => x.Category == this.categories.ActiveCategory));
            },null,true);
            actions.ForEach(action =>
            {
                action.Category = "Library";
                this.commandHandler.Add(action);
            });
        }
        /// <summary>
        /// Builds the playlist actions with ids in the 200s and marks each with the Playlist
        /// category before adding it.
        /// </summary>
        void PopulatePlaylistActions()
        {
            var actions = new List<global::ZalroRo.ProgramAction>();
            // as int? accepts only a boxed int; null or a boxed long gives 0.
            Types.PlaylistOutput GetOutput(object obj) => this.playlists.GetOutput(obj as int? ?? 0);

            void AddAction(int id, string name, Action<object> action, Type dataWidgetType = null,
                bool hotkeyEnabled = false, Keys? defaultHotkey = null)
            {
                actions.Add(new global::ZalroRo.ProgramAction(id,
                    name,
                    action,
                    dataWidgetType,
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput) ||
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent)
                        ? this.playlists
                        : null,
                    hotkeyEnabled, defaultHotkey));
            }

            // The action receives the playlist number chosen in the picker.
            AddAction(231, "Switch to Playlist", x =>
            {
                this.playlists.SetActive(x as int? ?? 0);
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput));
            AddAction(275, "Switch to next Playlist", _ =>
            {
                this.playlists.SetNextActive();
            }, null, true, Keys.Right | Keys.Alt);
            AddAction(230, "Switch to previous Playlist", _ =>
            {
                this.playlists.SetPreviousActive();
            }, null, true, Keys.Left | Keys.Alt);

            AddAction(249, "Clear Playlist", x =>
            {
                GetOutput(x).Clear();
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput),
                true, Keys.Control | Keys.Back);
            // Ctrl+Enter by default; the playlist's sequence is handed to the encoder.
            AddAction(258, "Encode Playlist", async x =>
            {
                await this.outputProcessor.Process(GetOutput(x).Sequence, true);
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                true, Keys.Control | Keys.Enter);


            // The discard arm maps any long other than 0, 1 or 2 to false, so no value throws
            // here.
            AddAction(239, "Set Playlist Mute", x =>
                {
                    this.playlists.ActiveOutput.Args.Mute = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playlists.ActiveOutput.Args.Mute,
                        _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(222, "Set Playlist Slow", x =>
                {
                    this.playlists.ActiveOutput.Args.Slow = (x as long? ?? 0) switch
                    {
                        0 => false,
                        1 => true,
                        2 => !this.playlists.ActiveOutput.Args.Slow,
                        _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            // Flips the active playlist's slow flag; registered with M as its default key but with
            // hotkeys not enabled.
            AddAction(232, "Toggle Playlist Slow", _ =>
                {
                this.playlists.ActiveOutput.Args.Slow = !this.playlists.ActiveOutput.Args.Slow;
            }, null, false, Keys.M);


            actions.ForEach(action =>
            {
                action.Category = "Playlist";
                this.commandHandler.Add(action);
            });
        }


        /// <summary>
        /// Skips the check when settings turn it off. The await resumes on the UI thread, since it
        /// was started from the Shown event, so the notifier form is created there.
        /// </summary>
        private async void CheckForUpdates()
        {
            if (!this.settings.CheckForUpdates) return;

            var url = "https://updates.example/bramevel/version_pre";

            (bool newVersionAvailable, string _) result;

            // Any exception from the check, such as a network error, ends the method without a
            // message.
            try
            {
                result = await TelbeRia.Updater.CheckVersion(url, "Build 13 Pre 6");
            }
            catch
            {
                return; // don't harass the user if we cannot access the file
            }

            // The second value of the result is the text passed to the notifier window.
            if (result.newVersionAvailable)
            {
                new Controls.UpdateNotifierForm(result._).Show();
            }
        }


        /// <summary>
        /// Mono's containers move the focus on Alt+arrow keys, which .NET leaves to KeyDown, where
        /// the hotkeys Alt+Left and Alt+Right switch playlists.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) =>
            keyData is (Keys.Alt | Keys.Left) or (Keys.Alt | Keys.Right) ? false : base.ProcessDialogKey(keyData);

        /// <summary>
        /// Show with this form as owner keeps the settings window above the main window.
        /// </summary>
        private void ShowSettingsPanel()
        {
            this.settingsModule.Show(this);
        }

        private void HideSettingsPanel()
        {
            // Returns early when the module is already hidden, so Hide is only called on a visible
            // module.
            if (!this.settingsModule.Visible) return;
            this.settingsModule.Hide();
        }

        /// <summary>
        /// The window can be dragged by its background, the logo, the title bar and the large
        /// modules; this must run after those modules exist.
        /// </summary>
        private void EnableDragging()
        {
            this.dragEnabler.EnableDragging(new Control[]
            {
                this, this.logoPictureBox, this.statusPanel, this.titlePanel, this.libraryModule, this.playlistModule,
                this.editorModule
            });
        }

        /// <summary>
        /// Builds the playback actions with ids in the 400s, none with a hotkey, and marks each
        /// with the Playback category before adding it.
        /// </summary>
        void PopulatePlaybackActions()
        {
            var actions = new List<global::ZalroRo.ProgramAction>();
            Types.PlaylistOutput GetOutput(object obj) => this.playlists.GetOutput(obj as int? ?? 0);

            void AddAction(int id, string name, Action<object> action, Type dataWidgetType = null)
            {
                actions.Add(new global::ZalroRo.ProgramAction(id,
                    name,
                    action,
                    dataWidgetType,
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput) ||
                    dataWidgetType == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent)
                        ? this.playlists
                        : null));
            }


            // Starts playback of the playlist selected in the picker.
            AddAction(492, "Play Playlist", x =>
                {
                    this.playbackHandler.Start(GetOutput(x));
                }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent));
            // Stops whatever playback is running, without an input value.
            AddAction(413, "Stop Playback", _ =>
                {
                    this.playbackHandler.Stop();
                });

            AddAction(458, "Toggle OBS Scene Switcher", x =>
                {
                    this.playbackHandler.Args.ObsSceneSwitcherEnabled = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.playbackHandler.Args.ObsSceneSwitcherEnabled, _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(431, "Toggle File Playback", x =>
                {
                    this.playbackHandler.Args.FileOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.playbackHandler.Args.FileOutputEnabled, _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(410, "Toggle NDI Playback", x =>
                {
                    this.playbackHandler.Args.NdiOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.playbackHandler.Args.NdiOutputEnabled, _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(411, "Toggle Projector Playback", x =>
                {
                    this.playbackHandler.Args.ProjectorOutputEnabled = (x as long? ?? 0) switch
                    {
                        0 => false, 1 => true, 2 => !this.playbackHandler.Args.ProjectorOutputEnabled, _ => false
                    };
                }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            actions.ForEach(action =>
            {
                action.Category = "Playback";
                this.commandHandler.Add(action);
            });
        }
        /// <summary>
        /// Registers the actions Startup uses: each gets its id, a category from the first digit of
        /// the id, the picker data for its input control, hotkey flags and an optional run
        /// condition, and all are added to the handler together at the end.
        /// </summary>
        void RegisterProgramActions()
        {
            var actions = new List<global::ZalroRo.ProgramAction>();
            // A playlist number comes as a boxed int from the picker and as a boxed long from
            // settings.json; null becomes 0, the active playlist.
            Types.PlaylistOutput GetOutput(object obj) => this.playlists.GetOutput(Convert.ToInt32(obj));

            // Only the two playlist picker types receive data, the playlist list; every other
            // input type, null included, gets null.
            object GetInputData(Type type)
            {
                if (type == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput) ||
                    type == typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent))
                {
                    return this.playlists;
                }

                return null;
            }
            void AddAction(int id, string name, Action<object> action, Type dataWidgetType = null,
                bool hotkeyEnabled = false, Keys? defaultHotkey = null, Func<bool> condition = null)
            {
                // The category comes from the id's first digit. Example: 174 starts with 1 and
                // gives Library, 492 starts with 4 and gives Playback, and an id starting with 3
                // gives null.
                var category = id.ToString()[0] switch
                {
                    '1' => "Library",
                    '2' => "Playlist",
                    '4' => "Playback",
                    '5' => "Editor",
                    _ => null
                };

                actions.Add(new global::ZalroRo.ProgramAction(id, name, action, dataWidgetType, GetInputData(dataWidgetType),
                    hotkeyEnabled, defaultHotkey, category, condition));
            }

            #region Library

            // Actions run on the thread pool; those that change the library's controls run on the
            // library module's thread, and the next action of a command waits for them.
            AddAction(174, "Switch to next Library tab", _ => this.libraryModule.InvokeIfRequired(() =>
                {
                    this.categories.SetNextActive();
                    this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
                }, wait: true), null, true, Keys.Tab | Keys.Control);
            AddAction(139, "Switch to previous Library tab", _ => this.libraryModule.InvokeIfRequired(() =>
            {
                this.categories.SetPreviousActive();
                this.clipViews.SetActiveCategory(this.categories.ActiveCategory);
            }, wait: true), null, true, Keys.Control | Keys.Tab | Keys.Shift);
            AddAction(149, "Queue all Clips in current Tab", _ => this.playlistModule.InvokeIfRequired(() =>
            {
                this.clipViews.QueueAll(this.categories.ActiveCategory);
            }, wait: true), null, true);

            // ElementAtOrDefault returns the default value instead of throwing when the tag number
            // is past the end of the list.
            AddAction(148, "Queue all Clips with Tag", x => this.playlistModule.InvokeIfRequired(() =>
            {
                this.clipViews.QueueAll(this.categories.ActiveCategory, this.settings.Tags.ElementAtOrDefault(Convert.ToInt32(x)));
            }, wait: true), typeof(ZalroRo.Settings.ActionDataInputControls.IntegerInput));
            AddAction(167, "Queue most recent clip in current Tab", _ => this.playlistModule.InvokeIfRequired(() =>
            {
                this.playlists.ActiveOutput.QueueClip(this.clips.LastOrDefault(x => x.Category == this.categories.ActiveCategory));
            }, wait: true), null, true);

            // Cycles the views to their next view mode; BindViewAndSortModes copies the change
            // into the settings.
            AddAction(194, "Cycle library view mode", _ => this.libraryModule.InvokeIfRequired(() => this.clipViews.SetNextViewMode(), wait: true),
                null, true);
            AddAction(197, "Cycle library sort mode", _ => this.libraryModule.InvokeIfRequired(() => this.clipViews.SetNextSortMode(), wait: true),
                null, true);
            #endregion

            #region Playlist

            // Switching playlists shows another playlist panel, so it goes through the playlist
            // module's thread as well.
            AddAction(231, "Switch to Playlist", x => this.playlistModule.InvokeIfRequired(() =>
            {
                this.playlists.SetActive(Convert.ToInt32(x));
            }, wait: true), typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput));
            AddAction(275, "Switch to next Playlist", _ => this.playlistModule.InvokeIfRequired(() =>
            {
                this.playlists.SetNextActive();
            }, wait: true), null, true, Keys.Right | Keys.Alt);
            AddAction(230, "Switch to previous Playlist", _ => this.playlistModule.InvokeIfRequired(() =>
            {
                this.playlists.SetPreviousActive();
            }, wait: true), null, true, Keys.Left | Keys.Alt);

            // Clearing goes straight to the playlist without the module's thread, with
            // Ctrl+Backspace as default key.
            AddAction(249, "Clear Playlist", x =>
            {
                GetOutput(x).Clear();
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInput),
                true, Keys.Control | Keys.Back);
            // Ctrl+Enter by default; the lambda returns at the first await while the playlist's
            // sequence is still being encoded.
            AddAction(258, "Encode Playlist", async x =>
            {
                await this.outputProcessor.Process(GetOutput(x).Sequence, true);
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                true, Keys.Control | Keys.Enter);


            // The discard arm maps any long other than 0, 1 or 2 to false.
            AddAction(239, "Set Playlist Mute", x =>
            {
                this.playlists.ActiveOutput.Args.Mute = (x as long? ?? 0) switch
                {
                    0 => false,
                    1 => true,
                    2 => !this.playlists.ActiveOutput.Args.Mute,
                    _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(222, "Set Playlist Slow", x =>
            {
                this.playlists.ActiveOutput.Args.Slow = (x as long? ?? 0) switch
                {
                    0 => false,
                    1 => true,
                    2 => !this.playlists.ActiveOutput.Args.Slow,
                    _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            // This is the id that receives M through the default-hotkey step in Startup.
            AddAction(232, "Toggle Playlist Slow", _ =>
            {
                this.playlists.ActiveOutput.Args.Slow = !this.playlists.ActiveOutput.Args.Slow;
            }, null, true, Keys.M);

            // Listed with the playlist actions, but its id starts with 4, so it is filed under
            // Playback.
            AddAction(492, "Play Playlist", x =>
            {
                this.playbackHandler.Start(GetOutput(x));
            }, typeof(Controls.SettingsModule.ActionDataInputControls.PlaylistInputWithCurrent),
                hotkeyEnabled:true);
            AddAction(413, "Stop Playback", _ =>
            {
                this.playbackHandler.Stop();
            }, hotkeyEnabled:true);

            // Values follow the same 0, 1, 2 rule as the playlist switches, applied to the shared
            // playback Args.
            AddAction(458, "Toggle OBS Scene Switcher", x =>
            {
                this.playbackHandler.Args.ObsSceneSwitcherEnabled = (x as long? ?? 0) switch
                {
                    0 => false, 1 => true, 2 => !this.playbackHandler.Args.ObsSceneSwitcherEnabled, _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(431, "Toggle File Playback", x =>
            {
                this.playbackHandler.Args.FileOutputEnabled = (x as long? ?? 0) switch
                {
                    0 => false, 1 => true, 2 => !this.playbackHandler.Args.FileOutputEnabled, _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(410, "Toggle NDI Playback", x =>
            {
                this.playbackHandler.Args.NdiOutputEnabled = (x as long? ?? 0) switch
                {
                    0 => false, 1 => true, 2 => !this.playbackHandler.Args.NdiOutputEnabled, _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));
            AddAction(411, "Toggle Projector Playback", x =>
            {
                this.playbackHandler.Args.ProjectorOutputEnabled = (x as long? ?? 0) switch
                {
                    0 => false, 1 => true, 2 => !this.playbackHandler.Args.ProjectorOutputEnabled, _ => false
                };
            }, typeof(ZalroRo.Settings.ActionDataInputControls.BooleanInput));

            // Control.Visible reads false while the parent editor form is hidden, so this
            // condition lets editor actions run only while the editor window is shown. This one
            // has no default key.
            AddAction(502, "Toggle Editor Playback", _ =>
            {
                this.editorModule.TogglePlayback();
            }, null, true, null, () => this.editorModule.Visible);
            AddAction(513, "Set In Point", _ =>
            {
                this.editorModule.SetInPoint();
            }, null, true, Keys.I, () => this.editorModule.Visible);
            AddAction(514, "Set Out Point", _ =>
            {
                this.editorModule.SetOutPoint();
            }, null, true, Keys.O, () => this.editorModule.Visible);
            // OemOpenBrackets and OemCloseBrackets are the [ and ] keys.
            AddAction(523, "Go To In Point", _ =>
            {
                this.editorModule.GoToInPoint();
            }, null, true, Keys.OemOpenBrackets, () => this.editorModule.Visible);
            AddAction(524, "Go To Out Point", _ =>
            {
                this.editorModule.GoToOutPoint();
            }, null, true, Keys.OemCloseBrackets, () => this.editorModule.Visible);
            // OemPeriod, the full stop key, steps the editor player one frame.
            AddAction(543, "Advance One Frame", _ =>
            {
                this.editorModule.AdvancePlayerOneFrame();
            }, null, true, Keys.OemPeriod, () => this.editorModule.Visible);
            #endregion
            
            // All actions are added in one pass, in the order they were built above.
            actions.ForEach(this.commandHandler.Add);
        }

        /// <summary>
        /// Wires one sequence's requests to the encoder, the playlists and the playback handler; it
        /// runs for each loaded sequence and for each one added later.
        /// </summary>
        void RegisterSequenceHandlers(Types.Sequence sequence)
        {
            sequence.ProcessingRequested.Subscribe(async _ =>
            {
                // Processing is started from the async lambda and runs on without the subscriber
                // waiting for it.
                await this.outputProcessor.Process(sequence);
            });

            // A request without a target playlist goes to the active playlist. Playlists already
            // holding this sequence get a fresh one first, so the sequence ends up loaded only in
            // the active playlist. Nothing happens if it is already the active playlist's
            // sequence.
            sequence.EditRequested.Where(x => x == null).Where(_ => sequence != this.playlists.ActiveOutput.Sequence)
                .Subscribe(_ =>
                {
                    this.playlists.Where(x => x.Sequence == sequence).ForEach(
                        x => x.LoadSequence(this.sequences.CreateSequence()));

                    this.playlists.ActiveOutput.LoadSequence(sequence);
                });

            // A request naming a playlist loads the sequence there and makes that playlist active.
            sequence.EditRequested.Where(x => x != null).Where(_ => sequence != this.playlists.ActiveOutput.Sequence)
                .Subscribe(x =>
                {
                    x.LoadSequence(sequence);
                    this.playlists.SetActive(x);
                });

            // The preview only writes the target scene text while nothing is playing and the
            // target scene is not locked; hiding the preview clears it under the same test.
            sequence.PlaybackPreviewShown.Where(_ => !this.playbackHandler.PlaybackActive && !this.playbackHandler.Args.ObsTargetSceneLocked)
                .Subscribe(_ =>
                {
                    this.playbackModule.SetTargetSceneText(sequence.Playlist.PlaybackScene);
                });

            sequence.PlaybackPreviewHidden.Where(_ => !this.playbackHandler.PlaybackActive && !this.playbackHandler.Args.ObsTargetSceneLocked)
                .Subscribe(_ => this.playbackModule.SetTargetSceneText(string.Empty));

            // Playback is only started for an encoded sequence, with the scene and path of the
            // playlist it belongs to.
            sequence.PlaybackRequested.Where(_ => sequence.Encoded).Subscribe(_ =>
            {
                this.playbackHandler.Start(sequence, sequence.Playlist.PlaybackScene, sequence.Playlist.Path);
            });

            // WhenAnyValue emits the current value at subscription, so each registration writes
            // the list once, and every later change of Saved or Encoded writes it again.
            sequence.WhenAnyValue(x => x.Saved)
                .Subscribe(_ => this.sequences.WriteToDisk());
            sequence.WhenAnyValue(x => x.Encoded)
                .Subscribe(_ => this.sequences.WriteToDisk());
        }

        /// <summary>
        /// Wires one output's processing, playback, new-sequence and settings requests; the same
        /// method serves the playlists and the replay output.
        /// </summary>
        void RegisterOutputHandlers(Types.OutputBase output, Controls.SettingsModule.OutputSettingsForm outputSettingsForm)
        {
            output.ProcessingRequested.Subscribe(async _ =>
            {
                // The output folder is relative to the working directory and is created before
                // each encode if it is missing.
                if (!Directory.Exists("output")) Directory.CreateDirectory("output");

                await this.outputProcessor.Process(output.Sequence);

                // After encoding, automatic playback raises PlaybackRequested, which the handler
                // below turns into a start because the sequence is now encoded.
                if (output.AutomaticPlayback) output.PlaybackRequested.OnNext(Unit.Default);
            });

            // Requests for an output whose sequence is not encoded are ignored.
            output.PlaybackRequested.Where(_ => output.Sequence.Encoded)
                .Subscribe(_ => this.playbackHandler.Start(output));

            // The handler casts to PlaylistOutput, so only playlist outputs can load a new
            // sequence this way.
            output.NewSequenceRequested.Subscribe(_ =>
            {
                ((Types.PlaylistOutput)output).LoadSequence(this.sequences.CreateSequence());
            });

            // The shared settings form is shown for this output with the main window as owner.
            output.SettingsFormRequested.Subscribe(_ => outputSettingsForm.Show(output, this));
        }

        /// <summary>
        /// Keeps view mode and sort mode the same in the settings and the clip views in both
        /// directions. WhenAnyValue emits the saved values at once, so the views start from the
        /// settings, and each change made on the views is written back into the settings.
        /// </summary>
        void BindViewAndSortModes()
        {
            #region Data

            this.settings.WhenAnyValue(x => x.ViewMode).Subscribe(x => this.clipViews.ViewMode = x);
            this.clipViews.ViewModeChanged.Subscribe(x => this.settings.ViewMode = x);
            this.settings.WhenAnyValue(x => x.SortMode).Subscribe(x => this.clipViews.SortMode = x);
            this.clipViews.SortModeChanged.Subscribe(x => this.settings.SortMode = x);

            #endregion
        }
    }
}
