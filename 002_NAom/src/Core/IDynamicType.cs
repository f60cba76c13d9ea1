/*
 * Describes a type to generate at runtime, with its name, base type, properties and interfaces,
 * and gives a factory for it.
 */
using System;

namespace NAom.Core
{
	public interface IDynamicType
	{
		string Name { get; }
		Type BaseType { get; }
		PropertyTypeCollection Properties { get; }
		InterfaceCollection SupportedInterfaces { get; }
		bool IncludePropertyChangeNotifications { get; set; }

		IDynamicTypeFactory CreateFactory();
	}
}
