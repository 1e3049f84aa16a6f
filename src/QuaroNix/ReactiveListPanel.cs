/*
 * Keeps one row control per item of an RxList inside a scrolling flow layout, with the rows built
 * by an injected factory. BindDataSource creates rows for the items already in the list, then
 * follows the list's Added, Removed and Changed streams, so AddEntryPanel and RemoveEntryPanel
 * keep _itemPanels and Controls in step with the data. Each row's selection and mouse clicks are
 * passed on through the ItemSelected and ChildMouseClick subjects. A row's remove button edits
 * only the data source, and the Removed subscription then takes the row away.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Bramevel;
using static Bramevel.GlobalStatic;
using MoreLinq.Extensions;
using ReactiveUI;

namespace QuaroNix
{
    public class ReactiveListPanel<T> : FlowLayoutPanel
        where T : ReactiveObject
    {
        protected IReactiveListPanelItemFactory<T> _itemPanelFactory;
        /// <summary>
        /// Rows in the order they were added, and searched by reference to the item each one shows.
        /// </summary>
        protected System.Collections.Generic.List<ReactiveListPanelCompositeItem<T>> _itemPanels = new();
        public bool AutoHideNewEntries = false;
        public RxList<T> DataSource { get; private set; }
        public bool Striped = true;
        /// <summary>
        /// Rows cannot be removed through their remove button once the list holds this many items
        /// or fewer.
        /// </summary>
        public int MinimumEntries = 0;

        private IDisposable _sourceSubscriptions;

        public Subject<T> ChildMouseClick = new();
        public Subject<T> ItemSelected = new();

        public ReactiveListPanel(IReactiveListPanelItemFactory<T> itemPanelFactory)
        {
            _itemPanelFactory = itemPanelFactory;
            AutoScroll = true;
            Size = new(300, 120);
            BackColor = LocalColor.HeaderInactive;
            Margin = new(0, 0, 0, 0);
        }

        /// <summary>
        /// Existing items get rows first, then later additions, removals and a clear are followed.
        /// Binding again ends the old list's subscriptions.
        /// </summary>
        public void BindDataSource(RxList<T> source)
        {
            _sourceSubscriptions?.Dispose();
            Controls.Clear();
            _itemPanels.Clear();
            DataSource = source;
            DataSource.ForEach(AddEntryPanel);
            _sourceSubscriptions = new CompositeDisposable(
                DataSource.Added.Subscribe(AddEntryPanel),
                DataSource.Removed.Subscribe(RemoveEntryPanel),
                DataSource.Changed.Where(_ => !source.Any()).Subscribe(_ => _itemPanels.ToList().ForEach(x => RemoveEntryPanel(x.Item))));
        }

        public void AddEntryPanel(T item)
        {
            var itemPanel = _itemPanelFactory.Create(item);
            // Hidden rows stay hidden until other code shows them, for example the paged panel's
            // SetActive.
            if (AutoHideNewEntries)
            {
                itemPanel.Visible = false;
            }

            itemPanel.ItemSelected.Subscribe(i =>
            {
                ItemSelected.OnNext(i);
            });

            itemPanel.Events().MouseClick.Subscribe(_ =>
            {
                ChildMouseClick.OnNext(item);
            });

            // With MinimumEntries 1 and one item left, 1 > 1 is false, so the click is filtered
            // out and nothing is removed.
            bool CanRemove(MouseEventArgs _) => DataSource.Count > MinimumEntries;
            void OnRemove(MouseEventArgs _) => DataSource.Remove(item);
            itemPanel.RemoveButton?.Events().MouseClick.Where(CanRemove).Subscribe(OnRemove);

            _itemPanels.Add(itemPanel);
            Controls.Add(itemPanel);

            if (Striped)
            {
                itemPanel.ApplyStriping();
            }
        }

        public void RemoveEntryPanel(T item)
        {
            // If no row shows this exact instance, nothing happens.
            var panel = _itemPanels.FirstOrDefault(panel => ReferenceEquals(panel.Item, item));
            if (panel == null) return;

            _itemPanels.Remove(panel);
            // Disposing a WinForms control also removes it from its parent's Controls.
            panel.Dispose();

            if (Striped)
            {
                // A removal shifts the alternation of every later row, so all remaining rows are
                // restriped.
                Controls.ApplyStriping();
            }
        }
    }
}
