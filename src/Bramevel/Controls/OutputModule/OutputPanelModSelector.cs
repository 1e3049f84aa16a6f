/*
 * Provides a 30-pixel-high strip of toggle buttons for one output's args: audio track and mute,
 * slow, music, and a settings button. The constructor runs three local steps in a fixed order.
 * First it builds the controls. Then it wires clicks that flip or advance properties on the args
 * object. Last it subscribes to those properties so each button redraws from the args rather than
 * from its own click. The settings button only pushes a signal onto output.SettingsFormRequested,
 * and whatever listens there opens the form.
 */
using Bramevel.Types;
using NHotkey;
using NHotkey.WindowsForms;
using ReactiveUI;
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace Bramevel.Controls.OutputModule
{
    public class OutputPanelModSelector : Panel
    {
        private Button settingsButton;
        private ModButton audioTrackButton;
        private ModButton slowButton;
        private ModButton musicButton;

        public OutputPanelModSelector(OutputBase output)
        {
            Size = new Size(OutputModuleValues.MainWidth, 30);
            BackColor = GlobalStatic.LocalColor.HeaderInactive;

            var args = output.Args;

            // Buttons sit left to right, each 2 px after the previous one's Right and all on the
            // audio button's Top (4). For example, audio at x 7 and width 28 ends at 35, slow then
            // spans 37–61, music 63–87, and settings starts at 89.
            void initializeComponent()
            {
                audioTrackButton = new ModButton("A1", true)
                    { Location = new Point(7, 4), Size = new Size(28, 24) };
                slowButton = new ModButton("S", true)
                    { Location = new Point(audioTrackButton.Right + 2, audioTrackButton.Top), Size = new Size(24, 24) };
                musicButton = new ModButton("♫", true)
                    { Location = new Point(slowButton.Right + 2, audioTrackButton.Top), Size = new Size(24, 24) };
                settingsButton = new Button
                {
                    Size = new Size(24, 24),
                    Font = new Font("Arial", 10, FontStyle.Regular),
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Location = new Point(musicButton.Right + 2, audioTrackButton.Top),
                    Text = "🛠",
                };
                settingsButton.FlatAppearance.BorderSize = 0;

                Controls.AddRange(new Control[] { audioTrackButton, slowButton, musicButton, settingsButton });
            }

            void addEvents()
            {
                // A left click toggles mute. A right press advances the track on MouseDown rather
                // than on click, so it reacts before the button is released.
                audioTrackButton.Events().MouseClick
                    .Where(e => e.Button == MouseButtons.Left)
                    .Subscribe(_ => args.Mute = !args.Mute);
                audioTrackButton.Events().MouseDown
                    .Where(e => e.Button == MouseButtons.Right)
                    .Subscribe(_ => args.SetNextAudioTrack());
                musicButton.Click += (_, _) => args.Music = !args.Music;
                slowButton.Click += (_, _) => args.Slow = !args.Slow;
                settingsButton.Events().Click.Subscribe(_
                    => output.SettingsFormRequested.OnNext(Unit.Default));
            }

            void addDataBindings()
            {
                // This binding writes "A" plus the track even while muted; the redraw below
                // then puts the mute glyph back.
                args
                    .WhenAnyValue(x => x.AudioTrack)
                    .Select(x => "A" + x.ToString())
                    .BindTo(audioTrackButton, b => b.Text);
                args.WhenAnyValue(x => x.Music).Subscribe(musicButton.Toggle);
                // Combining Mute and AudioTrack means a change to either one redraws the button.
                // WhenAnyValue also fires once on subscribe, so the initial state shows without a
                // click.
                args.WhenAnyValue(x => x.Mute, x => x.AudioTrack).Subscribe(_ => setAudioTrackButton());
                args.WhenAnyValue(x => x.Slow).Subscribe(slowButton.Toggle);
            }

            void setAudioTrackButton()
            {
                // When muted, the button shows the mute glyph and is toggled on. Otherwise it
                // shows "A" plus the track, e.g. "A2", and is toggled off.
                audioTrackButton.SetText(args.Mute ? "🔇" : "A" + args.AudioTrack.ToString());
                audioTrackButton.Toggle(args.Mute);
            }

            // The order is required: addEvents and addDataBindings dereference the button fields
            // that only initializeComponent assigns.
            initializeComponent();
            addEvents();
            addDataBindings();
        }
    }
}
