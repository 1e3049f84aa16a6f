using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bramevel
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Off the owning thread the change is queued, and the caller waits for it only with wait.
        /// </summary>
        public static void InvokeIfRequired(this Control target, Action action, bool wait = false)
        {
            // Mono answers InvokeRequired with false for a control that has no window yet, so the
            // nearest control with a window is asked, as .NET does.
            var owner = target;
            while (owner != null && !owner.IsHandleCreated) owner = owner.Parent;
            if (owner != null && owner.InvokeRequired)
            {
                if (wait) owner.Invoke(action);
                else owner.BeginInvoke(action);
            }
            else
                action();
        }
        public static void SetEnabled(this Control target, bool enabled) => InvokeIfRequired(target, () => target.Enabled = enabled);
        public static void SetVisible(this Control target, bool visible) => InvokeIfRequired(target, () => target.Visible = visible);
        public static void SetText(this Control target, string text) => InvokeIfRequired(target, () => target.Text = text);
        public static void InvokeHide(this Control target) => InvokeIfRequired(target, target.Hide);
        public static void DisposeWith(this IDisposable disposable, List<IDisposable> disposables) => disposables.Add(disposable);
    }
}
