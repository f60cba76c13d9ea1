using System;
using System.Linq;

namespace NAom.Core
{
	/// <summary>
	/// Describes a type whose instances are handed out as TType: a class TType is the base type, an
	/// interface TType the first supported interface.
	/// </summary>
	public class DynamicType<TType> : IDynamicType where TType : class
	{
		public DynamicType(string name)
			: this(name, typeof(TType).IsInterface ? typeof(object) : typeof(TType))
		{
		}

		public DynamicType(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name))
				{ throw new ArgumentNullException("name"); }

			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			this.Name = name;
			this.BaseType = baseType;
			this.Properties = new PropertyTypeCollection();
			this.SupportedInterfaces = new InterfaceCollection();
			if (typeof(TType).IsInterface)
				{ this.SupportedInterfaces.Add(typeof(TType)); }
		}

		public string Name { get; private set; }
		public Type BaseType { get; private set; }
		public PropertyTypeCollection Properties { get; private set; }
		public InterfaceCollection SupportedInterfaces { get; private set; }
		public bool IncludePropertyChangeNotifications { get; set; }

		public IDynamicTypeFactory<TType> CreateFactory()
		{
			var generatedType = new DynamicTypeGenerator().GenerateType(this, this.BaseType, typeof(TType), this.SupportedInterfaces.ToArray());

			// The factory keeps the property types the type was generated with.
			var properties = new PropertyTypeCollection();
			foreach (var propertyType in this.Properties) { properties.Add(propertyType); }

			return new DynamicTypeFactory<TType>(this, generatedType, new ReadOnlyNamedItemCollection<IPropertyType>(properties));
		}

		IDynamicTypeFactory IDynamicType.CreateFactory()
		{
			return CreateFactory();
		}
	}
}
