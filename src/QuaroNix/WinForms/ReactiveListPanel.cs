using System;
using System.Reactive.Subjects;
using System.Windows.Forms;
using ReactiveUI;

namespace QuaroNix.WinForms
{
    public enum ReactiveListPanelSortMode
    {
        Oldest,
        Newest
    }

    /// <summary>
    /// A ReactiveListPanel whose rows are TPanel, each made from its item by TPanel's constructor.
    /// With SortMode Newest, every new row goes to the top.
    /// </summary>
    public class ReactiveListPanel<TItem, TPanel> : ReactiveListPanel<TItem>
        where TItem : ReactiveObject
        where TPanel : ReactiveItemPanel<TItem>
    {
        public ReactiveListPanelSortMode SortMode = ReactiveListPanelSortMode.Oldest;

        public ReactiveListPanel() : base(new PanelFactory<TItem, TPanel>())
        {
            ControlAdded += (_, e) =>
            {
                if (SortMode == ReactiveListPanelSortMode.Newest) Controls.SetChildIndex(e.Control, 0);
            };
        }

        public ReactiveListPanel(RxList<TItem> source) : this()
        {
            if (source != null) BindDataSource(source);
        }

        public Subject<TItem> ChildSelected => ItemSelected;
    }

    /// <summary>
    /// Shows the row of the active item only.
    /// </summary>
    public class ReactivePagedPanel<TItem, TPanel> : ReactivePagedPanel<TItem>
        where TItem : ReactiveObject
        where TPanel : ReactiveItemPanel<TItem>
    {
        public ReactivePagedPanel() : base(new PanelFactory<TItem, TPanel>()) { }
    }

    internal class PanelFactory<TItem, TPanel> : IReactiveListPanelItemFactory<TItem>
        where TItem : ReactiveObject
        where TPanel : ReactiveItemPanel<TItem>
    {
        public ReactiveListPanelCompositeItem<TItem> Create(TItem item) => (TPanel)Activator.CreateInstance(typeof(TPanel), item);
    }
}
