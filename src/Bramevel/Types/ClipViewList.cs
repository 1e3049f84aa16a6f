/*
 * Mirrors a ClipList as ClipView objects and keeps the two in step through the clip list's Added
 * and Removed streams. Each view's category and tag change events are relayed into list-level
 * subjects, so subscribers can watch one place. It also holds the active category, view mode and
 * sort mode, and publishes a change event each time one of them is set. Bulk queue and dequeue
 * helpers only send requests through each view's own subjects.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using JetBrains.Annotations;
using MoreLinq.Extensions;
using ReactiveUI;
using QuaroNix;

namespace Bramevel.Types
{
    public class ClipViewList : RxList<ClipView>
    {
        public ClipViewList() : base(null)
        {
        }

        /// <summary>
        /// Existing clips are wrapped first, then later additions arrive through Added, so each
        /// clip gets exactly one view.
        /// </summary>
        public ClipViewList(ClipList clips) : base(null)
        {
            // Relays each view's own change events into this list's subjects so subscribers watch
            // one stream.
            void AddClipWithHandlers(Clip clip)
            {
                var view = new ClipView(clip);
                view.CategoryChanged.Subscribe(CategoryChanged.OnNext);
                view.TagChanged.Subscribe(TagChanged.OnNext);
                Add(view);
            }

            clips.ForEach(AddClipWithHandlers);
            clips.Added.Subscribe(AddClipWithHandlers);
            // A removal is matched by Id; if no view has that Id, First throws.
            clips.Removed.Subscribe(clip => { Remove(this.First(view => view.Id == clip.Id)); });
        }

        public Category ActiveCategory => _activeCategory;

        private Category _activeCategory;
        private ViewMode _viewMode;
        private SortMode _sortMode;

        public ViewMode ViewMode
        {
            get => _viewMode;
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                _viewMode = value;
                ViewModeChanged.OnNext(ViewMode);
            }
        }

        public SortMode SortMode
        {
            get => _sortMode;
            set
            {
                _sortMode = value;
                SortModeChanged.OnNext(SortMode);
            }
        }

        public Subject<Category> ActiveCategoryChanged = new Subject<Category>();
        public Subject<ClipView> CategoryChanged = new Subject<ClipView>();
        public Subject<ClipView> TagChanged = new Subject<ClipView>();
        public Subject<ViewMode> ViewModeChanged = new Subject<ViewMode>();
        public Subject<SortMode> SortModeChanged = new Subject<SortMode>();

        /// <summary>
        /// Each clip in the category is sent a dequeue request and then a queue request, in that
        /// order.
        /// </summary>
        public void QueueAll(Category category)
        {
            this
                .Where(c => c.Category == category)
                .ForEach(c =>
                {
                    c.DequeueRequested.OnNext(c);
                    c.QueueRequested.OnNext(c);
                });
        }

        /// <summary>
        /// A null tag makes the second filter reject every clip, so nothing is queued.
        /// </summary>
        public void QueueAll(Category category, [CanBeNull] Tag tag)
        {
            this
                .Where(c => c.Category == category)
                .Where(c => tag != null && c.Tag == tag)
                .ForEach(c =>
                {
                    c.DequeueRequested.OnNext(c);
                    c.QueueRequested.OnNext(c);
                });
        }

        public void DequeueAll(Category category)
        {
            this
                .Where(c => c.Category == category)
                .ForEach(c =>
                {
                    c.DequeueRequested.OnNext(c);
                });
        }

        public void SetActiveCategory(Category category)
        {
            _activeCategory = category;
            ActiveCategoryChanged.OnNext(_activeCategory);
        }

        public void SetNextViewMode()
        {
            // Toggles between the two view modes.
            ViewMode = ViewMode switch
            {
                ViewMode.List => ViewMode.Image,
                ViewMode.Image => ViewMode.List,
            };
        }

        public void SetNextSortMode()
        {
            // Cycles Newest, Oldest, Name, Tag, then back to Newest.
            SortMode = SortMode switch
            {
                SortMode.Newest => SortMode.Oldest,
                SortMode.Oldest => SortMode.Name,
                SortMode.Name => SortMode.Tag,
                SortMode.Tag => SortMode.Newest,
            };
        }
    }

    /// <summary>
    /// Compact 110×28 row for a clip in a playlist, with a remove button that asks for the clip to
    /// be dequeued.
    /// </summary>
    public class ClipViewPlaylistPanel : ClipViewPanel
    {
        public ClipViewPlaylistPanel(ClipView clip)
        {
            Size = new Size(110, 28);
            BorderStyle = BorderStyle.FixedSingle;
            // AllowDrop is also set on the labels, so drops work over the text as well as the bare
            // panel.
            AllowDrop = true;

            BackColor = GlobalStatic.LocalColor.HeaderInactive;

            OrderLabel = new Label
            {
                AutoSize = true,
                MinimumSize = new Size(22, 18),
                MaximumSize = new Size(32, 18),
                BackColor = Color.DarkBlue,
                ForeColor = GlobalStatic.LocalColor.Text,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Text = clip.Index.ToString(),

                AllowDrop = true,
            };

            NameLabel = new Label
            {
                AutoSize = true,
                Location = new Point(OrderLabel.Right, 2),
                ForeColor = Color.White,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),

                AllowDrop = true,
            };

            // Width is already 110 here, so the button sits at x 88, flush with the right edge.
            var removeButton = new Button
            {
                Size = new Size(20, 20),
                Location = new Point(Width - 22, 2),
                Text = "X",
                BackColor = Color.FromArgb(88, 87, 88),
                FlatStyle = FlatStyle.Flat,
            };
            removeButton.Events().MouseClick.Subscribe(_ => clip.DequeueRequested.OnNext(clip));

            Controls.AddRange(new Control[] { OrderLabel, NameLabel, removeButton });
            clip.WhenAnyValue(x => x.CustomName).BindTo(NameLabel, l => l.Text);
        }
    }
}
