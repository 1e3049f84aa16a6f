/*
 * Keeps one ClipButtonPage per category inside this panel and sends each clip addition, removal or
 * category move to the page whose Category matches. Pages are built for every category at
 * construction and later added or removed one at a time. _clipButtonPages mirrors the pages placed
 * in Controls and is the list every lookup searches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ReactiveUI.Events;
using System.Reactive.Linq;
using Bramevel.Types;
using MoreLinq.Extensions;
using QuaroNix;
using TelbeRia;
using System.Reactive.Subjects;
using System.Reactive;

namespace Bramevel.Controls.LibraryModule
{
   public class ClipButtonContainer : Panel
    {
      readonly ClipViewList _clipViews;
      readonly CategoryList _categories;

      readonly List<ClipButtonPage> _clipButtonPages = new List<ClipButtonPage>();
      public ClipButtonContainer(ClipViewList clipViews, CategoryList categories)
      {
         _clipViews = clipViews;
         _categories = categories;

         Margin = new Padding(0, 0, 0, 0);
         BackColor = GlobalStatic.LocalColor.HeaderInactive;

         categories.ForEach(AddClipPage);
      }

      public void AddClipPage(Category category)
      {
         var clipPage = new ClipButtonPage(_clipViews, category);

         _clipButtonPages.Add(clipPage);
         Controls.Add(clipPage);
      }

      public void RemoveClipPage(Category category)
      {
         // A category with no page is ignored.
         var page = _clipButtonPages.FirstOrDefault(p => p.Category == category);
         if (page == null)
            return;

         _clipButtonPages.Remove(page);
         page.Dispose();
      }

      public void AddClipView(ClipView clip)
      {
         // First throws InvalidOperationException when no page matches clip.Category, so a
         // category's page must exist before its clips arrive.
         _clipButtonPages.First(p => p.Category == clip.Category).AddClipView(clip);
      }

      public void RemoveClipView(ClipView clip)
      {
         _clipButtonPages.First(p => p.Category == clip.Category).RemoveClipView(clip);
      }

      public void ChangeClipViewCategory(ClipView clip)
      {
         // Both lookups run before either page is touched, so a missing page throws with the clip
         // still in place.
         var previousPage = _clipButtonPages.First(p => p.Category == clip.PreviousCategory);
         var newPage = _clipButtonPages.First(p => p.Category == clip.Category);

         previousPage.RemoveClipView(clip);
         newPage.AddClipView(clip);
      }
   }
}
