/*
 * Two filter kinds, Video and Audio; Video is the default value, zero.
 */
namespace DraneNex;

public enum FilterType
{
	Video,
	Audio
}
