/*
 * Drives the main window, Form1, through reflection to check the settings window and what it
 * applies when it closes: hotkeys, user commands, the quick-access bar, and the encoder, playback
 * and about pages. Start shows a new Form1 and pumps messages once. Field then reads its private
 * state, Call invokes non-public methods, and Press feeds OnKeyDown as a key press would. Several
 * tests rely on calling ShowSettingsPanel and then HideSettingsPanel, after which edited hotkeys
 * and commands are saved and bound. Eventually waits for actions that finish through posted UI
 * work, and the update check runs against a local HttpListener.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bramevel.Controls.SettingsModule;
using Bramevel.Controls.SettingsPanel;
using Bramevel.Types;
using Xunit;
using ZalroRo;

namespace Bramevel.Tests;

/// <summary>
/// The settings window, hotkeys, user commands, quick access bar, about page and update check,
/// mostly through Form1 as the program starts it.
/// </summary>
public class SettingsWindowTests : InTempFolder
{
    /// <summary>
    /// Finds a non-public instance method on the object's runtime type and invokes it; a wrong name
    /// gives null, and the invoke then throws.
    /// </summary>
    private static object Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(o, args);

    private static void Press(Form form, Keys keys) => Call(form, "OnKeyDown", new KeyEventArgs(keys));

    /// <summary>
    /// Every descendant, depth first, with each control listed before its own children.
    /// </summary>
    private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

    /// <summary>The control a click at the centre of <paramref name="target"/> lands on.</summary>
    private static Control TopAt(Control root, Control target)
    {
        // Walks down from root, taking the child under the target's screen centre at each level
        // until none is hit. The last control hit is the one on top there, so a covered target
        // yields a different control.
        var point = target.PointToScreen(new Point(target.Width / 2, target.Height / 2));
        for (var c = root; ; )
        {
            var child = c.GetChildAtPoint(c.PointToClient(point));
            if (child == null) return c;
            c = child;
        }
    }

    private static Form1 Start()
    {
        var form = new Form1();
        form.Show();
        // One DoEvents lets the startup work that was posted run before the test touches the form.
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void SettingsWindowTurnsHotkeysOffAndSavesEditedBindingsOnHide()
    {
        using var form = Start();
        var settings = Field<Settings>(form, "settings");
        var module = Field<SettingsModule>(form, "settingsModule");

        Call(form, "ShowSettingsPanel");
        var selector = module.Controls.OfType<TelbeRia.SettingsForm.SettingsPanelSelector>().Single();
        var pages = selector.Controls.Cast<Control>().ToList();
        Assert.Equal(new[] { "Library", "Encoder", "Playback", "OBS", "Hotkeys", "Commands", "About" }, pages.Select(b => b.Text));
        selector.ShowPanel("About");
        // After switching to About, every page button must still be the top control at its own
        // centre, not covered by the page shown.
        Assert.All(pages, b => Assert.Same(b, TopAt(module, b)));

        // With the settings window open, pressing M must change nothing; the sleep gives any
        // posted action time to run.
        Press(form, Keys.M);
        Thread.Sleep(300);
        Assert.False(settings.Outputs.ActiveOutput.Args.Slow);

        // The hotkeys page writes an edited key straight into the binding.
        settings.Hotkeys.Single(h => h.ProgramActionId == 232).LocalKeys = Keys.N;
        Call(form, "HideSettingsPanel");

        // Hiding the window writes the settings to disk and turns hotkeys back on, so the file has
        // N and pressing N now toggles Slow.
        Assert.Equal(Keys.N, Settings.LoadStatic().Hotkeys.Single(h => h.ProgramActionId == 232).LocalKeys);
        Press(form, Keys.N);
        Assert.True(Eventually(() => settings.Outputs.ActiveOutput.Args.Slow, 5));
    }

    [Fact]
    public void CancelledWatchFolderPickerLeavesNoEntry()
    {
        using var form = Start();
        var settings = Field<Settings>(form, "settings");
        var module = Field<SettingsModule>(form, "settingsModule");
        Call(form, "ShowSettingsPanel");
        // A WinForms timer closes whichever form is modal after 300 ms, acting as the user's
        // cancel; it ticks on the UI thread while the dialog's own message loop runs.
        using var cancel = new System.Windows.Forms.Timer { Interval = 300, Enabled = true };
        cancel.Tick += (_, _) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)?.Close();

        // The button is found by Name anywhere under the module and clicked through its protected
        // OnMouseClick.
        Call(All(module).Single(c => c.Name == "addReplayWatcherButton"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

        Assert.Empty(settings.ReplayWatcherPaths);
        Assert.Empty(All(module).OfType<ReplayWatcherEntry>());
    }

    [Fact]
    public void ListPanelFollowsOnlyItsLatestListAndItsClear()
    {
        var first = new QuaroNix.RxList<Tag> { new Tag(), new Tag() };
        var second = new QuaroNix.RxList<Tag> { new Tag() };
        var panel = new QuaroNix.WinForms.ReactivePagedPanel<Tag, TagEntry>();
        panel.BindDataSource(first);
        panel.BindDataSource(second);

        // SetFirstActive must pick from second, the list bound last.
        panel.SetFirstActive();
        Assert.Same(second[0], panel.ActiveItem);
        // Adding to the earlier list must not add a control, and clearing the later one must empty
        // the panel.
        first.Add(new Tag());
        Assert.Single(panel.Controls);
        second.Clear();
        Assert.Empty(panel.Controls);
    }

    [Fact]
    public void EncoderPageSetsTheNextEncodesArguments()
    {
        var settings = new Settings();
        using var host = new Form();
        var page = new EncoderSettingsPanel(settings.Encoder);
        host.Controls.Add(page);
        host.Show();
        // Searches all descendants by control Name and expects exactly one match.
        T Find<T>(string name) where T : Control => (T)page.Controls.Find(name, true).Single();

        Find<NumericUpDown>("constantRateFactorNumeric").Value = 30;
        Find<ComboBox>("presetComboBox").SelectedIndex = 0;
        Find<CheckBox>("threadLimitCheckBox").Checked = true;
        Find<NumericUpDown>("threadLimitNumeric").Value = 2;
        Find<CheckBox>("bitrateMaxCheckBox").Checked = true;
        Find<NumericUpDown>("bitrateMaxNumeric").Value = 3000;
        settings.WriteToDisk();

        // GetEncoderString is a private static method of DraneNex.Methods, reached by reflection.
        var getEncoderString = typeof(DraneNex.Methods).GetMethod("GetEncoderString", BindingFlags.NonPublic | BindingFlags.Static)!;
        // After saving and reloading, each field shows in the string: preset index 0 is ultrafast,
        // CRF 30, 2 threads, and maxrate 3000k with bufsize at twice that, 6000k.
        Assert.Equal("\n\t-c:v libx264 -preset ultrafast -crf 30 -threads 2 -maxrate:v 3000k -bufsize 6000k",
            getEncoderString.Invoke(null, new object[] { Settings.LoadStatic().Encoder }));

        // Index 1 selects NVENC: its sub-panel shows, the x264 one hides, and the in-memory
        // settings now give h264_nvenc with -cq:v 19.
        Find<ComboBox>("encoderComboBox").SelectedIndex = 1;
        Assert.True(page.Controls.OfType<EncoderSettingsNvencSubPanel>().Single().Visible);
        Assert.False(page.Controls.OfType<EncoderSettingsX264SubPanel>().Single().Visible);
        Assert.StartsWith("\n\t-c:v h264_nvenc -cq:v 19", (string)getEncoderString.Invoke(null, new object[] { settings.Encoder }));
    }

    [Fact]
    public void PlaybackPageEndBufferShortensTheCountdown()
    {
        var settings = new Settings();
        var page = new PlaybackSettingsPanel(settings.Playback);
        ((CheckBox)page.Controls.Find("endBufferCheckBox", true).Single()).Checked = true;
        ((NumericUpDown)page.Controls.Find("endBufferNumeric", true).Single()).Value = 2000;
        settings.WriteToDisk();

        var loaded = Settings.LoadStatic();
        var handler = new PlaybackHandler(loaded.Playback, new ObsSceneSwitcher(loaded.ObsWebsocket));
        handler.Start(new Sequence { Encoded = true, Duration = TimeSpan.FromSeconds(10) });

        // An end buffer of 2000 on a 10 s encoded sequence leaves about 8 s; the range 7.5 to 8.0
        // leaves room for time spent since Start.
        Assert.InRange(handler.TotalSecondsRemaining, 7.5, 8.0);
        // Stop ends the countdown that Start began.
        handler.Stop();
    }

    [Fact]
    public void HotkeysPageShowsTheDefaultsAndTheirKeysWork()
    {
        using var form = Start();
        var settings = Field<Settings>(form, "settings");
        var actions = Field<CommandHandler>(form, "commandHandler").ProgramActions;
        // Every program action id must be unique, since hotkeys refer to actions by
        // ProgramActionId.
        Assert.Equal(actions.Count, actions.Select(a => a.Id).Distinct().Count());

        // Maps each hotkey row's first control text, the action name, to the text of the TextBox
        // in its second control, the key shown.
        var rows = All(Field<SettingsModule>(form, "settingsModule")).OfType<HotkeyEntry>()
            .ToDictionary(r => r.Controls[0].Text, r => r.Controls[1].Controls.OfType<TextBox>().Single().Text);
        Assert.Equal("Ctrl+Tab", rows["Switch to next Library tab"]);
        Assert.Equal("Alt+Right", rows["Switch to next Playlist"]);
        Assert.Equal("M", rows["Toggle Playlist Slow"]);
        Assert.Equal("I", rows["Set In Point"]);

        // ProcessDialogKey must not consume Alt+Right, which leaves it for OnKeyDown; that then
        // switches to the second playlist.
        Assert.False((bool)Call(form, "ProcessDialogKey", Keys.Alt | Keys.Right));
        Press(form, Keys.Alt | Keys.Right);
        Assert.True(Eventually(() => settings.Outputs.ActiveOutput == settings.Outputs[1], 5));

        settings.Hotkeys.Single(h => h.ProgramActionId == 230).GlobalKeys = Keys.Control | Keys.F7;
        Call(form, "ShowSettingsPanel");
        Call(form, "HideSettingsPanel");
        // Opening and then hiding the window registers the global key with NHotkey under the
        // action id "230".
        var global = NHotkey.WindowsForms.HotkeyManager.Current.Hotkeys["230"];
        Assert.Equal(Keys.Control | Keys.F7, global.Keys);
        // Calling the registered handler directly, as a global key press would, must move back to
        // the first playlist.
        global.Handler(null, new NHotkey.HotkeyEventArgs("230"));
        Assert.True(Eventually(() => settings.Outputs.ActiveOutput == settings.Outputs[0], 5));
    }

    [Fact]
    public void CommandSurvivesARestartAndRunsFromItsKeyAndQuickAccessButton()
    {
        using (var first = Start())
        {
            var actions = Field<CommandHandler>(first, "commandHandler").ProgramActions;
            // The first window adds a command bound to F5 and shown in quick access; hiding the
            // settings window saves it before this form is disposed.
            var command = new UserCommand { Name = "Slow and clear 2", LocalHotkey = Keys.F5, ShowInQuickAccess = true };
            command.Add(actions.Single(a => a.Name == "Set Playlist Slow"), 2L);
            command.Add(actions.Single(a => a.Name == "Clear Playlist"), 2);
            Field<Settings>(first, "settings").UserCommands.Add(command);
            Call(first, "ShowSettingsPanel");
            Call(first, "HideSettingsPanel");
        }

        // A second Form1 loads the saved command from disk.
        using var form = Start();
        var playlists = Field<Settings>(form, "settings").Outputs;
        playlists[1].QueueClip(new Clip());
        Press(form, Keys.F5);
        // F5 must leave the first playlist Slow and the second empty.
        Assert.True(Eventually(() => playlists[0].Args.Slow && !playlists[1].Sequence.Items.Any(), 5));

        var bar = Field<Bramevel.Controls.CommandQuickAccessPanel>(form, "_commandQuickAccessPanel");
        var button = bar.Controls.Cast<Control>().Single();
        Assert.Equal("Slow and clear 2", button.Text);
        // The quick-access button must not be covered by another control.
        Assert.Same(button, TopAt(form, button));
        playlists[1].QueueClip(new Clip());
        Call(button, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        // Clicking runs the same command again: the first playlist's Slow is now off, and the
        // second playlist is cleared again.
        Assert.True(Eventually(() => !playlists[0].Args.Slow && !playlists[1].Sequence.Items.Any(), 5));
    }

    [Fact]
    public void CommandsNextActionSeesTheUiWorkOfTheOneBefore()
    {
        using var form = Start();
        var playlists = Field<Settings>(form, "settings").Outputs;
        var handler = Field<CommandHandler>(form, "commandHandler");
        var command = new UserCommand();
        command.Add(handler.ProgramActions.Single(a => a.Name == "Switch to Playlist"), 2);
        command.Add(handler.ProgramActions.Single(a => a.Name == "Clear Playlist"), 0);
        playlists[0].QueueClip(new Clip());
        playlists[1].QueueClip(new Clip());

        // Started where no UI context orders the actions, so each must finish its own work.
        Task.Run(() => handler.Execute(command)).Wait();

        // The clear must land on the playlist just switched to, the second, while the first keeps
        // its clip.
        Assert.True(Eventually(() => !playlists[1].Sequence.Items.Any(), 5));
        Assert.Single(playlists[0].Sequence.Items);
    }

    [Fact]
    public void RemovedCommandFreesItsKeysForTheNextCommand()
    {
        using var form = Start();
        var settings = Field<Settings>(form, "settings");
        var actions = Field<CommandHandler>(form, "commandHandler").ProgramActions;
        var removed = new UserCommand { LocalHotkey = Keys.L, GlobalHotkey = Keys.Control | Keys.F8 };
        removed.Add(actions.Single(a => a.Name == "Set Playlist Slow"), 1L);
        settings.UserCommands.Add(removed);
        Call(form, "ShowSettingsPanel");
        // Applying once binds the local and global keys of the command that is about to be
        // removed.
        Call(form, "HideSettingsPanel");

        settings.UserCommands.Remove(removed);
        var next = new UserCommand { LocalHotkey = Keys.L };
        next.Add(actions.Single(a => a.Name == "Set Playlist Mute"), 1L);
        settings.UserCommands.Add(next);
        Call(form, "ShowSettingsPanel");
        Call(form, "HideSettingsPanel");
        // L now belongs to the new command, so pressing it must set Mute and leave Slow off.
        Press(form, Keys.L);

        Assert.True(Eventually(() => settings.Outputs[0].Args.Mute, 5));
        Assert.False(settings.Outputs[0].Args.Slow);
        // Global hotkeys are keyed by the command's Id string, and the removed command's entry
        // must be gone.
        Assert.False(NHotkey.WindowsForms.HotkeyManager.Current.Hotkeys.ContainsKey(removed.Id.ToString()));
    }

    [Fact]
    public void CommandEditorsRemoveButtonIsShownAndRemovesTheCommand()
    {
        using var form = Start();
        var settings = Field<Settings>(form, "settings");
        var module = Field<SettingsModule>(form, "settingsModule");
        settings.UserCommands.Add(new UserCommand { Name = "Gone" });
        Call(form, "ShowSettingsPanel");
        module.Controls.OfType<TelbeRia.SettingsForm.SettingsPanelSelector>().Single().ShowPanel("Commands");
        // DoEvents lets the Commands page lay out before bounds are compared.
        Application.DoEvents();

        var entry = All(module).OfType<global::ZalroRo.Settings.UserCommandEntry>().Single();
        var remove = entry.RemoveButton;
        Assert.Same(entry, remove.Parent);
        // No other control in the entry may overlap the remove button, so the button is not
        // covered.
        Assert.DoesNotContain(entry.Controls.Cast<Control>(), c => c != remove && c.Bounds.IntersectsWith(remove.Bounds));
        Call(remove, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        Assert.Empty(settings.UserCommands);
    }

    [Fact]
    public void AboutPageShowsVersionUpdateChoiceAndLicenses()
    {
        var settings = new Settings();
        var about = new AboutPanel(settings);

        Assert.Contains(about.Controls.OfType<Label>(), l => l.Text.StartsWith("Build 13 Pre 6"));
        // Clearing the about page's only CheckBox must write through to CheckForUpdates at once.
        about.Controls.OfType<CheckBox>().Single().Checked = false;
        Assert.False(settings.CheckForUpdates);
        // The licences form's single TextBox must include the Newtonsoft.Json licence.
        Assert.Contains("Newtonsoft.Json", new AboutLicensesForm().Controls.OfType<TextBox>().Single().Text);
    }

    /// <remarks>Waits inside Task.Run, as PlaylistTests' encode test explains.</remarks>
    [Fact]
    public void UpdateCheckComparesTheServedVersion() => Task.Run(async () =>
    {
        // A TcpListener on port 0 gets a free port from the system; it is stopped so HttpListener
        // can take that port for the URL.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        using var server = new HttpListener { Prefixes = { url } };
        server.Start();
        // Answers exactly one request with the given status and body, then closes the response.
        async Task Serve(int status, string text)
        {
            var context = await server.GetContextAsync();
            context.Response.StatusCode = status;
            var body = Encoding.UTF8.GetBytes(text);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // Each Serve starts before its check and is awaited after it. A different served version
        // reports true, the same one reports false, and the trailing newline is not part of the
        // returned text.
        var served = Serve(200, "Build 14\n");
        Assert.Equal((true, "Build 14"), await TelbeRia.Updater.CheckVersion(url + "version_pre", "Build 13 Pre 6"));
        await served;
        served = Serve(200, "Build 13 Pre 6\n");
        Assert.Equal((false, "Build 13 Pre 6"), await TelbeRia.Updater.CheckVersion(url + "version_pre", "Build 13 Pre 6"));
        await served;
        served = Serve(404, "");
        // A 404 response makes CheckVersion throw WebException.
        await Assert.ThrowsAsync<WebException>(() => TelbeRia.Updater.CheckVersion(url + "version_pre", "Build 13 Pre 6"));
        await served;
    }).GetAwaiter().GetResult();
}
