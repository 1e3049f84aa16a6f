/*
 * Base row control for the list panels, holding its bound item, an optional remove button that the
 * list wires to removal, and a selection stream.
 */
using System.Drawing;
using System.Windows.Forms;
using ReactiveUI;
using System.Reactive.Subjects;
using MoreLinq.Extensions;

namespace QuaroNix
{
    public class ReactiveListPanelCompositeItem<T> : Panel
        where T : ReactiveObject
    {
        protected T _item;
        public Button RemoveButton { get; protected set; }
        public T Item => _item;

        public void InitializeComponent()
        {
            Margin = new(0, 0, 0, 0);

            Size = new(188, 23);
        }

        public Subject<T> ItemSelected = new();
    }
}
