using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bramevel
{
    static class DrawingControl
    {
        /// <summary>
        /// WM_SETREDRAW: wParam false stops painting, true restarts it.
        /// </summary>
        private const Int32 WM_SETREDRAW = 11;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 wMsg, bool wParam, Int32 lParam);

        /// <summary>
        /// Stops the re-drawing of a control. Used primarily for updating GUI that will be 
        /// positively impacted and appear smoother by using this.
        /// <para>NOTE: Must be sure to also call <c>ResumeDrawing</c> on the same control when done.</para>
        /// </summary>
        /// <param name="control">The control that stops drawing.</param>
        public static void SuspendDrawing(this Control control)
        {
            // A control with no window yet draws nothing; asking for its Handle would create the
            // window before the control has a parent, and Mono then never moves it into one.
            if (!control.IsHandleCreated)
                return;
            // Suspend is marshalled to the UI thread, but ResumeDrawing is not, so it must be
            // called from the UI thread.
            control.InvokeIfRequired(() => SendMessage(control.Handle, WM_SETREDRAW, false, 0));
        }

        /// <summary>
        /// Resumes the re-drawing of a control.
        /// </summary>
        /// <param name="control">The control that draws again.</param>
        public static void ResumeDrawing(this Control control)
        {
            if (!control.IsHandleCreated)
                return;
            SendMessage(control.Handle, WM_SETREDRAW, true, 0);
            // Re-enabling redraw does not repaint what changed meanwhile, so Refresh forces a full
            // repaint.
            control.Refresh();
        }
    }
}
