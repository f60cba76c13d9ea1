/*
 * Exposes a string Name; attribute types, relation types and property types implement it.
 */
namespace NAom
{
	public interface INamedItem
	{
		string Name { get; }
	}
}
