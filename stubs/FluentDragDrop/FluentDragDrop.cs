// A small stand-in for the NuGet package FluentDragDrop, which is not served here. The fluent
// chain starts a real DoDragDrop with the data at the next mouse move with a button held. The
// preview image is made but not drawn beside the cursor.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FluentDragDrop
{
    public static class DragDropExtensions
    {
        public static DragOperation InitializeDragAndDrop(this Control control) => new(control);

        /// <summary>A copy of the bitmap scaled down, keeping its aspect, until it fits the size.</summary>
        public static Bitmap ShrinkUntilFits(this Bitmap bitmap, int width, int height)
        {
            double scale = Math.Min(1.0, Math.Min((double)width / bitmap.Width, (double)height / bitmap.Height));
            return new Bitmap(bitmap, Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)));
        }
    }

    public class DragOperation
    {
        internal readonly Control Control;
        internal DragDropEffects Effects = DragDropEffects.Copy;

        internal DragOperation(Control control) => Control = control;

        public DragOperation Move()
        {
            Effects = DragDropEffects.Move;
            return this;
        }

        public DragOperation OnMouseMove() => this;

        public DragOperation<T> WithData<T>(Func<T> data) => new(this, data);
    }

    public class DragOperation<T>
    {
        private readonly DragOperation _operation;
        private readonly Func<T> _data;
        private Func<T, Bitmap> _preview;

        internal DragOperation(DragOperation operation, Func<T> data)
        {
            _operation = operation;
            _data = data;
        }

        public DragOperation<T> WithPreview(Func<T, Bitmap> preview)
        {
            _preview = preview;
            return this;
        }

        public void RelativeToCursor() => StartOnMouseMove();

        public void WithoutPreview() => StartOnMouseMove();

        private void StartOnMouseMove()
        {
            Control control = _operation.Control;
            MouseEventHandler move = null;
            MouseEventHandler up = null;
            void Detach()
            {
                control.MouseMove -= move;
                control.MouseUp -= up;
            }
            move = (_, e) =>
            {
                Detach();
                if (e.Button == MouseButtons.None) return;
                T data = _data();
                using Bitmap preview = _preview?.Invoke(data);
                control.DoDragDrop(data, _operation.Effects);
            };
            up = (_, _) => Detach();
            control.MouseMove += move;
            control.MouseUp += up;
        }
    }
}
