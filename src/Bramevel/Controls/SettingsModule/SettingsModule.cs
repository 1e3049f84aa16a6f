/*
 * Fills the settings form with seven sub-panels built from the settings, the OBS scene switcher
 * and the command handler. It adds them as child controls and passes the same array to
 * AddSelector. The panels exist only after Initialize has run.
 */
using Bramevel.Controls.SettingsModule;
using Bramevel.Controls.SettingsPanel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalroRo;
using ZalroRo.Settings;
using TelbeRia;

namespace Bramevel.Controls.SettingsModule
{
    public class SettingsModule : SettingsForm
    {
        public void Initialize(Settings settings, ObsSceneSwitcher obsSceneSwitcher, CommandHandler commandHandler)
        {
            // Five panels get this shared size; the hotkey and about panels keep their own sizes.
            Size size = new Size(481, 392);
            UserControl[] panels = new UserControl[]
            {
                new LibrarySubPanel(settings){Size = size},
                new EncoderSettingsPanel(settings.Encoder){Size = size},
                new PlaybackSettingsPanel(settings.Playback){Size = size},
                new WebsocketSettingsPanel(settings, obsSceneSwitcher){Size = size},
                new HotkeySettingsPanel(commandHandler.ProgramActions, settings.Hotkeys),
                new CommandsSubPanel(settings.UserCommands, commandHandler){Size = size},
                new AboutPanel(settings)
            };
            Controls.AddRange(panels);
            // The selector receives the panels in the same order as the array.
            AddSelector(panels);
        }
    }
}
