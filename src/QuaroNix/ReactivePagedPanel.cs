/*
 * Shows only one row at a time. Binding activates the first item, and ActiveItem is the item of
 * the first visible row. BindDataSource hides the base method rather than overriding it, so a call
 * through a ReactiveListPanel<T> reference skips the activation.
 */
using System.Linq;
using MoreLinq.Extensions;
using ReactiveUI;

namespace QuaroNix
{
    public class ReactivePagedPanel<T> : ReactiveListPanel<T>
        where T : ReactiveObject
    {
        public ReactivePagedPanel(IReactiveListPanelItemFactory<T> entryPanelFactory) : base(entryPanelFactory) { }

        /// <summary>
        /// Null when no row is visible, for example after binding an empty list.
        /// </summary>
        public T ActiveItem => _itemPanels.FirstOrDefault(x => x.Visible)?.Item;

        public void BindDataSource(RxList<T> source)
        {
            base.BindDataSource(source);
            if (source.Any()) SetActive(source.First());
        }

        public void SetActive(T item)
        {
            // First throws if no row shows this instance.
            _itemPanels.First(x => ReferenceEquals(x.Item, item)).Show();
            _itemPanels.Where(x => !ReferenceEquals(x.Item, item)).ForEach(x => x.Hide());
        }
        private void SetActive(ReactiveListPanelCompositeItem<T> panel)
        {
            panel.Show();
            _itemPanels.Where(x => !ReferenceEquals(x, panel)).ForEach(x => x.Hide());
        }

        public void SetFirstActive()
        {
            if (!_itemPanels.Any()) return;
            SetActive(_itemPanels.First());
        }
    }
}
