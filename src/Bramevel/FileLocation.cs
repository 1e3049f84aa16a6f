/*
 * A choice between an internal and an external file location, stored as 0 and 1.
 */
namespace Bramevel;

public enum FileLocation
{
	Internal = 0,
	External = 1
}
