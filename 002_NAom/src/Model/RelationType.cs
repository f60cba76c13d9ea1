/*
 * Describes a relation between two entity types. It checks every argument and starts with empty
 * interface and attribute type collections.
 */
using NAom.Core;
using System;

namespace NAom.Model
{
	[Serializable]
	public class RelationType : ITypeDefinition, INamedItem
	{
		/// <summary>
		/// The base type defaults to Relation itself.
		/// </summary>
		public RelationType(string name, EntityType leftEntityType, EntityType rightEntityType)
			: this(name, typeof(Relation), leftEntityType, rightEntityType)
		{
		}

		public RelationType(string name, Type baseType, EntityType leftEntityType, EntityType rightEntityType)
		{
			// An empty name is also rejected, with ArgumentNullException.
			if (string.IsNullOrEmpty(name))
				{ throw new ArgumentNullException("name"); }

			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			// baseType must be Relation or a type derived from it; typeof(Entity), for example,
			// throws ArgumentException. This is checked before the entity types, so with several
			// bad arguments this error comes first.
			if (!typeof(Relation).IsAssignableFrom(baseType))
				{ throw new ArgumentException(SR.BaseTypeNotDerived(baseType, typeof(Relation)), "baseType"); }

			if (leftEntityType == null)
				{ throw new ArgumentNullException("leftEntityType"); }

			if (rightEntityType == null)
				{ throw new ArgumentNullException("rightEntityType"); }

			this.Name = name;
			this.BaseType = baseType;
			this.Interfaces = new InterfaceCollection();
			this.LeftEntityType = leftEntityType;
			this.RightEntityType = rightEntityType;
			this.AttributeTypes = new AttributeTypeCollection();
		}

		public string Name { get; private set; }
		public Type BaseType { get; private set; }
		/// <summary>
		/// Callers fill these collections, but the properties themselves cannot be reassigned from
		/// outside.
		/// </summary>
		public InterfaceCollection Interfaces { get; private set; }
		public EntityType LeftEntityType { get; private set; }
		public EntityType RightEntityType { get; private set; }
		public AttributeTypeCollection AttributeTypes { get; private set; }
	}
}
