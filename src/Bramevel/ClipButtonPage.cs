/*
 * Shows the clips of one category as a scrolling, flowing panel of clip controls. Only the page
 * whose category is active is visible. The constructor builds the controls once. It then
 * subscribes to the clip list's view-mode, tag, sort-mode and active-category streams, which
 * either rebuild the page through Populate or toggle its visibility. AddClipView and
 * RemoveClipView change a single control without a rebuild, and striping is reapplied after each
 * change to the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using Bramevel.Types;

namespace Bramevel;

public class ClipButtonPage : FlowLayoutPanel
{
    private readonly ClipViewList _clipViews;
    /// <summary>
    /// GetClipView reads this mode, and the mode is updated before each rebuild so that the new
    /// panels match it.
    /// </summary>
    private ViewMode _viewMode;
    public readonly Category? Category;

    public ClipButtonPage(ClipViewList clipViews, Category? category)
    {
        _clipViews = clipViews;
        Category = category;
        Dock = DockStyle.Fill;
        Visible = true;
        BackColor = GlobalStatic.LocalColor.HeaderInactive;
        Padding = new(8, 4, 0, 0);
        Margin = new(0, 0, 0, 0);
        FlowDirection = FlowDirection.LeftToRight;
        AutoScroll = true;
        _viewMode = clipViews.ViewMode;
        Populate();

        // The stored mode is compared first, so only a real change of mode rebuilds the page.
        _clipViews.ViewModeChanged
            .Where(newViewMode => newViewMode != _viewMode)
            .Subscribe(x =>
            {
                _viewMode = x;
                Populate();
            });

        // Tag edits change the order only in Tag sort mode, so in other modes the rebuild is
        // skipped.
        _clipViews.TagChanged
            .Where(_ => clipViews.SortMode == SortMode.Tag)
            .Subscribe(_ => Populate());

        _clipViews.SortModeChanged
            .Subscribe(_ => Populate());

        _clipViews.ActiveCategoryChanged
            .Select(c => c == category)
            .Subscribe(x => this.InvokeIfRequired(() => Visible = x));
    }

    public void Populate()
    {
        // Drawing is suspended only when the page is visible, and it is resumed at the end only in
        // that case.
        var suspended = Visible;
        if (suspended)
            this.SuspendDrawing();
        this.SetVisible(false);
        Controls.Clear();

        var clipList = _clipViews.Where(x => x.Category == Category);

        // Name and Tag modes first list the clips that have a name or tag, ascending by it, then
        // the rest newest first. For example, clips 1, 2 and 3 with only 2 named come out as 2, 3,
        // 1.
        IEnumerable<ClipView> clipViews = _clipViews.SortMode switch
        {
            SortMode.Newest => clipList.OrderByDescending(x => x.Index),
            SortMode.Oldest => clipList.OrderBy(x => x.Index),
            SortMode.Name => clipList.Where(x => !string.IsNullOrEmpty(x.CustomName)).OrderBy(x => x.CustomName)
                .Concat(clipList.Where(x => string.IsNullOrEmpty(x.CustomName)).OrderByDescending(x => x.Index)),
            SortMode.Tag => clipList.Where(x => x.Tag != null).OrderBy(x => x.Tag!.Name)
                .Concat(clipList.Where(x => x.Tag == null).OrderByDescending(x => x.Index)),
            _ => throw new InvalidOperationException()
        };

        this.InvokeIfRequired(() =>
        {
            Controls.AddRange(clipViews.Select(x => GetClipView(x)).ToArray());
        });

        GlobalStatic.ApplyStriping(Controls);

        // The page was hidden above, so only the active category's page is shown again.
        if (Category == _clipViews.ActiveCategory)
            Show();

        if (suspended)
            this.ResumeDrawing();
    }

    public void AddClipView(ClipView clip)
    {
        Controls.Add(GetClipView(clip));
        // Moving the control to index 0 puts the new clip first in the flow.
        Controls.SetChildIndex(GetClipView(clip), 0);
        GlobalStatic.ApplyStriping(Controls);
    }

    public void RemoveClipView(ClipView clip)
    {
        Controls.Remove(GetClipView(clip));
        GlobalStatic.ApplyStriping(Controls);
    }

    public Panel GetClipView(ClipView clip)
    {
        // Any mode other than List falls back to thumbnails.
        return _viewMode switch
        {
            ViewMode.List => clip.TextView,
            ViewMode.Image => clip.ImageView,
            _ => clip.ImageView
        };
    }

    private void ClearClipButtons()
    {
        this.SuspendDrawing();
        Controls.Clear();
        this.ResumeDrawing();
    }
}
