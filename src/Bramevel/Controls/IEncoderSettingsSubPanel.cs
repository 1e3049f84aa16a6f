/*
 * A sub-panel tied to one encoder type that can be shown or hidden.
 */
namespace Bramevel.Controls;

public interface IEncoderSettingsSubPanel
{
	EncoderArgs.EncoderTypes EncoderType { get; }
	bool Visible { get; set; }
}
