using ReactiveUI;

namespace QuaroNix
{
    /// <summary>
    /// Makes the row panel that a ReactiveListPanel shows for one item.
    /// </summary>
    public interface IReactiveListPanelItemFactory<T>
        where T : ReactiveObject
    {
        ReactiveListPanelCompositeItem<T> Create(T item);
    }
}
