using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using ReactiveUI;
using QuaroNix.WinForms;

namespace Bramevel.Controls;

public class DialogFormTagSelector : Form {
    private Clip _currentClip;
    public Subject<(Clip, Bramevel.Types.Tag)> TagChanged = new();

    public DialogFormTagSelector(Bramevel.Types.TagList tags) {
        ShowInTaskbar = false;
        ControlBox    = false;
        FormBorderStyle = FormBorderStyle.None;
        BackColor = GlobalStatic.LocalColor.HeaderInactive;
        var header = new Label { Size = new Size(54, 24), Location = new Point(3, 3), TextAlign = ContentAlignment.MiddleCenter, ForeColor = GlobalStatic.LocalColor.Text, BackColor = GlobalStatic.LocalColor.OffColor, Text = "🏷" };

        var tagLabelReactiveListPanel = new ReactiveListPanel<Bramevel.Types.Tag, TagLabel> {
            Location   = new Point(0, header.Bottom),
            AutoScroll = false,
        };
        tagLabelReactiveListPanel.BindDataSource(tags);
        this.Controls.AddRange(new Control[] { header, tagLabelReactiveListPanel });
        void SetSize() {
            var newSize = new Size(62, (1 + tags.Count()) * 30);
            tagLabelReactiveListPanel.Size = newSize;
            Size = newSize;
        }

        SetSize();
        tags.Changed.Subscribe(_ => {
                                   SetSize();
                               });


        header.Events().MouseClick.Subscribe(e => {
                                                 _currentClip.ClearTag();
                                                 Hide();
                                             });

        tagLabelReactiveListPanel.ChildSelected.Subscribe(tag => {
                                                              _currentClip.SetTag(tag);
                                                              Hide();
                                                          });


        this.Events().VisibleChanged.Subscribe(_ => {
                                                   SetSize();
                                               });
        this.Events().LostFocus.Subscribe(_ => {
                                              Hide();
                                          });
    }


    public void ShowDialog(Clip clip, Point location) {
        _currentClip = clip;
        Location     = location;
        Show();
        // Position of dialog was changing on some PCs after show, setting one again for consistency
        Location = location;
    }
}
