using System;
using System.Windows.Forms;

namespace Bramevel.ZalroRo.Settings.ActionDataInputControls;

public class IntegerInput : DataInputWidget
{
    private int _value;

    public IntegerInput()
    {
        Size = new(52, 24);
        NumericUpDown up = new() { Size = new(30, 24) };
        Controls.Add(up);

        // Setting up.Value from ValueChanged raises the control's ValueChanged again only if the
        // number actually differs, which stops the loop after one round.
        up.Events().ValueChanged.Subscribe(_ => { SetValue((int)up.Value); });
        ValueChanged.Subscribe(_ => { up.Value = Convert.ToDecimal(_value); });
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
