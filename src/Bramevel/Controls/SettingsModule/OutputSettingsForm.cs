/*
 * Turns a settings form into one page per output. Initialize adds an OutputSettingsSubPanel for
 * each output and registers them with a selector. Show opens the form on the page for a single
 * output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reactive.Linq;
using System.Drawing;
using TelbeRia;
using System.Reactive.Subjects;
using Bramevel.Types;
using QuaroNix;

namespace Bramevel.Controls.SettingsModule
{
    public class OutputSettingsForm : SettingsForm
    {
        public void Initialize(RxList<OutputBase> outputs)
        {
            AutoSize = false;
            Size = new System.Drawing.Size(410, 275);
            
            headerPanel.Size = new System.Drawing.Size(Width, 24);

            var panels = outputs.Select(x => new OutputSettingsSubPanel(x)).ToArray();
            Controls.AddRange(panels);
            AddSelector(panels);
        }

        public void Show(OutputBase output, IWin32Window owner)
        {
            // The page is picked by the output's DisplayName.
            _selector.ShowPanel(output.DisplayName);
            Show(owner);
        }
    }
}
