/*
 * An ObservableCollection whose CollectionChanged events are exposed as Rx streams. Added and
 * Removed read only the first item of each Add or Remove event. Clear raises a Reset, which
 * reaches only Changed. OrderChanged gives the moved item together with its new index. Every
 * subscription attaches its own handler to the event.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Reactive;
using System.Reactive.Linq;

namespace QuaroNix
{
    public class RxList<T> : ObservableCollection<T>
    {
        private IObservable<NotifyCollectionChangedEventArgs> collectionChanged;
        public IObservable<T> Added;
        public IObservable<T> Removed;
        public IObservable<(T item, int index)> OrderChanged;
        public IObservable<Unit> Changed;
        public RxList() : this(null) { }

        /// <summary>
        /// Starts with the given items; null starts empty.
        /// </summary>
        public RxList(IEnumerable<T> collection) : base(collection ?? Enumerable.Empty<T>())
        {
            collectionChanged = Observable.FromEventPattern<NotifyCollectionChangedEventArgs>(this, "CollectionChanged").Select(x => x.EventArgs);
            // Insert and Add raise one event per item, so index 0 is the item that was added.
            Added = collectionChanged.Where(x => x.Action == NotifyCollectionChangedAction.Add).Select(x => (T)x.NewItems[0]);
            Removed = collectionChanged.Where(x => x.Action == NotifyCollectionChangedAction.Remove).Select(x => (T)x.OldItems[0]);
            OrderChanged = collectionChanged.Where(x => x.Action == NotifyCollectionChangedAction.Move).Select(x => ((T)x.OldItems[0], x.NewStartingIndex));
            Changed = collectionChanged.Select(_ => Unit.Default);
        }
    }
}
