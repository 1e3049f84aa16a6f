// A small stand-in for the NuGet package ReactiveUI.Events.WinForms, which is not served here:
// Events() gives the control's events as observables of their event arguments.
using System;
using System.Reactive.Linq;
using System.Windows.Forms;
using ReactiveUI.Events;

namespace System.Windows.Forms
{
    public static class EventExtensions
    {
        public static ControlEvents Events(this Control control) => new(control);
        public static FormEvents Events(this Form form) => new(form);
        public static CheckBoxEvents Events(this CheckBox checkBox) => new(checkBox);
        public static NumericUpDownEvents Events(this NumericUpDown numeric) => new(numeric);
        public static ComboBoxEvents Events(this ComboBox comboBox) => new(comboBox);
    }
}

namespace ReactiveUI.Events
{

    /// <summary>
    /// Only the events listed here exist in this stub, while the generated ControlEvents of
    /// ReactiveUI.Events.WinForms wraps many more events of Control.
    /// </summary>
    public class ControlEvents
    {
        private readonly object _source;

        public ControlEvents(object source) => _source = source;

        /// <summary>
        /// The generated code of ReactiveUI.Events.WinForms attaches typed handlers. This stub
        /// instead finds the event by name through reflection when an observer subscribes, so a
        /// name the source lacks fails only at Subscribe.
        /// </summary>
        protected IObservable<T> From<T>(string eventName)
            => Observable.FromEventPattern<T>(_source, eventName).Select(e => e.EventArgs);

        public IObservable<MouseEventArgs> MouseClick => From<MouseEventArgs>(nameof(MouseClick));
        public IObservable<MouseEventArgs> MouseDown => From<MouseEventArgs>(nameof(MouseDown));
        public IObservable<MouseEventArgs> MouseUp => From<MouseEventArgs>(nameof(MouseUp));
        public IObservable<MouseEventArgs> MouseMove => From<MouseEventArgs>(nameof(MouseMove));
        public IObservable<EventArgs> MouseEnter => From<EventArgs>(nameof(MouseEnter));
        public IObservable<EventArgs> MouseLeave => From<EventArgs>(nameof(MouseLeave));
        public IObservable<EventArgs> Click => From<EventArgs>(nameof(Click));
        public IObservable<EventArgs> DoubleClick => From<EventArgs>(nameof(DoubleClick));
        public IObservable<KeyEventArgs> KeyDown => From<KeyEventArgs>(nameof(KeyDown));
        public IObservable<EventArgs> TextChanged => From<EventArgs>(nameof(TextChanged));
        public IObservable<EventArgs> LostFocus => From<EventArgs>(nameof(LostFocus));
        public IObservable<EventArgs> VisibleChanged => From<EventArgs>(nameof(VisibleChanged));
        public IObservable<DragEventArgs> DragEnter => From<DragEventArgs>(nameof(DragEnter));
        public IObservable<DragEventArgs> DragOver => From<DragEventArgs>(nameof(DragOver));
        public IObservable<DragEventArgs> DragDrop => From<DragEventArgs>(nameof(DragDrop));
    }

    public class FormEvents : ControlEvents
    {
        public FormEvents(Form form) : base(form) { }
        public IObservable<EventArgs> Shown => From<EventArgs>(nameof(Shown));
        public IObservable<FormClosingEventArgs> FormClosing => From<FormClosingEventArgs>(nameof(FormClosing));
    }

    public class CheckBoxEvents : ControlEvents
    {
        public CheckBoxEvents(CheckBox checkBox) : base(checkBox) { }
        public IObservable<EventArgs> CheckedChanged => From<EventArgs>(nameof(CheckedChanged));
    }

    public class NumericUpDownEvents : ControlEvents
    {
        public NumericUpDownEvents(NumericUpDown numeric) : base(numeric) { }
        public IObservable<EventArgs> ValueChanged => From<EventArgs>(nameof(ValueChanged));
    }

    public class ComboBoxEvents : ControlEvents
    {
        public ComboBoxEvents(ComboBox comboBox) : base(comboBox) { }
        public IObservable<EventArgs> SelectedIndexChanged => From<EventArgs>(nameof(SelectedIndexChanged));
        public IObservable<EventArgs> SelectedValueChanged => From<EventArgs>(nameof(SelectedValueChanged));
    }
}
