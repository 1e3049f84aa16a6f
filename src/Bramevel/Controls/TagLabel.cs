/*
 * A 54x24 colored label for a tag, built either from a Tag or from a Clip's current tag. Every
 * click raises ChildMouseClick, and in the Tag form a click also publishes the tag on Selected.
 */
using System;
using System.Drawing;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Bramevel.Types;
using ReactiveUI;
using QuaroNix.WinForms;
using TelbeRia;

namespace Bramevel.Controls;

public class TagLabel : ReactiveItemPanel<Tag>
{
    private Label _tagLabel;
    public readonly Subject<System.Reactive.Unit> ChildMouseClick = new Subject<System.Reactive.Unit>();

    public TagLabel(Tag tag)
    {
        Item = tag;
        InitializeComponent();
        tag.WhenAnyValue(x => x.Name)
            .BindTo(_tagLabel, l => l.Text);

        tag.WhenAnyValue(x => x.Color)
            .BindTo(_tagLabel, l => l.BackColor);

        _tagLabel.Events().MouseClick.Subscribe(_ =>
        {
            Selected.OnNext(tag);
        });
    }

    public TagLabel(Clip clip)
    {
        Item = clip.Tag;
        InitializeComponent();
        // Handles the clip's Tag being replaced or cleared: a null tag falls back to the tag glyph
        // and panel color, applied on the UI thread.
        clip.WhenAnyValue(x => x.Tag).Subscribe(x =>
        {
            _tagLabel?.InvokeIfRequired(() =>
            {
                _tagLabel.Text = x?.Name ?? "🏷";
                _tagLabel.BackColor = x?.Color ?? GlobalStatic.LocalColor.Panel;
            });
        });
        // These bindings follow the Name and Color of whichever tag the clip holds, so editing
        // that tag updates the label.
        clip.WhenAnyValue(x => x.Tag.Name)
            .BindTo(_tagLabel, l => l.Text);

        clip.WhenAnyValue(x => x.Tag.Color)
            .BindTo(_tagLabel, l => l.BackColor);
    }

    private void InitializeComponent()
    {
        Size = new Size(54, 24);
        _tagLabel = new Label
        {
            Size = Size,
            TextAlign = ContentAlignment.MiddleCenter,
            ForeColor = GlobalStatic.LocalColor.Text,
            Text = "🏷",
            BackColor = GlobalStatic.LocalColor.Panel,
            Margin = new Padding(0)
        };
        Controls.Add(_tagLabel);

        _tagLabel.Events().MouseClick.Subscribe(_ =>
        {
            ChildMouseClick.OnNext(new System.Reactive.Unit());
        });
    }
}
