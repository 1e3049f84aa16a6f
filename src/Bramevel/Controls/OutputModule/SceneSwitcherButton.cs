/*
 * A flat "Auto" button. It is disabled and grey until OBS is connected. After that it is enabled,
 * green when the scene switcher flag is set and grey when not.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bramevel.Controls.OutputModule;

public class SceneSwitcherButton : Button
{
	private Color onColor = Color.ForestGreen;
	private Color offColor = Color.FromArgb(88, 87, 88);

	public SceneSwitcherButton()
	{
		BackColor = offColor;
		FlatAppearance.BorderSize = 0;
		FlatStyle = FlatStyle.Flat;
		Font = new Font("Segoe UI", 8, FontStyle.Bold);
		ForeColor = Color.White;
		Size = new Size(52, 24);
		UseVisualStyleBackColor = false;
		TextAlign = ContentAlignment.MiddleCenter;
		Text = "Auto";
		Enabled = false;
	}
	
	public void UpdateAppearance(bool isObsConnected, bool isSceneSwitcherEnabled)
	{
		MethodInvoker method = delegate
		{
			if (isObsConnected)
			{
				Enabled = true;
				Toggle(isSceneSwitcherEnabled);
			}
			else
			{
				Enabled = false;
				Toggle(false);
			}
		};
        
		// Off the UI thread the update is posted with BeginInvoke, so it takes effect later, not
		// before this method returns.
		if (InvokeRequired)
			BeginInvoke(method);
		else
			method();
	}

	private void Toggle(bool enabled)
	{
		BackColor = enabled ? onColor : offColor;
	}
}
