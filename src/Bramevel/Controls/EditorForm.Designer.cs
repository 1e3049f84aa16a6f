using System.Drawing;
using System.Windows.Forms;
using TelbeRia;

namespace Bramevel.Controls;

public class EditorForm : SettingsForm {
    public EditorForm(EditorModule2 editor) {
        editor.BackColor = GlobalStatic.LocalColor.HeaderInactive;

        this.headerPanel.Size = new Size(editor.Width + 8, 24);
        this.MaximumSize      =  new Size(editor.Width + 8, 500);
        editor.Location       =  new Point(4, this.headerPanel.Bottom + 2);
        this.Controls.Add(editor);
        KeyPreview = true;
    }

    public void Show(IWin32Window owner) {
        if (this.Visible) {
            return;
        }

        base.Show(owner);

        if (Owner != null) {
            Location = new Point(Owner.Right + 2, Owner.Top);
        }
    }
}
