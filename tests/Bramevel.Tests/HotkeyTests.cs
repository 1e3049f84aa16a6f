using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bramevel.UrzHotkey;
using Xunit;

namespace Bramevel.Tests;

public class HotkeyTests : InTempFolder
{
    private static void Press(Control target, Keys keys) => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)!
        .Invoke(target, new object[] { new KeyEventArgs(keys) });

    [Fact]
    public void BothWindowsGetOneHandlerEvenWhenEnabledAgain()
    {
        int runs = 0;
        var commands = new global::ZalroRo.CommandHandler { UserCommands = new List<global::ZalroRo.UserCommand>() };
        commands.Add(new global::ZalroRo.ProgramAction(513, "Set In Point", _ => Interlocked.Increment(ref runs), hotkeyEnabled: true));
        var hotkeys = new List<Hotkey> { new() { ProgramActionId = 513, LocalKeys = Keys.I } };
        using var main = new Form();
        using var editor = new Form();
        var manager = new HotkeyManager();

        manager.EnableHotkeys(commands, hotkeys, new Control[] { main, editor });
        manager.DisableLocalHotkeys();
        manager.EnableHotkeys(commands, hotkeys, new Control[] { main, editor });
        Press(editor, Keys.I);
        Press(main, Keys.I);

        EditorTests.Until(() => runs >= 2);
        Thread.Sleep(200);
        Assert.Equal(2, runs);
    }
}
