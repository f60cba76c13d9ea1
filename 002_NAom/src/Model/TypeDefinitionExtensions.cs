using NAom.Core;
using System;

namespace NAom.Model
{
	/// <summary>
	/// Generates the class of a type definition, with a property for each attribute type.
	/// </summary>
	public static class TypeDefinitionExtensions
	{
		public static IDynamicTypeFactory<TType> CreateFactory<TType>(this ITypeDefinition typeDefinition) where TType : class
		{
			if (typeDefinition == null)
				{ throw new ArgumentNullException("typeDefinition"); }

			var dynamicType = new DynamicType<TType>(typeDefinition.Name, typeDefinition.BaseType);
			dynamicType.SupportedInterfaces.AddRange(typeDefinition.Interfaces);

			foreach (var attributeType in typeDefinition.AttributeTypes)
			{
				// The attribute's values are then read and written through this property type.
				var propertyTypeType = typeof(PropertyType<>).MakeGenericType(new Type[] { attributeType.DataType });
				attributeType.PropertyType = (IPropertyType) Activator.CreateInstance(propertyTypeType, new object[] { attributeType.Name });
				dynamicType.Properties.Add(attributeType.PropertyType);
			}

			return dynamicType.CreateFactory();
		}
	}
}
