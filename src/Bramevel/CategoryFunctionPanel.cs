/*
 * A toolbar strip that acts on the active category. It offers a Single/Multi selection toggle, All
 * and None buttons that are enabled only in multi mode, and a Clear button. After a Yes answer,
 * Clear empties the active category's clips and resets its output. The toggle flips
 * settings.Multiselect and writes settings to disk. SelectModeChanged keeps the toggle text and
 * the enabled state of All and None matched to the setting, whatever changed it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel
{
    class CategoryFunctionPanel : Panel
    {
        public CategoryFunctionPanel(ClipList clips, Settings settings)
        {
            BackColor = Color.FromArgb(47, 47, 47);
            Margin = new Padding(0, 0, 0, 0);

            var modeLabel = new Label()
            {
                Size = new Size(38, 24),
                Font = new Font("Segoe UI", 8, FontStyle.Regular),
                ForeColor = Color.White,
                Location = new Point(10, 3),
                Text = "Mode",
                TextAlign = ContentAlignment.MiddleLeft
            };

            // The starting label shows the stored mode rather than a fixed default.
            var modeSelectButton = new ModButton(settings.Multiselect ? "Multi" : "Single")
            {
                Location = new Point(modeLabel.Right, 4)
            };

            var selectAllButton = new ModButton("All")
            {
                Location = new Point(340, 4),
                Enabled = settings.Multiselect,
            };

            var deselectButton = new ModButton("None")
            {
                Location = new Point(selectAllButton.Right + 4, 4),
                Enabled = settings.Multiselect
            };

            var clearButton = new ModButton("Clear")
            {
                Location = new Point(500, 4)
            };

            Controls.AddRange(new Control[] { modeLabel, modeSelectButton, selectAllButton, deselectButton, clearButton });

            modeSelectButton.Click += (sender, e) => {
                settings.Multiselect = !settings.Multiselect;
                modeSelectButton.Text = settings.Multiselect ? "Multi" : "Single";
                settings.WriteToDisk();
            };
            settings.SelectModeChanged += (sender, e) => {
                modeSelectButton.Text = settings.Multiselect ? "Multi" : "Single";
                selectAllButton.Enabled = settings.Multiselect;
                deselectButton.Enabled = settings.Multiselect;
            };

            // None resets the active category's output and leaves the clip list untouched.
            deselectButton.Click += (sender, e) => { settings.ActiveCategory.Output.Reset(); };

            selectAllButton.Click += (sender, e) => { clips.SelectAll(settings.ActiveCategory); };

            clearButton.Click += (sender, e) => {
                // Any answer other than Yes leaves both the clips and the output unchanged.
                if(MessageBox.Show("Remove all clips in the active tab?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    clips.EmptyCategory(settings.ActiveCategory);
                    settings.ActiveCategory.Output.Reset();
                }
            };
        }
    }
}
