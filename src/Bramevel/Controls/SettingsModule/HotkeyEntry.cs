/*
 * Builds one settings row for a program action: a right-aligned name label followed by two key
 * input panels, one for the hotkey's local keys and one for its global keys. Each input writes its
 * new value straight back onto the given Hotkey object, so edits change that shared instance as
 * they happen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ReactiveUI.Events;
using System.Reactive.Linq;
using System.Drawing;
using ZalroRo;
using Bramevel.UrzHotkey;

namespace Bramevel.Controls.SettingsModule
{
    public class HotkeyEntry : Panel
    {
        public HotkeyEntry(ProgramAction programAction, Bramevel.UrzHotkey.Hotkey hotkey)
        {
            Size = new Size(380, 20);

            var actionLabel = new Label
            {
                Text = programAction.Name,
                ForeColor = Color.White,
                Size = new Size(150, 20),
                TextAlign = ContentAlignment.MiddleRight
            };

            // Starts at x 152, two pixels after the 150-wide label.
            var localInput = new UrzHotkey.Settings.HotkeyInputPanel(hotkey.LocalKeys)
            {
                Location = new Point(actionLabel.Right + 2, actionLabel.Top)
            };

            var globalInput = new UrzHotkey.Settings.HotkeyInputPanel(hotkey.GlobalKeys)
            {
                Location = new Point(localInput.Right + 4, localInput.Top)
            };

            localInput.ValueChanged.Subscribe(x => { hotkey.LocalKeys = x; });
            globalInput.ValueChanged.Subscribe(x => { hotkey.GlobalKeys = x; });

            Controls.AddRange(new Control[] { actionLabel, localInput, globalInput });
        }
    }
}
