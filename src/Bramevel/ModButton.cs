using static Bramevel.GlobalStatic;

namespace Bramevel;

/// <summary>
/// A flat button with an on and an off look; the bool gives the look it starts with. Toggle may be
/// called from any thread.
/// </summary>
public class ModButton : RalleRa.Button
{
	public ModButton(string text) : this(text, false) { }

	public ModButton(string text, bool on) : base(text) => Toggle(on);

	public void Toggle(bool on) => this.InvokeIfRequired(() =>
	{
		BackColor = on ? LocalColor.OnColor : LocalColor.OffColor;
		ForeColor = on ? LocalColor.OnText : LocalColor.Text;
	});
}
