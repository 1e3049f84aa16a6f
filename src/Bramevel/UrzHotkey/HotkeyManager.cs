/*
 * Binds keyboard shortcuts to program actions and user commands in two ways: a KeyDown handler on
 * chosen controls for local keys, and system-wide registrations through NHotkey for global keys.
 * EnableHotkeys first syncs the Hotkey list with the current user commands, then attaches the
 * local handler and registers the global keys. On a key press, either handler finds the matching
 * Hotkey or registration name and runs the program action or executes the user command by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bramevel.ZalroRo;
using MoreLinq;
using NHotkey;
using NHotkey.WindowsForms;
using ZalroRo;
using Keys = System.Windows.Forms.Keys;

namespace Bramevel.UrzHotkey
{
    public class HotkeyManager
    {
        private readonly List<string> _globalHotkeyIds = new();

        private KeyEventHandler? _localHotkeyHandler;
        /// <summary>
        /// Checked by the local handler on every key press; DisableLocalHotkeys clears it without
        /// detaching the handler, and the multi-target EnableHotkeys sets it back.
        /// </summary>
        private bool hotkeysEnabled = true;

        /// <summary>
        /// Enables local hotkeys on every target; all targets share the one handler.
        /// </summary>
        public void EnableHotkeys(CommandHandler commandHandler, IList<Hotkey> hotkeys,
            IEnumerable<Control> targets)
        {
            PopulateHotkeysFromUserCommands(commandHandler, hotkeys);

            // Each target gets the same handler, and the Where filter is deferred, so an action's
            // HotkeyEnabled is read again at every key press rather than now.
            targets.ForEach(c => EnableLocalHotkeys(commandHandler,
                commandHandler.ProgramActions.Where(x => x.HotkeyEnabled), hotkeys, c));
            EnableGlobalHotkeys(commandHandler, hotkeys);
            hotkeysEnabled = true;
        }

        public void EnableHotkeys(CommandHandler commandHandler, IList<Hotkey> hotkeys, Control target)
        {
            PopulateHotkeysFromUserCommands(commandHandler, hotkeys);

            EnableLocalHotkeys(commandHandler, commandHandler.ProgramActions.Where(x => x.HotkeyEnabled), hotkeys,
                target);
            EnableGlobalHotkeys(commandHandler, hotkeys);
        }

        /// <summary>
        /// Adds or updates one Hotkey per user command, matched by UserCommandId. Existing entries
        /// get the command's current keys, so a command whose keys were cleared becomes Keys.None
        /// here. The entry of a removed command goes, and its global key is unregistered.
        /// </summary>
        private void PopulateHotkeysFromUserCommands(CommandHandler commandHandler, ICollection<Hotkey> hotkeys)
        {
            // ToList takes the stale entries first, since removing from hotkeys while its own
            // query is still enumerating would break that enumeration.
            foreach (Hotkey removed in hotkeys.Where(h => h.UserCommandId != null &&
                         commandHandler.UserCommands.All(c => c.Id != h.UserCommandId)).ToList())
            {
                hotkeys.Remove(removed);
                UnregisterGlobalHotkey(removed.UserCommandId.ToString());
            }

            foreach (UserCommand command in commandHandler.UserCommands)
            {
                Hotkey? hk = hotkeys.FirstOrDefault(h => h.UserCommandId == command.Id);
                if (hk != null)
                {
                    hk.LocalKeys = command.LocalHotkey;
                    hk.GlobalKeys = command.GlobalHotkey;
                }
                else
                {
                    hotkeys.Add(new Hotkey
                    {
                        UserCommandId = command.Id,
                        LocalKeys = command.LocalHotkey,
                        GlobalKeys = command.GlobalHotkey
                    });
                }
            }
        }

        public void EnableLocalHotkeys(CommandHandler commandHandler, IEnumerable<ProgramAction> programActions,
            IEnumerable<Hotkey> hotkeys, Control target)
        {
            // One handler serves every target. It is taken off before it is attached, so
            // re-enabling never attaches it twice to the same target.
            _localHotkeyHandler ??= (sender, e) =>
            {
                if (!hotkeysEnabled)
                {
                    return;
                }

                // Ignores the keypress if a text box is focused. Otherwise, entering "P" in the Clip Library search box
                // would start the video playback.
                if (SenderIsExcludedControl(sender))
                {
                    return;
                }

                // Matches key plus modifiers: Ctrl+P arrives as KeyCode P with Modifiers Control,
                // which OR to the same value as a stored Keys.P | Keys.Control; if several entries
                // share keys, the first one wins.
                Hotkey? invokedHotkey = hotkeys.FirstOrDefault(h => h.LocalKeys == (e.KeyCode | e.Modifiers));
                if (invokedHotkey == null)
                {
                    return;
                }

                // Make sure hotkey is still enabled before firing
                if (invokedHotkey.ProgramActionId != null)
                {
                    // The caller's filtered sequence is enumerated here at press time, so an
                    // action whose HotkeyEnabled has turned false is not found and nothing runs.
                    ProgramAction? action = programActions.FirstOrDefault(p => p.Id == invokedHotkey.ProgramActionId);
                    action?.Run();
                }
                else if (invokedHotkey.UserCommandId != null)
                {
                    commandHandler.Execute(invokedHotkey.UserCommandId.Value);
                }
            };
            target.KeyDown -= _localHotkeyHandler;
            target.KeyDown += _localHotkeyHandler;
        }

        public void EnableGlobalHotkeys(CommandHandler commandHandler, IEnumerable<Hotkey> hotkeys)
        {
            // Hotkeys with Keys.None reach the inner call too, whose unregister branch removes a
            // cleared key's earlier registration.
            EnableGlobalHotkeys(hotkeys, (_, e) =>
            {
                // Registration names are the command Guid or the program action id; a name that
                // parses as a Guid executes that user command, and any other name is read as an
                // integer action id.
                string id = Guid.TryParse(e.Name, out Guid commandId) ? commandId.ToString() : e.Name;
                if (commandId != Guid.Empty)
                {
                    commandHandler.Execute(commandId);
                }
                else
                {
                    commandHandler.ProgramActions.FirstOrDefault(p => p.Id == Convert.ToInt32(id))?.Run();
                }
            });
        }

        public void EnableGlobalHotkeys(IEnumerable<Hotkey> hotkeys, EventHandler<HotkeyEventArgs> handler)
        {
            // Clears only the tracking list; the loop rebuilds each registration, and AddOrReplace
            // overwrites an existing one under the same name.
            _globalHotkeyIds.Clear();
            foreach (Hotkey hotkey in hotkeys)
            {
                if (hotkey.GlobalKeys == Keys.None)
                {
                    // A hotkey carrying both ids is unregistered under its user command id, the
                    // same name RegisterGlobalHotkey gives it.
                    if (hotkey.UserCommandId != null) UnregisterGlobalHotkey(hotkey.UserCommandId.ToString());
                    else if (hotkey.ProgramActionId != null) UnregisterGlobalHotkey(hotkey.ProgramActionId.ToString());
                    continue;
                }

                RegisterGlobalHotkey(hotkey, handler);
            }
        }

        private void RegisterGlobalHotkey(Hotkey hotkey, EventHandler<HotkeyEventArgs> handler)
        {
            // The user command id takes precedence over the program action id as the registration
            // name; a hotkey with neither has no name to register under and is skipped.
            string? name = hotkey.UserCommandId?.ToString() ?? hotkey.ProgramActionId?.ToString();
            if (name is null)
            {
                return;
            }
            try
            {
                NHotkey.WindowsForms.HotkeyManager.Current.AddOrReplace(name, hotkey.GlobalKeys, true, handler);
                _globalHotkeyIds.Add(name);
            }
            catch (HotkeyAlreadyRegisteredException)
            {
                // When the system refuses the key combination, any earlier registration under this
                // name is removed as well, leaving the hotkey with no global key.
                UnregisterGlobalHotkey(name);
            }
        }

        public void DisableLocalHotkeys()
        {
            // Only flips the flag the local handler checks; KeyDown handlers stay attached and
            // global keys stay registered.
            hotkeysEnabled = false;
        }

        public void DisableGlobalHotkeys()
        {
            _globalHotkeyIds.ToList().ForEach(UnregisterGlobalHotkey);
        }

        private void UnregisterGlobalHotkey(string id)
        {
            NHotkey.WindowsForms.HotkeyManager.Current.Remove(id);
            _globalHotkeyIds.Remove(id);
        }

        private static bool SenderIsExcludedControl(object sender)
        {
            // Walks down nested containers from the sender to the innermost focused control, e.g.
            // form, then panel, then TextBox, so a focused field inside a panel is still found.
            IContainerControl? container = sender as IContainerControl;
            Control? activeControl = null;
            while (container != null && (activeControl = container.ActiveControl) is IContainerControl)
            {
                container = (IContainerControl?)activeControl;
            }

            // Only TextBox and NumericUpDown count; if the sender is not a container,
            // activeControl stays null and the key press goes on to be handled.
            return activeControl is TextBox or NumericUpDown;
        }
    }
}
