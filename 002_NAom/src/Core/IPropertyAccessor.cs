/*
 * Gets and sets a property value on a target object, without static typing.
 */
namespace NAom.Core
{
	internal interface IPropertyAccessor
	{
		object GetPropertyValue(object target);
		void SetPropertyValue(object target, object value);
	}
}
