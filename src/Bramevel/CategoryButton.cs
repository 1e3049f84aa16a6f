/*
 * A flat, dark, auto-sizing button that stands for one Category and accepts drops. It labels
 * itself with the category's index and name, plus its output id when asked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel
{
    class CategoryButton : Button
    {
        public Category Category { get; set; }

        public CategoryButton(Category category, bool appendOutput)
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Category = category;
            AllowDrop = true;
            Font = new Font("Segoe UI", 8, FontStyle.Bold);

            BackColor = Color.FromArgb(88, 87, 88);
            ForeColor = Color.White;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = Color.Black;

            // With GrowAndShrink the button resizes to fit its text but never drops below 60x35.
            MinimumSize = new Size(60, 35);
            Size = new Size(60, 35);
            Margin = new Padding(0, 0, 0, 0);

            UpdateText(appendOutput);
        }

        public void UpdateText(bool appendOutput)
        {
            // Example: index 2, name Drums, output id 1 and appendOutput true give "2 - Drums
            // (1)"; with false the suffix is an empty string.
            Text = $"{Category.Index} - {Category.Name}" + (appendOutput ? $" ({Category.Output.Id})" : "");
        }
    }
}
