/*
 * Reads and writes attribute values on IAttributedMarker objects, in typed and untyped forms. Each
 * method takes the attribute type's PropertyType and passes the work to
 * PropertyAccessorExtensions, whose checks then apply, including the IGeneratedMarker requirement.
 */
using NAom.Core;
using System;

namespace NAom.Model
{
	public static class AttributeAccessorExtensions
	{
		public static TValue GetAttributeValue<TValue>(this IAttributedMarker instance, IAttributeType attributeType)
		{
			if (instance == null)
				{ throw new ArgumentNullException("instance"); }

			if (attributeType == null)
				{ throw new ArgumentNullException("attributeType"); }

			// If PropertyType has not been set, the property extension rejects it with
			// ArgumentNullException after checking the marker.
			var propertyType = attributeType.PropertyType;
			// Explicit type arguments pick the IPropertyType overload with TTarget as the marker
			// interface. That overload requires TValue to equal the property's DataType exactly.
			return instance.GetProperty<IAttributedMarker, TValue>(propertyType);
		}

		public static void SetAttributeValue<TValue>(this IAttributedMarker instance, IAttributeType attributeType, TValue value)
		{
			if (instance == null)
				{ throw new ArgumentNullException("instance"); }

			if (attributeType == null)
				{ throw new ArgumentNullException("attributeType"); }

			var propertyType = attributeType.PropertyType;
			instance.SetProperty<IAttributedMarker, TValue>(propertyType, value);
		}

		public static object GetAttributeValue(this IAttributedMarker instance, IAttributeType attributeType)
		{
			if (instance == null)
				{ throw new ArgumentNullException("instance"); }

			if (attributeType == null)
				{ throw new ArgumentNullException("attributeType"); }

			var propertyType = attributeType.PropertyType;
			// TValue cannot be inferred here, so this resolves to the object-returning overload,
			// which skips the DataType check.
			return instance.GetProperty(propertyType);
		}

		public static void SetAttributeValue(this IAttributedMarker instance, IAttributeType attributeType, object value)
		{
			if (instance == null)
				{ throw new ArgumentNullException("instance"); }

			if (attributeType == null)
				{ throw new ArgumentNullException("attributeType"); }

			var propertyType = attributeType.PropertyType;
			// Both writing forms end in the same untyped accessor call, so the value is not
			// compared with DataType.
			instance.SetProperty(propertyType, value);
		}
	}
}
