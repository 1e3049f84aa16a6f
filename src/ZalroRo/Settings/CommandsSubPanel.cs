/*
 * Builds the settings panel for editing user commands. A selector list on the left sits beside a
 * paged editor that shows one command at a time, with buttons to add commands and to append
 * program actions to the active one. Both panels bind to the same RxList, so an addition or
 * removal shows in each. Selecting or adding a command makes its page active, and a removal falls
 * back to the first page. The action combo box is filled once here, so actions registered
 * afterwards do not appear in it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MoreLinq;
using ZalroRo;
using ZalroRo.Settings;
using QuaroNix;
using QuaroNix.WinForms;
using RalleRa;
using static System.Reactive.Linq.Observable;
using static System.Windows.Forms.EventExtensions;
using static Bramevel.GlobalStatic;
using static Bramevel.GlobalStatic.LocalColor;

namespace ZalroRo.Settings {
    public partial class CommandsSubPanel : UserControl {
        /// <summary>
        /// userCommands is the shared model for every control below. commandHandler is used only to
        /// fill the action choices.
        /// </summary>
        public CommandsSubPanel(RxList<UserCommand> userCommands, CommandHandler commandHandler) {
            {
                InitializeComponent();
                Tag = "Commands";

                var addCommandButton = new RalleRa.Button("+Command") {
                                                                  Size     = new System.Drawing.Size(78, 24),
                                                                  Location = new System.Drawing.Point(12, 354)
                                                              };

                var commandsHeaderLabel = new Label {
                                                        Location  = new System.Drawing.Point(10, 10),
                                                        AutoSize  = true,
                                                        ForeColor = LocalColor.Text,
                                                        Font      = LocalFont.Header,
                                                        Text      = "Command List"
                                                    };

                // The list is 140 wide at x 10, so the editor placed at its Right starts at x 150
                // and shares its top of 38.
                var userCommandsPanel = new ReactiveListPanel<UserCommand,
                                                UserCommandSelectorEntry>() {
                                                                                            Size = new System.Drawing.Size(140,
                                                                                                            342
                                                                                            ),
                                                                                            Location =
                                                                                                new System.Drawing.Point(10,
                                                                                                             38
                                                                                                ),
                                                                                            BackColor = Header
                                                                                        };
                userCommandsPanel.BindDataSource(userCommands);

                // Its 320x340 size matches the size each UserCommandEntry page gives itself.
                var userCommandEntries = new ReactivePagedPanel<UserCommand,
                                             UserCommandEntry>() {
                                                                     Size = new System.Drawing.Size(320,
                                                                                     340
                                                                     ),
                                                                     Location =
                                                                         new System.Drawing.Point(userCommandsPanel.Right,
                                                                                      userCommandsPanel.Top
                                                                         ),
                                                                     BackColor  = HeaderInactive,
                                                                     AutoScroll = false
                                                                 };
                userCommandEntries.BindDataSource(userCommands);

                // Lies over the editor area at x 156 (150 + 6), y 88 (38 + 50). It shows each
                // ProgramAction's DisplayName, which is its Name. DropDownList allows no typed
                // text, so SelectedItem is either one of the added items or null.
                var actionComboBox = new ComboBox {
                                                      Size          = new System.Drawing.Size(160, 21),
                                                      Location      = new System.Drawing.Point(userCommandsPanel.Right +
                                                                                          6,
                                                                                          userCommandEntries.Top + 50
                                                                      ),
                                                      DisplayMember = "DisplayName",
                                                      AutoCompleteMode =
                                                          AutoCompleteMode.None,
                                                      DropDownStyle = ComboBoxStyle.DropDownList
                                                  };

                // Placed 4 pixels right of the combo box and 2 pixels higher: x 320, y 86.
                var addActionButton = new RalleRa.Button("+Action") {
                                                                Size = new System.Drawing.Size(68,
                                                                                   24
                                                                ),
                                                                Location = new System.Drawing.Point(actionComboBox.Right +
                                                                                        4,
                                                                                     actionComboBox.Top -
                                                                                     2
                                                                )
                                                            };

                // Skips actions whose Category is "Editor". Actions with a null Category are kept,
                // because null does not equal "Editor".
                commandHandler.ProgramActions.Where(x => x.Category != "Editor").ForEach(x => {
                                                                                             actionComboBox.Items
                                                                                                 .Add(x);
                                                                                         }
                );

                // In WinForms, controls earlier in the collection sit higher in z-order. Adding
                // the combo box and button before userCommandEntries keeps them drawn above the
                // editor they overlap.
                Controls.AddRange(new Control[] {
                                                    addCommandButton,
                                                    commandsHeaderLabel,
                                                    userCommandsPanel,
                                                    actionComboBox,
                                                    addActionButton,
                                                    userCommandEntries
                                                }
                );

                // Logic

                userCommandsPanel.ChildSelected.Subscribe(userCommandEntries.SetActive);
                // A new command's page is shown right away, whichever command was selected before.
                userCommands.Added.Subscribe(userCommandEntries.SetActive);

                // Whichever command was removed, the first page becomes active.
                userCommands.Removed.Subscribe(_ => { userCommandEntries.SetFirstActive(); });

                addCommandButton.Events().MouseClick.Subscribe(_ => {
                                                                   // The number comes from the count before adding, so
                                                                   // with 3 commands the new one is "Command 4". Names
                                                                   // are not checked for uniqueness: after removing one
                                                                   // of 3 and adding, the new name "Command 3" may
                                                                   // already exist.
                                                                   userCommands.Add(new UserCommand {
                                                                                                        Name =
                                                                                                            $"Command {userCommands.Count + 1}"
                                                                                                    }
                                                                   );
                                                               }
                );

                // Both filters must pass. Without an active command or a chosen action, the click
                // does nothing.
                addActionButton.Events()
                    .MouseClick.Where(_ => userCommandEntries.ActiveItem != null)
                    .Where(_ => actionComboBox.SelectedItem != null)
                    .Subscribe(_ => {
                                   // The cast holds because only ProgramActions are ever put into
                                   // the combo box. UserCommand.Add creates the UserAction with a
                                   // null Value.
                                   userCommandEntries.ActiveItem.Add((ProgramAction)actionComboBox.SelectedItem);
                               }
                    );
            }
        }
    }
}
