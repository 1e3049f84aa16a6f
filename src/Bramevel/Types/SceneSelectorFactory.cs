/*
 * Builds an OBS scene dropdown that follows the switcher's connection. Scenes reload and the
 * control enables on connect, and it disables on disconnect.
 */
using System;
using System.Drawing;
using System.Reactive;
using Bramevel.Controls;
using QuaroNix;
using QuaroNix.WinForms;

namespace Bramevel.Types
{
    public class SceneSelectorFactory
    {
        private readonly ObsSceneSwitcher _obs;

        public SceneSelectorFactory(ObsSceneSwitcher obs) => _obs = obs;

        public ReactiveDropDown<string> Create(string selectedScene)
        {
            // The two lambdas turn a scene name into text, the first showing an empty name as "»
            // ---".
            var dropDown = new ReactiveDropDown<string>(_obs.Scenes, x => !string.IsNullOrEmpty(x) ? x : "» ---", x => "» " + x, "None");
            dropDown.SetSize(new Size(96, 26));
            dropDown.Font    = new Font("Segoe UI", 10);
            // Starts in the state of the current connection.
            dropDown.Enabled = _obs.IsConnected;
            dropDown.SelectItem(selectedScene);

            var connected    = _obs.Connected   .Subscribe(_  =>
            {
                // The scene list is reloaded on each connect, so scenes changed in OBS since the
                // last connection appear.
                dropDown.InvokeIfRequired(() => dropDown.UpdateDataSource(_obs.Scenes));
                dropDown.SetEnabled(true);
            });
            var disconnected = _obs.Disconnected.Subscribe(_  => dropDown.SetEnabled(false));
            // Released with the control, so a closed panel's selector is no longer touched.
            dropDown.Disposed += (_, _) => { connected.Dispose(); disconnected.Dispose(); };

            return dropDown;
        }
    }
}
