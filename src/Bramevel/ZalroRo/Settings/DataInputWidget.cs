/*
 * Base for settings panels that edit one value: subclasses such as BooleanInput convert SetValue's
 * untyped input, store it in Value and announce it on ValueChanged.
 */
using System.Reactive.Subjects;
using System.Windows.Forms;
using ReactiveUI;
using QuaroNix;

namespace Bramevel.ZalroRo.Settings;

public abstract class DataInputWidget : Panel
{
    public readonly Subject<object>
        ValueChanged = new();

    public object? Value { get; set; }

    public abstract void BindSource(object source);

    public abstract void SetValue(object value);
}

public class ActionDataSource<T> : RxList<T> where T : ReactiveObject
{
    public ActionDataSource() : base(null)
    {
    }
}
