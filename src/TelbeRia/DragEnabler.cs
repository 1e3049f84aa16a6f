/*
 * Lets a form be moved by dragging any control it is attached to. MouseDown records the press
 * point in the control's own coordinates. Each move while the button is held shifts the control's
 * form by the pointer's offset from that point, and MouseUp ends the drag. One instance shares its
 * pressed state across all of its controls.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeRia;

public class DragEnabler
{
    bool mouseDown;
    Point lastLocation;

    public void EnableDragging(Control control)
    {
        control.MouseDown += MouseDown;
        control.MouseMove += MouseMove;
        control.MouseUp += MouseUp;
    }

    public void EnableDragging(params Control[] controls)
    {
        foreach (Control c in controls)
            EnableDragging(c);
    }

    [DebuggerStepThrough]
    void MouseDown(object sender, MouseEventArgs e)
    {
        mouseDown = true;
        lastLocation = e.Location;
    }

    [DebuggerStepThrough]
    void MouseMove(object sender, MouseEventArgs e)
    {
        var form = ((Control)sender).FindForm();

        if (mouseDown)
        {
            // Pressing at (10,5) and moving to (13,5) shifts the form 3 pixels right. The control
            // moves with the form, so the recorded point stays valid for the next move.
            form.Location = new Point(
                (form.Location.X - lastLocation.X) + e.X, (form.Location.Y - lastLocation.Y) + e.Y);

            form.Update();
        }
    }

    [DebuggerStepThrough]
    void MouseUp(object sender, MouseEventArgs e)
    {
        mouseDown = false;
    }
}
