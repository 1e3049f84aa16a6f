/*
 * A button-style input that steps through the bound playlist outputs on each click and shows the
 * chosen output's display name, or "Current" when the value is 0. BindSource must supply the
 * output list before any click or non-zero value, because both the click handler and the caption
 * lookup read _playlists. PlaylistInputWithCurrent wraps from value 4 back to 0 instead of asking
 * the list for the next output.
 */
using ReactiveUI;
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using Bramevel.ZalroRo.Settings;
using QuaroNix.WinForms;

namespace Bramevel.Controls.SettingsModule.ActionDataInputControls
{
    public class PlaylistInput : DataInputWidget
    {
        private Types.OutputList<Types.PlaylistOutput> _playlists;

        public PlaylistInput()
        {
            Size = new Size(64, 24);

            RalleRa.Button inputButton = new RalleRa.Button()
            {
                Size = new Size(64, 24)
            };

            Controls.Add(inputButton);

            inputButton.Events().MouseClick.Subscribe(_ => 
            {
                // Only the subclass takes this branch; at value 4 it sets 0 rather than calling
                // GetNextOutput.
                if (Convert.ToInt32(Value) == 4 && currentAsOption)
                {
                    SetValue(0);
                    return;
                }
                // The next output's Index becomes the new value, which then refreshes the caption
                // through ValueChanged.
                SetValue(_playlists.GetNextOutput(Convert.ToInt32(Value)).Index); 
            });

            // Value 0 always shows "Current"; any other value is looked up by GetOutput for its
            // DisplayName.
            ValueChanged
                .Select(x => Convert.ToInt32(x) != 0 ? _playlists.GetOutput(Convert.ToInt32(x)).DisplayName : "Current")
                .Subscribe(x => inputButton.Text = x);
        }

        protected virtual bool currentAsOption => false;

        public override void BindSource(object source) => _playlists = (Types.OutputList<Types.PlaylistOutput>)source;

        public override void SetValue(object value)
        {
            // The value is stored as an int and then pushed to ValueChanged, so the button caption
            // follows every SetValue call.
            Value = Convert.ToInt32(value);
            ValueChanged.OnNext(Value);
        }
    }

    public class PlaylistInputWithCurrent : PlaylistInput
    {
        protected override bool currentAsOption => true;
    }
}
