/*
 * Offers a three-state setting on one button: clicks cycle the stored long through 0 Off, 1 On and
 * 2 Toggle, and each change is pushed to ValueChanged, which also relabels the button.
 */
using System;
using System.Windows.Forms;
using RalleRa;
using static System.Reactive.Linq.Observable;
using Button = RalleRa.Button;

namespace Bramevel.ZalroRo.Settings.ActionDataInputControls;

public class BooleanInput : DataInputWidget
{
    private long _value;

    public BooleanInput()
    {
        Size = new(52, 24);
        Button button = new();
        Controls.Add(button);

        button.Events().MouseClick.Subscribe(_ => SetValue(_value switch
        {
            0 => 1,
            1 => 2,
            2 => 0
        }));
        ValueChanged.Subscribe(_ =>
        {
            button.Text = _value switch
            {
                0 => "Off",
                1 => "On",
                2 => "Toggle"
            };
        });
    }

    public override void SetValue(object value)
    {
        // A value that is not a boxed long becomes 0, i.e. Off; a boxed int is not a long, so it
        // also gives Off.
        SetValue((value as long?).GetValueOrDefault());
    }

    private void SetValue(long i)
    {
        Value = _value = i;
        ValueChanged.OnNext(Value);
    }

    public override void BindSource(object source)
    {
    }
}
