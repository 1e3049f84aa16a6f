/*
 * A 25x25 label styled as a button. It shows an output's index and keeps the output's Id so
 * callers can match it to an output.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bramevel.Types;
using static Bramevel.GlobalStatic;

namespace Bramevel.Controls.OutputModule;

public class SelectorButton : Label
{
	public Guid OutputId;
	public SelectorButton(IOutput output)
	{
		BackColor = LocalColor.OffColor;
		ForeColor = LocalColor.Text;
		Font = new Font("Segoe UI", 11f, FontStyle.Regular);
		Size = new Size(25, 25);
		Margin = new Padding(1);
		TextAlign = ContentAlignment.MiddleCenter;
		Text = output.Index.ToString();
		OutputId = output.Id;
	}
	
	public void SetActive()
	{
		// The active state uses a fixed light blue, while the inactive state uses theme colours.
		BackColor = Color.LightBlue;
		ForeColor = LocalColor.OnText;
	}
	public void SetInactive()
	{
		BackColor = LocalColor.OffColor;
		ForeColor = LocalColor.OffText;
	}
}
