/*
 * Stacks one OutputStatusBar per entry in settings.Outputs. The stack is rebuilt whenever the
 * number of outputs changes, and each bar's thumbnail row is shown or hidden to match
 * settings.Multiselect whenever the select mode changes.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Bramevel
{
    public class OutputStatusBarPanel : FlowLayoutPanel
    {
        public OutputStatusBarPanel(Settings settings)
        {
            // The same list instance is reused by the rebuild handler, so later additions to it
            // are picked up.
            var outputs = settings.Outputs;

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = new Padding(0, 0, 0, 0);
            Padding = new Padding(0, 0, 0, 0);

            // Only OutputStatusBar children are toggled, and rows are expanded exactly when
            // Multiselect is true.
            settings.SelectModeChanged += delegate { foreach (Control control in Controls) if (control is OutputStatusBar) ((OutputStatusBar)control).SetExpanded(settings.Multiselect); };
            // Rebuilding disposes the old bars; their handlers on the outputs stay attached.
            settings.NumberOfOutputsChanged += delegate { Populate(outputs, settings.Multiselect); };

            Populate(outputs, settings.Multiselect);
        }

        public void Populate(BindingList<Output> outputs, bool expanded)
        {
            // Drawing is suspended until the new bars are in place, so the rebuild paints once.
            DrawingControl.SuspendDrawing(this);
            // Disposing removes each control from the collection, so the loop runs over a copy.
            foreach (Control control in Controls.Cast<Control>().ToList()) control.Dispose();
            Controls.Clear();
            foreach (Output output in outputs)
            {
                var bar = new OutputStatusBar(output);
                bar.SetExpanded(expanded);
                Controls.Add(bar);
            }
            DrawingControl.ResumeDrawing(this);
        }
    }
}
