/*
 * Builds the editor page for one UserCommand: a name box, local and global hotkey inputs, a remove
 * button, the command's action rows and a quick-access checkbox. The name and the checkbox sync
 * both ways, since model changes reach the controls through WhenAnyValue and control events write
 * back to the model. The hotkey panels are seeded with the current keys and only write back. The
 * action list binds to the command's RxList, so actions added from CommandsSubPanel show up here
 * as rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bramevel.UrzHotkey.Settings;
using QuaroNix;
using QuaroNix.WinForms;
using RalleRa;
using static System.Drawing.ContentAlignment;
using static System.Windows.Forms.EventExtensions;
using static ReactiveUI.WhenAnyMixin;
using static ReactiveUI.PropertyBindingMixins;
using static Bramevel.ExtensionMethods;

using static Bramevel.GlobalStatic.LocalColor;
using static Bramevel.GlobalStatic.LocalFont;

namespace ZalroRo.Settings {
    public class UserCommandEntry : ReactiveItemPanel<UserCommand> {
        public UserCommandEntry(UserCommand userCommand) {
            {
                Item = userCommand;
                // Matches the 320x340 paged panel that hosts these pages. RemoveButton below is
                // placed from this Width.
                Size = new Size(320, 340);
                AutoScroll = false;

                // Name

                var nameLabel = LocalLabel("Name");
                // The label stays at 0,0, so the text box beside it starts at x 52 (48 + 4).
                nameLabel.Size = new Size(48, 20);

                var nameTextBox = new TextBox {
                                                  Size     = new Size(90, 24),
                                                  Location = new Point(nameLabel.Right + 4, 0),
                                                  Text     = userCommand.Name
                                              };

                // Both hotkey panels sit on the second row at y 24, with the global one placed 4
                // pixels right of the local one.
                var localHotkeyPanel = new HotkeyInputPanel(userCommand.LocalHotkey) {
                                                                                         Location =
                                                                                             new Point(4,
                                                                                                 24
                                                                                             )
                                                                                     };

                var hotkeyLabel = LocalLabel("Hotkey");
                hotkeyLabel.Location = new Point(160, 0);

                var globalHotkeyPanel = new HotkeyInputPanel(userCommand.GlobalHotkey) {
                                                                                           Location =
                                                                                               new Point(localHotkeyPanel
                                                                                                             .Right +
                                                                                                   4,
                                                                                                   localHotkeyPanel
                                                                                                       .Top
                                                                                               )
                                                                                       };

                // Width - 62 puts the 58-wide button at x 258, leaving 4 pixels at the right edge.
                RemoveButton = new RalleRa.Button("Remove") { Size = new Size(58, 24), Location = new Point(Width - 62, 0) };

                // Spans y 60 to 312, between the hotkey row and the checkbox.
                var actionsPanel = new ReactiveListPanel<UserAction,
                                       UserActionEntry>() {
                                                                                 Size = new Size(320,
                                                                                                 252
                                                                                 ),
                                                                                 Location = new Point(0,
                                                                                                 60
                                                                                 ),
                                                                                 Padding = new Padding(4)
                                                                             };
                // Rows are UserActionEntry controls, one for each UserAction in the command's
                // list.
                actionsPanel.BindDataSource(userCommand.Actions);

                // Placed 6 pixels below the actions panel, at y 318.
                var showInQuickAccessCheckBox = new CheckBox {
                                                                 AutoSize = true,
                                                                 Location = new Point(8,
                                                                                 actionsPanel.Bottom +
                                                                                 6
                                                                 ),
                                                                 ForeColor = Color.White,
                                                                 Text      = "Show in quick access"
                                                             };

                // The name box's TextChanged handler below writes the same text back to the model.
                // The [Reactive] property only notifies when the value actually changes, so the
                // round trip ends there.
                userCommand.WhenAnyValue(x => x.Name)
                    .BindTo(nameTextBox, tb => tb.Text);

                // Pushes the model's flag into the checkbox through InvokeIfRequired. The box's
                // CheckedChanged handler then writes back the same value, which raises no further
                // notification.
                userCommand.WhenAnyValue(x => x.ShowInQuickAccess)
                    .Subscribe(x => {
                                   showInQuickAccessCheckBox.InvokeIfRequired(() => { showInQuickAccessCheckBox
                                       .Checked = x; }
                                   );
                               }
                    );

                // Logic

                nameTextBox.Events().TextChanged.Subscribe(_ => { userCommand.Name = nameTextBox.Text; });

                // The hotkey panels start from the command's keys, and from then on their changes
                // only flow into the model.
                localHotkeyPanel.ValueChanged.Subscribe(x => { userCommand.LocalHotkey = x; });

                globalHotkeyPanel.ValueChanged.Subscribe(x => { userCommand.GlobalHotkey = x; });

                showInQuickAccessCheckBox.Events().CheckedChanged.Subscribe(_ => {
                                                                                userCommand.ShowInQuickAccess =
                                                                                    showInQuickAccessCheckBox
                                                                                        .Checked;
                                                                            }
                );

                // Every control is positioned above, so adding them in one call is all that is
                // left to do.
                Controls.AddRange(new Control[] {
                                                    nameLabel,
                                                    nameTextBox,
                                                    hotkeyLabel,
                                                    RemoveButton,
                                                    localHotkeyPanel,
                                                    globalHotkeyPanel,
                                                    showInQuickAccessCheckBox,
                                                    actionsPanel
                                                }
                );
            }

            // A C# local function can be called above its declaration. It gives headings a 3-pixel
            // top padding and centred text.
            Label LocalLabel(string text) => new Label {
                                                           Padding = new Padding(0,
                                                                3,
                                                                0,
                                                                0
                                                           ),
                                                           AutoSize = true,
                                                           TextAlign =
                                                               MiddleCenter,
                                                           ForeColor =
                                                               Bramevel.GlobalStatic.LocalColor.Text,
                                                           Font = ThickWidget,
                                                           Text = text
                                                       };
        }
    }
}
