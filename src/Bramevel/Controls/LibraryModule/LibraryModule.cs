/*
 * Stacks a category tab strip, a row of function buttons and the clip page container in one panel,
 * and wires them to the shared clip and category lists. Changes in those lists reach the child
 * controls through subscriptions. Tab clicks and button clicks go back as calls on the lists or as
 * a signal on MediaImportRequested. All the wiring is set up once in the constructor, after the
 * children exist and the current active category has been shown.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Bramevel.Types;
using ReactiveUI;
using ReactiveUI.Events;
using TelbeRia;

namespace Bramevel.Controls.LibraryModule
{
   public sealed class LibraryModule : Panel
   {
      readonly DragEnabler _dragEnabler = new DragEnabler();
      public readonly Subject<Unit> MediaImportRequested = new Subject<Unit>();
      LibraryTabContainer tabContainer;
      FunctionPanel functionContainer;
      ClipButtonContainer clipButtonContainer;
      public LibraryModule(ClipViewList clipViews, CategoryList categories)
      {
         Padding = new Padding(0, 0, 0, 0);
         // The minimum height of 531 equals the three stacked children: 29 for the tabs, 32 for
         // the buttons and 470 for the clip pages.
         MinimumSize = new System.Drawing.Size(550, 531);

         
         // Inside these initializers, MinimumSize on the right side reads this panel's 550, not
         // the child's own value, so all three children start 550 wide.
         tabContainer = new LibraryTabContainer(categories)
         {
            MinimumSize = new System.Drawing.Size(400, 29),
            Size = new System.Drawing.Size(MinimumSize.Width, 29),
            BackColor = GlobalStatic.LocalColor.HeaderInactive,
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,

         };

         functionContainer = new FunctionPanel
         {
            Location = new System.Drawing.Point(0, tabContainer.Bottom),
            Size = new System.Drawing.Size(this.MinimumSize.Width, 32),
            BackColor = GlobalStatic.LocalColor.Header,
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
         };

         // Placed at functionContainer.Bottom, which is 29 + 32 = 61, so it ends at 531 and
         // stretches with every anchored side when the panel resizes.
         clipButtonContainer = new ClipButtonContainer(clipViews, categories)
         {
            Location = new System.Drawing.Point(0, functionContainer.Bottom),
            Size = new System.Drawing.Size(this.MinimumSize.Width, 470),
            BackColor = GlobalStatic.LocalColor.HeaderInactive,
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
         };
         Controls.AddRange(new Control[] { tabContainer, functionContainer, clipButtonContainer });


         // Shows the category that is already active before any change events arrive.
         SetActiveCategory(categories.ActiveCategory);

         #region bindings
         categories.ActiveCategoryChanged.Subscribe(SetActiveCategory);
         // An added or removed category updates both the tab strip and the clip pages so the two
         // stay in step.
         categories.Added.Subscribe(category =>
         {
            tabContainer.AddTabButton(category);
            clipButtonContainer.AddClipPage(category);
         });
         categories.Removed.Subscribe(category =>
         {
            tabContainer.RemoveTabButton(category);
            clipButtonContainer.RemoveClipPage(category);
         });

         clipViews.Added.Subscribe(clipButtonContainer.AddClipView);
         clipViews.Removed.Subscribe(clipButtonContainer.RemoveClipView);
         clipViews.CategoryChanged.Subscribe(clipButtonContainer.ChangeClipViewCategory);

         // BindTo writes each emitted mode value into the button's Text.
         clipViews.ViewModeChanged.BindTo(functionContainer.ViewButton, b => b.Text);
         clipViews.SortModeChanged.BindTo(functionContainer.SortButton, b => b.Text);

         // The selected tab is passed to both lists, so the active category and the clips shown
         // for it change together.
         tabContainer.TabSelected.Subscribe(c =>
         {
            categories.SetActive(c);
            clipViews.SetActiveCategory(c);
         });

         // MouseClick fires only for mouse clicks, not for keyboard activation of the buttons.
         functionContainer.ImportMediaButton.Events().MouseClick.Subscribe(_ => MediaImportRequested.OnNext(default));
         functionContainer.ViewButton.Events().MouseClick.Subscribe(_ => clipViews.SetNextViewMode());
         functionContainer.SortButton.Events().MouseClick.Subscribe(_ => clipViews.SetNextSortMode());
         functionContainer.SelectAllButton.Events().MouseClick.Subscribe(_ => clipViews.QueueAll(categories.ActiveCategory));

         functionContainer.ClearButtonClick += (_, _) => 
         {
            MessageBox.Show("Remove all clips in the active tab?", "", MessageBoxButtons.YesNo);
         };
         #endregion

         _dragEnabler.EnableDragging(tabContainer, functionContainer, clipButtonContainer);
      }

      public void SetActiveCategory(Category category)
      {
         tabContainer.SetActiveTab(category);
      }

      public void DeselectAllCategories()
      {
         tabContainer.DeselectAll();
      }
   }
}
