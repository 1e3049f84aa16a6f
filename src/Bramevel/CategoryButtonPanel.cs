/*
 * Builds one CategoryButton per entry in settings.Categories and keeps the buttons in step with
 * settings. A change to the category collection rebuilds every button, a change of active category
 * recolours them, and a change in output count relabels them. Clicking a button makes its category
 * active. Dropping text onto a button looks up the clip whose Id string matches and passes that
 * clip and the button's category to clips.MoveClip.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Bramevel
{
    public class CategoryButtonPanel : FlowLayoutPanel
    {
        ClipList clips;
        Settings settings;

        public CategoryButtonPanel(ClipList clips, Settings settings)
        {
            Margin = new Padding(0, 0, 0, 0);
            this.clips = clips;
            this.settings = settings;

            settings.ActiveCategoryChanged += (sender, e) => {
                SetActiveButton();
            };
            settings.NumberOfOutputsChanged += (sender, e) => {
                foreach (CategoryButton btn in Controls)
                {
                    btn.UpdateText(AppendOutput());
                }
            };
            // Any collection change, even a single add or remove, triggers a full rebuild rather
            // than an incremental update.
            settings.Categories.CollectionChanged += (sender, e) => { Populate(); };

            GenerateCategoryButtons();
        }

        public void Populate()
        {
            DrawingControl.SuspendDrawing(this);
            foreach (var btn in Controls.OfType<CategoryButton>().ToList())
            {
                // Each button created its own Font, so it is released here. Disposing the button
                // fires its Disposed handler, which detaches the category event handlers.
                btn.Font.Dispose();
                btn.Dispose();
            }
            Controls.Clear();
            GenerateCategoryButtons();
            DrawingControl.ResumeDrawing(this);
        }

        public void Deselect()
        {
            // Only the colours change; settings.ActiveCategory stays as it is, so the next
            // ActiveCategoryChanged repaints the real active button.
            foreach(CategoryButton btn in Controls)
            {
                btn.BackColor = Color.FromArgb(88, 87, 88);
            }
        }

        private void SetActiveButton()
        {
            foreach (CategoryButton btn in Controls)
            {
                if (btn.Category == settings.ActiveCategory)
                {
                    btn.BackColor = Color.FromArgb(47, 47, 47);

                }
                else
                {
                    btn.BackColor = Color.FromArgb(88, 87, 88);
                }
            }
        }

        private bool AppendOutput()
        {
            // The output id suffix is shown only when there is more than one output, e.g. 2
            // outputs give true and 1 gives false.
            return settings.NumberOfOutputs > 1;
        }

        private void GenerateCategoryButtons()
        {
            var location = new Point(0, 0);

            foreach (var category in settings.Categories)
            {
                var button = new CategoryButton(category, AppendOutput())
                {
                    Location = location
                };
                Controls.Add(button);
                location = new Point(location.X + button.Width, location.Y);

                // These handlers capture this button; they are detached when a rebuild disposes it.
                EventHandler updateText = (sender, e) => { button.UpdateText(AppendOutput()); };
                category.NameChanged += updateText;
                category.OutputChanged += updateText;
                button.Disposed += (sender, e) =>
                {
                    category.NameChanged -= updateText;
                    category.OutputChanged -= updateText;
                };

                button.Click += (sender, e) => {
                    settings.ActiveCategory = button.Category;
                };

                // DragDrop functions for the Category buttons
                button.DragEnter += (sender, e) => {
                    if (e.Data.GetDataPresent(DataFormats.Text))
                        e.Effect = DragDropEffects.Move;
                };

                button.DragDrop += (sender, e) =>
                {
                    var id = e.Data.GetData(DataFormats.Text).ToString();
                    // Ids are compared as strings against the dropped text. If nothing matches,
                    // the drop returns without moving anything.
                    var clip = clips.Where(x => x.Id.ToString() == id).FirstOrDefault();
                    if (clip == null) return;

                    clips.MoveClip(clip, category);
                };
            }

            // Runs after all buttons exist, so the active category's button shows the dark colour
            // from the start.
            SetActiveButton();
        }
    }
}
