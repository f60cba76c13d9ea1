/*
 * A named type description with a base type, interfaces and attribute types; RelationType
 * implements it.
 */
using System;

namespace NAom.Model
{
	public interface ITypeDefinition : INamedItem
	{
		Type BaseType { get; }
		InterfaceCollection Interfaces { get; }
		AttributeTypeCollection AttributeTypes { get; }
	}
}
