using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Bramevel;
using static Bramevel.GlobalStatic;

namespace QuaroNix.WinForms
{
    public class ReactiveDropDownOptions<T>
    {
        public IEnumerable<T> DataSource { get; set; }
        /// <summary>Text of the label for the chosen item; null shows the item itself.</summary>
        public Func<T, string> LabelConverter { get; set; }
        /// <summary>Text of an item in the list; null shows the item itself.</summary>
        public Func<T, string> DropDownConverter { get; set; }
        /// <summary>Shown while nothing is chosen, and as the list entry that clears the choice.</summary>
        public string Placeholder { get; set; }
        public bool AllowNone { get; set; }
    }

    /// <summary>
    /// A label showing the chosen item; a click opens the list of the data source's items as it
    /// is at that moment. Only a pick from the list raises ItemSelected or ItemCleared.
    /// </summary>
    public class ReactiveDropDown<T> : Label
    {
        private readonly ReactiveDropDownOptions<T> _options;
        private readonly ContextMenuStrip _menu = new();
        private bool _hasItem;
        private T _item;

        public readonly Subject<T> ItemSelected = new();
        public readonly Subject<Unit> ItemCleared = new();

        public ReactiveDropDown(IEnumerable<T> dataSource, Func<T, string> labelConverter, Func<T, string> dropDownConverter, string placeholder)
            : this(new ReactiveDropDownOptions<T>
            {
                DataSource = dataSource,
                LabelConverter = labelConverter,
                DropDownConverter = dropDownConverter,
                Placeholder = placeholder
            }) { }

        public ReactiveDropDown(ReactiveDropDownOptions<T> options)
        {
            _options = options;
            ForeColor = LocalColor.Text;
            BackColor = LocalColor.Control;
            TextAlign = ContentAlignment.MiddleLeft;
            UpdateDataSource(options.DataSource);
            MouseClick += (_, _) => ShowList();
        }

        public string Placeholder => _options.Placeholder;

        public ContentAlignment LabelTextAlign
        {
            get => TextAlign;
            set => TextAlign = value;
        }

        public void SetSize(Size size, int dropDownWidth = 0)
        {
            Size = size;
            _menu.MinimumSize = new Size(Math.Max(dropDownWidth, size.Width), 0);
        }

        /// <summary>
        /// A list that raises CollectionChanged keeps the label up to date, e.g. an item's number.
        /// </summary>
        public void UpdateDataSource(IEnumerable<T> dataSource)
        {
            if (_options.DataSource is INotifyCollectionChanged oldList) oldList.CollectionChanged -= OnDataSourceChanged;
            _options.DataSource = dataSource ?? Enumerable.Empty<T>();
            if (_options.DataSource is INotifyCollectionChanged newList) newList.CollectionChanged += OnDataSourceChanged;
            UpdateLabel();
        }

        public void SelectIndex(int index)
        {
            var items = _options.DataSource.ToList();
            if (index >= 0 && index < items.Count) SelectItem(items[index]);
        }

        /// <summary>Null clears the choice.</summary>
        public void SelectItem(T item)
        {
            _hasItem = item != null;
            _item = item;
            UpdateLabel();
        }

        private void OnDataSourceChanged(object sender, NotifyCollectionChangedEventArgs e) => this.InvokeIfRequired(UpdateLabel);

        private void UpdateLabel()
            => Text = _hasItem ? _options.LabelConverter?.Invoke(_item) ?? _item.ToString() : Placeholder;

        private void ShowList()
        {
            _menu.Items.Clear();
            if (_options.AllowNone)
                _menu.Items.Add(Placeholder, null, (_, _) =>
                {
                    SelectItem(default);
                    ItemCleared.OnNext(Unit.Default);
                });
            foreach (T item in _options.DataSource.ToList())
                _menu.Items.Add(_options.DropDownConverter?.Invoke(item) ?? item?.ToString(), null, (_, _) =>
                {
                    SelectItem(item);
                    ItemSelected.OnNext(item);
                });
            _menu.Show(this, new Point(0, Height));
        }
    }
}
