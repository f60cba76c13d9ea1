/*
 * Wraps the getter and setter delegates of one property, so it can be used typed through
 * GetProperty and SetProperty or untyped through IPropertyAccessor.
 */
using System;

namespace NAom.Core
{
	internal class PropertyAccessor<TTarget, TValue> : IPropertyAccessor where TTarget : class
	{
		private readonly ValueGetter<TTarget, TValue> _getter;
		private readonly ValueSetter<TTarget, TValue> _setter;

		/// <summary>
		/// Both delegates are required, so a missing one fails here and not on first use.
		/// </summary>
		public PropertyAccessor(ValueGetter<TTarget, TValue> getter, ValueSetter<TTarget, TValue> setter)
		{
			if (getter == null)
				{ throw new ArgumentNullException("getter"); }
			
			if (setter == null)
				{ throw new ArgumentNullException("setter"); }

			_getter = getter;
			_setter = setter;
		}

		public TValue GetProperty(TTarget target)
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			return _getter(target);
		}

		public void SetProperty(TTarget target, TValue value)
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			_setter(target, value);
		}

		/// <summary>
		/// The untyped members cast their arguments. A target of the wrong type throws
		/// InvalidCastException, and unboxing a null value into a non-nullable value-type TValue
		/// throws NullReferenceException.
		/// </summary>
		object IPropertyAccessor.GetPropertyValue(object target)
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			return GetProperty((TTarget) target);
		}

		void IPropertyAccessor.SetPropertyValue(object target, object value)
		{
			if (target == null)
				{ throw new ArgumentNullException("target"); }

			SetProperty((TTarget) target, (TValue) value);
		}
	}
}
