/*
 * Builds the OBS websocket settings panel: each field starts from settings.ObsWebsocket, and every
 * later edit is written straight back into it. The Connect button asks obs to connect, and the
 * status label follows obs.IsConnected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ReactiveUI;

namespace Bramevel.Controls.SettingsModule
{
    /// <summary>
    /// The OBS websocket settings: protocol version, address, port, password and connecting at
    /// start. Edits are written straight into settings.ObsWebsocket.
    /// </summary>
    public class WebsocketSettingsPanel : UserControl
    {
        public WebsocketSettingsPanel(Settings settings, ObsSceneSwitcher obs)
        {
            Tag = "OBS";
            var args = settings.ObsWebsocket;

            // Labels sit 3 pixels below the field at the same y so that their text lines up with
            // it.
            Label LocalLabel(string text, int y) => new()
            {
                Text = text, Location = new Point(33, y + 3), Size = new Size(80, 20), ForeColor = Color.White
            };

            var versionComboBox = new ComboBox
            {
                Location = new Point(120, 40), Size = new Size(60, 21), DropDownStyle = ComboBoxStyle.DropDownList,
                Items = { 4, 5 }
            };
            var addressTextBox = new TextBox { Location = new Point(120, 70), Size = new Size(160, 20), Text = args.Address };
            // Minimum stays 0, so valid ports run from 0 to 65535; assigning a stored port outside
            // that range to Value throws ArgumentOutOfRangeException.
            var portNumeric = new NumericUpDown { Location = new Point(120, 100), Size = new Size(80, 20), Maximum = 65535 };
            var passwordTextBox = new TextBox
            {
                Location = new Point(120, 130), Size = new Size(160, 20), UseSystemPasswordChar = true, Text = args.Password
            };
            var connectAtStartupCheckBox = new CheckBox
            {
                Location = new Point(120, 160), AutoSize = true, ForeColor = Color.White, Text = "Connect at startup",
                Checked = args.ConnectAtStartup
            };
            var connectButton = new RalleRa.Button("Connect") { Location = new Point(120, 190), Size = new Size(80, 24) };
            var statusLabel = new Label { Location = new Point(210, 193), AutoSize = true, ForeColor = Color.White };

            // Any stored version other than 4 shows as 5. The subscriptions below are made later,
            // so this choice is not written back to the settings until the selection changes.
            versionComboBox.SelectedItem = args.Version == 4 ? 4 : 5;
            portNumeric.Value = args.Port;

            Controls.AddRange(new Control[]
            {
                LocalLabel("Version", 40), versionComboBox, LocalLabel("Address", 70), addressTextBox,
                LocalLabel("Port", 100), portNumeric, LocalLabel("Password", 130), passwordTextBox,
                connectAtStartupCheckBox, connectButton, statusLabel
            });

            // The items are boxed ints, so the cast unboxes the chosen 4 or 5.
            versionComboBox.Events().SelectedIndexChanged.Subscribe(_ => args.Version = (int)versionComboBox.SelectedItem);
            addressTextBox.Events().TextChanged.Subscribe(_ => args.Address = addressTextBox.Text);
            portNumeric.Events().ValueChanged.Subscribe(_ => args.Port = (int)portNumeric.Value);
            passwordTextBox.Events().TextChanged.Subscribe(_ => args.Password = passwordTextBox.Text);
            connectAtStartupCheckBox.Events().CheckedChanged.Subscribe(_ => args.ConnectAtStartup = connectAtStartupCheckBox.Checked);
            // This uses MouseClick rather than Click, so only a mouse click starts a connection
            // attempt.
            connectButton.Events().MouseClick.Subscribe(_ => obs.TryObsConnect());

            // WhenAnyValue sends the current IsConnected value on subscribing, so the label is
            // filled at once rather than after the first change.
            obs.WhenAnyValue(x => x.IsConnected)
                .Subscribe(x => statusLabel.SetText(x ? "Connected" : "Disconnected"));
        }
    }
}
