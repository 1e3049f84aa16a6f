/*
 * Holds one shared layout constant, a main width of 400.
 */
namespace Bramevel.Controls.OutputModule;

public static class OutputModuleValues
{
	public const int MainWidth = 400;
}
