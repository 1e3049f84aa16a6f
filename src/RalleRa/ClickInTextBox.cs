/*
 * Shows text as a bold white label that becomes an editable text box when clicked. Edits are
 * copied into the label, and losing focus hides the box again.
 */
using Bramevel;
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace RalleRa
{
    public class ClickInTextBox : Panel
    {
        private readonly Label _label;
        private readonly TextBox _textBox;

        public readonly IObservable<string> TextChanged;
        public ClickInTextBox(string text = "")
        {
            Size = new Size(100, 20);
            _label = new Label
                     {
                         Font = new Font("Arial", 10, FontStyle.Bold),
                         ForeColor = Color.White
                     };
            _textBox = new TextBox { Visible = false };

            SetText(text);

            // Every change in the box is copied into the label through SetText.
            _textBox.Events().TextChanged.Subscribe(_ =>
            {
                SetText(_textBox.Text);
            });

            _textBox.Events().LostFocus.Subscribe(_ =>
            {
                _textBox.Hide();
            });

            _label.Events().MouseClick.Subscribe(_ =>
            {
                            _textBox.Visible = true;
                            _textBox.Focus();
                            _textBox.SelectAll();
            });

            // Emits the box's current text after each change of its text.
            TextChanged = Observable.FromEventPattern(_textBox, nameof(_textBox.TextChanged))
                .Select(_ => _textBox.Text);

            Controls.AddRange(new Control[] { _label, _textBox });
            // The box is brought to the front so that, once shown, it covers the label it edits.
            _textBox.BringToFront();
        }

        public void SetText(string text)
        {
            this.InvokeIfRequired(() => { _textBox.Text = _label.Text = text; });
        }

        public void SetMax(int max)
        {
            _textBox.MaxLength = max;
        }
    }
}
