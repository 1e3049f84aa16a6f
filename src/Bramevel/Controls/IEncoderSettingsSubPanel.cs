namespace Bramevel.Controls;

public interface IEncoderSettingsSubPanel
{
	/// <summary>
	/// Visible matches Control.Visible, so a control gets it without writing it.
	/// </summary>
	EncoderArgs.EncoderTypes EncoderType { get; }
	bool Visible { get; set; }
}
