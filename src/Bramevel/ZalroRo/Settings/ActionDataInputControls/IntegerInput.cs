using System;
using System.Windows.Forms;

namespace Bramevel.ZalroRo.Settings.ActionDataInputControls;

public class IntegerInput : DataInputWidget
{
    private int _value;

    public IntegerInput()
    {
        Size = new(52, 24);
        NumericUpDown upDown = new() { Size = new(30, 24) };
        Controls.Add(upDown);

        // Setting upDown.Value from ValueChanged raises the control's ValueChanged again only if the
        // number actually differs, which stops the loop after one round.
        upDown.Events().ValueChanged.Subscribe(_ => { SetValue((int)upDown.Value); });
        ValueChanged.Subscribe(_ => { upDown.Value = Convert.ToDecimal(_value); });
    }

    public override void SetValue(object value)
    {
        // Convert.ToInt32 throws on values that cannot be converted and on numbers outside the int
        // range. A value outside the NumericUpDown's range also throws when it is mirrored into
        // the control.
        SetValue(Convert.ToInt32(value));
    }

    private void SetValue(int i)
    {
        Value = _value = i;
        ValueChanged.OnNext(Value);
    }

    public override void BindSource(object source)
    {
    }
}
