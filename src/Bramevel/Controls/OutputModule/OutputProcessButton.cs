/*
 * A flat WinForms button that shows an encode control in one of three integer states: 0 is
 * disabled with "Encode", 1 is enabled with "Encode", and 2 is disabled with an hourglass. The
 * constructor sets a fixed size, font and style and then applies the first state through Toggle.
 * Toggle can be called from any thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel.Controls.OutputModule;

public class OutputProcessButton : Button
{
    /// <summary>
    /// The values follow Toggle's integer states, so the cast in the constructor gives Off 0, Ready
    /// 1 and Processing 2.
    /// </summary>
    public enum OutputProcessStatus
    {
        Off,
        Ready,
        Processing
    }

    public OutputProcessButton(OutputProcessStatus status) : this((int)status) { }

    public OutputProcessButton(int state = 0)
    {
        InitializeAppearance();
        // hideOnZero is false here, so a new button is visible even in state 0.
        Toggle(state, false);

        void InitializeAppearance()
        {
            Size = new(64, 32);
            BackColor = GlobalStatic.LocalColor.OffColor;
            Font = new("Segoe UI", 8, FontStyle.Bold);
            ForeColor = Color.White;
            FlatStyle = FlatStyle.Flat;
            Text = "Encode";
            FlatAppearance.BorderSize = 0;
        }
    }

    public void Toggle(int state, bool hideOnZero = false)
    {
        this.InvokeIfRequired(() =>
        {
            // With hideOnZero, state 0 hides the button. Any other call shows it again, so a later
            // Toggle(1) brings back a hidden button.
            if (hideOnZero && state is 0)
            {
                this.Visible = false;
            }
            else if (this.Visible is false)
                this.Visible = true;
            
            (Color backColor, Color foreColor, string text, bool enabled) = state switch
            {
                0 => (GlobalStatic.LocalColor.OffColor, GlobalStatic.LocalColor.OffText, "Encode", false),
                1 => (GlobalStatic.LocalColor.Ready, Color.White, "Encode", true),
                2 => (GlobalStatic.LocalColor.Processing, GlobalStatic.LocalColor.OnText, "⏳", false)
            };
            
            BackColor = backColor;
            ForeColor = foreColor;
            Text = text;
            Enabled = enabled;
        });
    }
}
