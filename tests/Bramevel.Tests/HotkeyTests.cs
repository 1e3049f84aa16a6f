/*
 * Checks that HotkeyManager and CommandHandler bind keys to program actions: local keys attach one
 * handler per window across repeated enabling, a cleared global key leaves NHotkey's registry, and
 * an unknown command id raises nothing. Key presses are simulated by invoking Control's protected
 * OnKeyDown through reflection. The last test loads a settings file into a full Form1, presses a
 * queue key and Ctrl+Tab, and checks that every control's window belongs to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bramevel.Types;
using Bramevel.UrzHotkey;
using Xunit;

namespace Bramevel.Tests;

public class HotkeyTests : InTempFolder
{
    /// <summary>
    /// Raises KeyDown on the control as a real key press would.
    /// </summary>
    private static void Press(Control target, Keys keys) => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)!
        .Invoke(target, new object[] { new KeyEventArgs(keys) });

    [Fact]
    public void BothWindowsGetOneHandlerEvenWhenEnabledAgain()
    {
        int runs = 0;
        var commands = new global::ZalroRo.CommandHandler { UserCommands = new List<global::ZalroRo.UserCommand>() };
        // Action 513 counts its runs with Interlocked, in case a run happens on another thread.
        commands.Add(new global::ZalroRo.ProgramAction(513, "Set In Point", _ => Interlocked.Increment(ref runs), hotkeyEnabled: true));
        var hotkeys = new List<Hotkey> { new() { ProgramActionId = 513, LocalKeys = Keys.I } };
        using var main = new Form();
        using var editor = new Form();
        var manager = new HotkeyManager();

        // Enabled, disabled and enabled again; two presses must still give exactly two runs.
        manager.EnableHotkeys(commands, hotkeys, new Control[] { main, editor });
        manager.DisableLocalHotkeys();
        manager.EnableHotkeys(commands, hotkeys, new Control[] { main, editor });
        Press(editor, Keys.I);
        Press(main, Keys.I);

        EditorTests.Until(() => runs >= 2);
        // The pause gives any extra handler time to run before the count is checked.
        Thread.Sleep(200);
        Assert.Equal(2, runs);
    }

    [Fact]
    public void ClearedGlobalKeyIsUnregisteredWhenEnabledAgain()
    {
        var commands = new global::ZalroRo.CommandHandler { UserCommands = new List<global::ZalroRo.UserCommand>() };
        var hotkeys = new List<Hotkey> { new() { ProgramActionId = 275, GlobalKeys = Keys.Control | Keys.F9 } };
        using var main = new Form();
        var manager = new HotkeyManager();

        manager.EnableHotkeys(commands, hotkeys, main);
        // NHotkey keys its registrations by the action id as text.
        Assert.True(NHotkey.WindowsForms.HotkeyManager.Current.Hotkeys.ContainsKey("275"));
        hotkeys[0].GlobalKeys = Keys.None;
        // Enabling again with GlobalKeys set to None must remove the 275 registration.
        manager.EnableHotkeys(commands, hotkeys, main);

        Assert.False(NHotkey.WindowsForms.HotkeyManager.Current.Hotkeys.ContainsKey("275"));
    }

    /// <summary>Runs posts at once and keeps what they throw, as an async void method's error is posted.</summary>
    private sealed class CatchingContext : SynchronizationContext
    {
        public readonly List<Exception> Thrown = new();
        public override void Post(SendOrPostCallback d, object state)
        {
            try { d(state); } catch (Exception e) { Thrown.Add(e); }
        }
    }

    [Fact]
    public void UnknownCommandIdRunsNothing()
    {
        var previous = SynchronizationContext.Current;
        var context = new CatchingContext();
        // The previous context comes back in finally whatever Execute does.
        SynchronizationContext.SetSynchronizationContext(context);
        try { new global::ZalroRo.CommandHandler { UserCommands = new List<global::ZalroRo.UserCommand>() }.Execute(Guid.NewGuid()); }
        finally { SynchronizationContext.SetSynchronizationContext(previous); }

        // Nothing was posted as thrown, so a random Guid matched no command.
        Assert.Empty(context.Thrown);
    }

    /// <summary>
    /// Under Mono a control whose window was made on another thread reports InvokeRequired on the
    /// UI thread, and never shows or takes input properly. A trim drop-down's list is checked too.
    /// </summary>
    private static bool MadeOnThisThread(Control control) =>
        (!control.IsHandleCreated || !control.InvokeRequired) && control.Controls.Cast<Control>().All(MadeOnThisThread)
        && (control is not QuaroNix.WinForms.ReactiveDropDown<TrimSet> dropDown || MadeOnThisThread(Menu(dropDown)));

    /// <summary>
    /// Reads the drop-down's private _menu control by reflection.
    /// </summary>
    private static Control Menu(QuaroNix.WinForms.ReactiveDropDown<TrimSet> dropDown) =>
        Field<Control>(dropDown, "_menu");

    [Fact]
    public void TabAndQueueKeysBuildTheirControlsOnTheUiThread()
    {
        System.IO.Directory.CreateDirectory("clips");
        new ClipList { EditorTests.MakeClip() }.WriteToDisk();
        // Two categories and one local hotkey, R for action 167, in the settings Form1 reads when
        // built.
        System.IO.File.WriteAllText("settings.json", $@"{{ ""Categories"": [{{ ""Id"": ""{Guid.NewGuid()}"" }}, {{ ""Id"": ""{Guid.NewGuid()}"" }}],
  ""Hotkeys"": [{{ ""ProgramActionId"": 167, ""LocalKeys"": {(int)Keys.R} }}] }}");
        using var form = new Form1();
        form.Show();
        Application.DoEvents();

        Press(form, Keys.R);
        Press(form, Keys.Control | Keys.Tab);
        // The sleep and message pass let work started by the keys post back before the check.
        Thread.Sleep(500);
        Application.DoEvents();

        Assert.True(MadeOnThisThread(form));
    }
}
