/*
 * Runs an action on the control's thread. When called from another thread, it queues the action
 * with BeginInvoke and does not wait for it.
 */
using System;
using System.Windows.Forms;

namespace Bramevel
{
    public static class Invoker
    {
        public static void RunCrossThreadAction(Action action, Control target)
        {
            if (target.InvokeRequired)
                target.BeginInvoke(action);
            else
                action();
        }
    }
}
