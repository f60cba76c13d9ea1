using System;
using System.Collections.Generic;

namespace NAom.Core
{
	/// <summary>
	/// A named property of data type TValue with a default value; generating a type binds it to
	/// that type's property.
	/// </summary>
	public class PropertyType<TValue> : IInternalPropertyType
	{
		private IPropertyAccessor _propertyAccessor;

		public PropertyType(string name)
			: this(name, default(TValue))
		{
		}

		public PropertyType(string name, TValue defaultValue)
		{
			if (string.IsNullOrEmpty(name))
				{ throw new ArgumentNullException("name"); }

			this.Name = name;
			this.DefaultValue = defaultValue;
		}

		public string Name { get; private set; }

		public Type DataType
		{
			get { return typeof(TValue); }
		}

		public TValue DefaultValue { get; private set; }

		internal PropertyAccessor<TTarget, TValue> GetPropertyAccessor<TTarget>() where TTarget : class
		{
			return (PropertyAccessor<TTarget, TValue>) _propertyAccessor;
		}

		/// <summary>
		/// A value equal to default(TValue), as a property never set holds, reads as DefaultValue.
		/// </summary>
		public TValue RevertToDefaultValue(object target, TValue value)
		{
			return EqualityComparer<TValue>.Default.Equals(value, default(TValue)) ? this.DefaultValue : value;
		}

		object IInternalPropertyType.DefaultValue
		{
			get { return this.DefaultValue; }
		}

		void IInternalPropertyType.BindPropertyAccessor(object propertyAccessor)
		{
			_propertyAccessor = (IPropertyAccessor) propertyAccessor;
		}

		bool IInternalPropertyType.IsPropertyAccessorBound
		{
			get { return _propertyAccessor != null; }
		}

		IPropertyAccessor IInternalPropertyType.PropertyAccessor
		{
			get { return _propertyAccessor; }
		}

		object IInternalPropertyType.RevertToDefaultValue(object target, object value)
		{
			return RevertToDefaultValue(target, (value == null) ? default(TValue) : (TValue) value);
		}
	}
}
