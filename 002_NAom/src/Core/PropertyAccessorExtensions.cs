/*
 * Extension methods that read and write a property of a generated object through the accessor
 * bound to a property type. Each one checks the target, requires it to implement IGeneratedMarker,
 * then checks the property type. Reads pass the stored value and the target through
 * RevertToDefaultValue and return its result; writes store the value as given. The overloads
 * differ in how strongly the property type and the value are typed.
 */
using System;

namespace NAom.Core
{
	public static class PropertyAccessorExtensions
	{
		/// <summary>
		/// The accessor is fetched for TTarget as inferred at the call site, so the static type of
		/// target matters here, not only its runtime type.
		/// </summary>
		public static TValue GetProperty<TTarget, TValue>(this TTarget target, PropertyType<TValue> propertyType) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }
			
			// The marker is checked before propertyType, so a non-generated target with a null
			// propertyType reports the target error.
			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			var propertyAccessor = propertyType.GetPropertyAccessor<TTarget>();
			var value = propertyAccessor.GetProperty(target);
			// The caller gets whatever RevertToDefaultValue returns for this target and value, not
			// the raw value read.
			return propertyType.RevertToDefaultValue(target, value);
		}

		public static void SetProperty<TTarget, TValue>(this TTarget target, PropertyType<TValue> propertyType, TValue value) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			var propertyAccessor = propertyType.GetPropertyAccessor<TTarget>();
			propertyAccessor.SetProperty(target, value);
		}

		public static TValue GetProperty<TTarget, TValue>(this TTarget target, IPropertyType propertyType) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }
			
			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			// TValue must equal DataType exactly. For a property of type object, asking for string
			// throws even when the value is a string. The matching write overload compares
			// nothing, and a wrong value fails at the cast in PropertyAccessor instead.
			if (typeof(TValue) != propertyType.DataType)
				{ throw new ArgumentException(SR.MismatchedPropertyTypeDataType(propertyType.Name, propertyType.DataType, typeof(TValue)), "propertyType"); }

			// Every IPropertyType passed in must also implement IInternalPropertyType; any other
			// implementation throws InvalidCastException here.
			var internalPropertyType = (IInternalPropertyType) propertyType;
			var value = internalPropertyType.PropertyAccessor.GetPropertyValue(target);
			return (TValue) internalPropertyType.RevertToDefaultValue(target, value);
		}

		public static void SetProperty<TTarget, TValue>(this TTarget target, IPropertyType propertyType, TValue value) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			var internalPropertyType = (IInternalPropertyType) propertyType;
			internalPropertyType.PropertyAccessor.SetPropertyValue(target, value);
		}

		/// <summary>
		/// The untyped read returns a value-type result boxed.
		/// </summary>
		public static object GetProperty<TTarget>(this TTarget target, IPropertyType propertyType) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }
			
			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			var internalPropertyType = (IInternalPropertyType) propertyType;
			var value = internalPropertyType.PropertyAccessor.GetPropertyValue(target);
			return internalPropertyType.RevertToDefaultValue(target, value);
		}

		/// <summary>
		/// The value arrives as object, so null for a non-nullable value-type property fails when
		/// PropertyAccessor unboxes it.
		/// </summary>
		public static void SetProperty<TTarget>(this TTarget target, IPropertyType propertyType, object value) where TTarget : class
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			if (!(target is IGeneratedMarker))
				{ throw new NAomException(SR.InvalidTargetType(target.GetType())); }

			if (propertyType == null)
				{ throw new ArgumentNullException("propertyType"); }

			var internalPropertyType = (IInternalPropertyType) propertyType;
			internalPropertyType.PropertyAccessor.SetPropertyValue(target, value);
		}
	}
}
