using System;
using System.Drawing;
using System.Windows.Forms;
using Bramevel.Types;

namespace Bramevel;

/// <summary>
/// Shows one clip's file, date and duration, renames it and removes it. The form is kept and
/// reused: closing it only hides it.
/// </summary>
public class FormEditClip : Form
{
	private Clip _clip;
	private readonly Label _infoLabel;
	private readonly TextBox _nameTextBox;

	public event EventHandler<ClipEventArgs> ClipChanged;
	public event EventHandler<ClipEventArgs> ClipRemoved;

	public FormEditClip()
	{
		Text = "Clip";
		Size = new Size(420, 190);
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		BackColor = GlobalStatic.LocalColor.HeaderInactive;
		ForeColor = GlobalStatic.LocalColor.Text;

		_infoLabel = new Label { Location = new Point(10, 10), Size = new Size(390, 64) };
		_nameTextBox = new TextBox { Location = new Point(10, 80), Size = new Size(250, 20) };
		var renameButton = new RalleRa.Button("Rename") { Location = new Point(270, 78), Size = new Size(60, 24) };
		var removeButton = new RalleRa.Button("Remove") { Location = new Point(10, 115), Size = new Size(60, 24) };
		Controls.AddRange(new Control[] { _infoLabel, _nameTextBox, renameButton, removeButton });

		renameButton.Click += (_, _) =>
		{
			_clip.CustomName = _nameTextBox.Text;
			ClipChanged?.Invoke(this, new ClipEventArgs(_clip));
		};
		// The clip leaves the page while this form still covers it, so no mouse event reaches its
		// removed view.
		removeButton.Click += (_, _) =>
		{
			ClipRemoved?.Invoke(this, new ClipEventArgs(_clip));
			Hide();
		};
		FormClosing += (_, e) =>
		{
			e.Cancel = true;
			Hide();
		};
	}

	public new void Load(Clip clip)
	{
		_clip = clip;
		_infoLabel.Text = $"{clip.FullPath}\n{clip.Date}\n{clip.Duration.ToString(GlobalStatic.DURATION_TIMESPAN_FORMAT)}";
		_nameTextBox.Text = clip.CustomName;
		Show();
		Activate();
	}
}
