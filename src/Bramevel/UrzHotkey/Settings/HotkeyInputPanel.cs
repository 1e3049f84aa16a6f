/*
 * Shows a read-only key combination field with an X label that clears it; keys pressed in the
 * field are written as their formatted name, and ValueChanged parses the field's text back into
 * Keys on every change.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using static System.Reactive.Linq.Observable;

namespace Bramevel.UrzHotkey.Settings;

public class HotkeyInputPanel : Panel
{
    public readonly IObservable<Keys>
        ValueChanged;

    public HotkeyInputPanel(Keys? keys)
    {
        Size = new(92, 24);

        TextBox keyInput = new TextBox { ReadOnly = true, Text = keys != null ? FormatKeys(keys.Value) : string.Empty };
        Label clear = new Label
        {
            Text = "X", ForeColor = Color.White,
            Location = new(keyInput.Right - 26, keyInput.Top + 2), AutoSize = true,
            BorderStyle = BorderStyle.FixedSingle
        };
        Controls.AddRange(new Control[] { keyInput, clear });
        clear.BringToFront();

        // Bare Ctrl, Shift and Alt presses are skipped, so holding Ctrl before P shows the whole
        // combination, e.g. Ctrl+P, rather than a modifier alone.
        keyInput.Events().KeyDown.Where(e => e.KeyCode != Keys.ControlKey)
            .Where(e => e.KeyCode != Keys.ShiftKey)
            .Where(e => e.KeyCode != Keys.Menu)
            .Subscribe(e =>
            {
                keyInput.Text = FormatKeys(e.KeyData);
            });

        // The value is parsed from the text, not taken from the key event, and each subscriber
        // gets its own TextChanged subscription.
        ValueChanged = FromEventPattern<EventArgs>(keyInput, "TextChanged")
            .Select(_ => (Keys)new KeysConverter().ConvertFromString(keyInput.Text));

        clear.Events().MouseClick.Subscribe(_ =>
        {
            keyInput.Text = FormatKeys(Keys.None);
        });
    }

    internal static string FormatKeys(Keys keys)
    {
        return new KeysConverter().ConvertToString(keys) ?? string.Empty;
    }
}
