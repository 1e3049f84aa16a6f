/*
 * Two view choices, List and Image; List is the default value, zero.
 */
namespace Bramevel;

public enum ViewMode
{
	List,
	Image
}
