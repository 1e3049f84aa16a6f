/*
 * A fixed-layout toolbar panel that creates its buttons and caption labels at hard-coded pixel
 * positions. It exposes the buttons as readonly fields for the owning form to wire up, and raises
 * ClearButtonClick through OnClearButtonClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel
{
    class FunctionPanel : Panel
    {
        public readonly ModButton ImportMediaButton;
        public readonly ModButton SortButton;
        public readonly ModButton ViewButton;
        public readonly ModButton SelectAllButton;
        public readonly ModButton SelectNoneButton;
        public readonly ModButton ClearButton;

        public event EventHandler ClearButtonClick;

        public FunctionPanel()
        {
            // Local factory so every caption shares one bold white 8 pt style and left-middle
            // alignment.
            Label FunctionPanelLabel(string text, Size size, Point location)
                => new()
                {
                    Size = size,
                    Font = new Font("Segoe UI", 8F, FontStyle.Bold),
                    ForeColor = Color.White,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Text = text,
                    Location = location
                };

            Margin = new Padding(0, 0, 0, 0);

            // Each caption has a fixed x, and its button starts 2 px to the right of it; the Sort
            // label at 245 with width 32 ends at 277, putting SortButton at 279.
            var labelView   = FunctionPanelLabel("View",    new Size(32, 20), new Point(145, 5));
            var labelSort   = FunctionPanelLabel("Sort",    new Size(32, 20), new Point(245, 5));
            var labelSelect = FunctionPanelLabel("Select",  new Size(38, 20), new Point(345, 5));
            ImportMediaButton   = new("Import", false)  {Location = new(20, 4)};
            SortButton          = new("Sort", false)    {Location = new(labelSort.Right + 2, 4), Size = new(54, 24)};
            ViewButton          = new("List", false)    {Location = new(labelView.Right + 2, 4)};
            // Queue All has a fixed x of 460 and width 66, so None starts at 460 + 66 + 2 = 528.
            SelectAllButton     = new("Queue All", false){Location = new(460, 4), Size = new(66, 24)};
            SelectNoneButton    = new("None", false)    {Location = new(SelectAllButton.Right + 2, 4)};


            Controls.AddRange(new Control[]
            {
               ImportMediaButton,
               labelView,
               ViewButton,
               labelSort,
               SortButton,
               SelectAllButton,
               ClearButton
            });
        }

        /// <summary>
        /// The null-conditional call means raising with no subscribers does nothing.
        /// </summary>
        protected virtual void OnClearButtonClick(EventArgs e)
        {
            ClearButtonClick?.Invoke(this, e);
        }
    }
}
