/*
 * Shows a command as a 130x30 row in the command selector, with its live name and a remove button.
 * A click on the name label or on the row itself pushes the command into the inherited Selected
 * subject.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using Bramevel;
using ZalroRo.Settings;
using QuaroNix.WinForms;
using static System.Drawing.ContentAlignment;
using static System.Drawing.FontStyle;
using static System.Windows.Forms.EventExtensions;
using static System.Drawing.Color;
using static System.Windows.Forms.FlatStyle;
using static ReactiveUI.WhenAnyMixin;
using static ReactiveUI.PropertyBindingMixins;
using static Bramevel.GlobalStatic.LocalColor;
using static Bramevel.GlobalStatic.LocalFont;

namespace ZalroRo.Settings {
    public class UserCommandSelectorEntry : ReactiveItemPanel<UserCommand> {
        public UserCommandSelectorEntry(UserCommand userCommand) {
            Item = userCommand;
            Size = new Size(130, 30);

            var nameLabel = new Label {
                                          Size      = new Size(108, 26),
                                          Font      = new Font("Arial", 10, Bold),
                                          TextAlign = MiddleLeft,
                                          ForeColor = Bramevel.GlobalStatic.LocalColor.Text
                                      };

            // Width - 22 puts the button at x 108, exactly where the 108-wide name label ends.
            RemoveButton = new Button {
                                          Size = new Size(20, 20),
                                          Location = new Point(Width - 22, 0),
                                          Text = "X",
                                          BackColor = FromArgb(88, 87, 88),
                                          FlatStyle = Flat
                                      };

            Controls.AddRange(new Control[] {
                                                nameLabel,
                                                RemoveButton
            });

            // The label follows the name as it changes, so renaming the command in its editor
            // updates this row.
            userCommand.WhenAnyValue(x => x.Name)
                .BindTo(nameLabel, l => l.Text);

            // In WinForms, a click on a child control does not raise the parent's MouseClick. Both
            // sources are merged so that a click anywhere on the row selects the command.
            nameLabel.Events().MouseClick.Merge(this.Events().MouseClick)
                .Subscribe(_ => Selected.OnNext(Item));
        }
    }
}
