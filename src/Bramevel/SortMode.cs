/*
 * Four sort choices, Newest, Oldest, Name and Tag; Newest is the default value, zero.
 */
namespace Bramevel;

public enum SortMode
{
	Newest,
	Oldest,
	Name,
	Tag
}
