using System.Reactive.Subjects;
using System.Windows.Forms;
using ReactiveUI;

namespace QuaroNix.WinForms
{
    /// <summary>
    /// Row panel for one item. Subclasses set Item and place their own controls, RemoveButton and
    /// DragLabel among them; Selected goes to the list panel's ChildSelected.
    /// </summary>
    public class ReactiveItemPanel<T> : ReactiveListPanelCompositeItem<T>
        where T : ReactiveObject
    {
        public new T Item
        {
            get => _item;
            protected set => _item = value;
        }

        public Label DragLabel { get; protected set; }

        public Subject<T> Selected => ItemSelected;
    }
}
