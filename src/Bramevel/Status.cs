/*
 * Carries a status message, its colour and a flag for the clip button; Update sets all three and
 * then raises StatusChanged, so handlers read the new values.
 */
using ReactiveUI;
using System;
using System.Drawing;

namespace Bramevel
{
    public class Status
    {
        public enum StatusType
        {
            Empty,
            Queueing,
            Processing,
            Complete
        }

        public event EventHandler StatusChanged;

        public Color Color { get; set; }
        public string Message { get; set; }
        public bool UpdateClipButton { get; set; }

        public void Update(string message, Color color, bool updateClipButton = false)
        {
            Message = message;
            Color = color;
            // The flag defaults to false, so each Update that omits it clears it.
            UpdateClipButton = updateClipButton;

            OnStatusChanged(EventArgs.Empty);
        }

        protected virtual void OnStatusChanged(EventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }
    }
}
