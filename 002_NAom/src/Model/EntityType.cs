/*
 * Describes an entity type: a name, a base type that must be Entity or derive from it, and
 * interface and attribute type collections that start empty and are filled by callers. The name
 * and base type cannot change after construction.
 */
using System;

namespace NAom.Model
{
	/// <summary>
	/// Describes an entity type; the base type must derive from Entity.
	/// </summary>
	[Serializable]
	public class EntityType : ITypeDefinition, INamedItem
	{
		public EntityType(string name)
			: this(name, typeof(Entity))
		{
		}

		public EntityType(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name))
				{ throw new ArgumentNullException("name"); }

			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			// IsAssignableFrom also accepts Entity itself, which is what the one-argument
			// constructor passes.
			if (!typeof(Entity).IsAssignableFrom(baseType))
				{ throw new ArgumentException(SR.BaseTypeNotDerived(baseType, typeof(Entity)), "baseType"); }

			this.Name = name;
			this.BaseType = baseType;
			this.Interfaces = new InterfaceCollection();
			this.AttributeTypes = new AttributeTypeCollection();
		}

		public string Name { get; private set; }
		public Type BaseType { get; private set; }
		public InterfaceCollection Interfaces { get; private set; }
		public AttributeTypeCollection AttributeTypes { get; private set; }
	}
}
