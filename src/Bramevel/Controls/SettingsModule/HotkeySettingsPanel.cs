/*
 * Lays out the hotkey settings as one section per action category inside a scrolling flow panel.
 * Each section is a header of column titles above a flow panel of HotkeyEntry rows. Categories
 * appear in the order they first occur in programActions, and rows are made only for actions with
 * HotkeyEnabled set. Any such action with no Hotkey in the given list gets a new one appended to
 * that list, so the caller's collection changes while the panel is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroRo;
using Bramevel.UrzHotkey;

namespace Bramevel.Controls.SettingsModule
{
    public sealed class HotkeySettingsPanel : UserControl
    {
        private IContainer components;

        public HotkeySettingsPanel(IReadOnlyCollection<ProgramAction> programActions, IList<Bramevel.UrzHotkey.Hotkey> hotkeys)
        {
            InitializeComponent();

            Tag = "Hotkeys";
            Size = new Size(481, 394);

            var rootPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, MinimumSize = this.Size, MaximumSize = this.MinimumSize with { Height = int.MaxValue }, AutoScroll = true};
            foreach (var category in programActions.Select(x => x.Category).Distinct())
            {
                var header = new Panel { AutoSize = true, Margin = new Padding(16, 10, 0, 0)};
                header.Controls.AddRange(new Label[]
                {
                    new Label {ForeColor = Color.White, Text = category},
                    new Label { AutoSize = true, ForeColor = Color.White, Text = "Local", Location = new Point(160, 0)},
                    new Label {AutoSize = true, ForeColor = Color.White, Text = "Global", Location = new Point(254, 0) },
                });

                // Capped at this control's 481-pixel width but unbounded in height, so with
                // AutoSize it grows downward as rows wrap.
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, MaximumSize = this.Size with { Height = int.MaxValue }, AutoSize = true };
                foreach (var programAction in programActions.Where(x => x.Category == category && x.HotkeyEnabled))
                {
                    // SingleOrDefault throws if two hotkeys share the action's Id.
                    var hotkey = hotkeys.SingleOrDefault(h => h.ProgramActionId == programAction.Id);
                    if (hotkey == null)
                    {
                        hotkey = new Bramevel.UrzHotkey.Hotkey { ProgramActionId = programAction.Id };
                        hotkeys.Add(hotkey);
                    }

                    panel.Controls.Add(new HotkeyEntry(programAction, hotkey));
                }

                rootPanel.Controls.Add(header);
                rootPanel.Controls.Add(panel);
            }
            Controls.Add(rootPanel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
