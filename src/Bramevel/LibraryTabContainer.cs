/*
 * A flowing row of tab buttons, one per category in a shared collection, in collection order.
 * Clicking a tab publishes its category on TabSelected. Dropping a dragged Clip on a tab moves the
 * clip into that category, and each tab's text follows its category's name. Populate rebuilds
 * every tab, while AddTabButton and RemoveTabButton change one. _tabButtonList keeps the buttons
 * so they can be found by category later. SetActiveTab and DeselectAll only recolour the tabs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LibVLCSharp.Shared;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using FluentDragDrop;
using LibVLCSharp.WinForms;
using ReactiveUI;

namespace Bramevel
{
    /// <summary>
    /// AllowDrop lets a tab receive a Clip. AutoSize grows the button with its text, and
    /// MinimumSize keeps it at least 60 by 29.
    /// </summary>
    internal class TabButton : Button
    {
        public readonly Category Category;

        public TabButton(Category category)
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Category = category;
            AllowDrop = true;
            Font = new Font("Segoe UI", 8F, FontStyle.Bold);
            BackColor = GlobalStatic.LocalColor.HeaderInactive;
            ForeColor = Color.White;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = Color.Black;
            MinimumSize = Size = new Size(60, 29);
            Margin = new Padding(0, 0, 0, 0);
        }
    }

    internal class AddCategoryButton : Button
    {
        public AddCategoryButton()
        {
            Text = "+";
            BackColor = Color.FromArgb(88, 87, 88);
            ForeColor = Color.White;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.BorderColor = Color.Black;
            Size = new Size(20, 20);
        }
    }

    public class LibraryTabContainer : FlowLayoutPanel
    {
        public Category SelectedCategory;
        public Subject<Category> TabSelected = new();
        /// <summary>
        /// Read afresh by every Populate, so a rebuild reflects its current contents and order.
        /// </summary>
        readonly ObservableCollection<Category> _categories;
        readonly List<TabButton> _tabButtonList = new();

        public LibraryTabContainer(ObservableCollection<Category> categories)
        {
            Margin = new Padding(0, 0, 0, 0);
            _categories = categories;
            Populate();
        }

        public void Populate()
        {
            // Suspending stops a repaint for each added button. Before the container has a window,
            // as during construction, both drawing calls do nothing.
            DrawingControl.SuspendDrawing(this);
            // The old buttons are disposed and dropped from the list before the tabs are rebuilt.
            _tabButtonList.ForEach(b => b.Dispose());
            _tabButtonList.Clear();
            Controls.Clear();
            foreach (var category in _categories)
            {
                AddTabButton(category);
            }
            DrawingControl.ResumeDrawing(this);
        }

        public void DeselectAll()
        {
            // Every child is cast to TabButton, so the container must hold nothing else.
            foreach (TabButton button in Controls)
                button.BackColor = GlobalStatic.LocalColor.HeaderInactive;
        }

        public void SetActiveTab(Category category)
        {
            foreach (TabButton button in Controls)
            {
                if (button.Category == category)
                    button.BackColor = GlobalStatic.LocalColor.Header;
                else
                    button.BackColor = GlobalStatic.LocalColor.HeaderInactive;
            }
        }

        public void AddTabButton(Category category)
        {
            var button = new TabButton(category);
            _tabButtonList.Add(button);
            Controls.Add(button);

            // The text is taken from DisplayMember whenever Name changes, including once at once,
            // so a rename updates the tab live.
            category
                .WhenAnyValue(x => x.Name)
                .Select(_ => category.DisplayMember)
                .BindTo(button, b => b.Text);
            button
                .Events().Click
                .Subscribe(_ => TabSelected.OnNext(category));
            // Move is offered only when the drag data holds a Clip; otherwise the effect stays at
            // none and a drop is refused.
            button
                .Events().DragEnter
                .Where(CanHandleDragParameter)
                .Subscribe(e => { e.Effect = DragDropEffects.Move; });
            // The drop checks the data again before casting, then asks the clip itself to change
            // category.
            button
                .Events().DragDrop
                .Where(CanHandleDragParameter)
                .Select(e => (Clip)e.Data.GetData(typeof(Clip)))
                .Subscribe(clip => clip.ChangeCategory(category));
        }

        public void RemoveTabButton(Category category)
        {
            // Finds the first tab for the category; with no match the call does nothing.
            var button = _tabButtonList.FirstOrDefault(b => b.Category == category);
            if (button == null) return;
            _tabButtonList.Remove(button);
            button.Dispose();
        }
        private static bool CanHandleDragParameter(DragEventArgs e)
            => e.Data.GetData(typeof(Clip)) is Clip;
    }
}
