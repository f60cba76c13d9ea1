/*
 * Internal view of a property type, holding its default value and the accessor that gets bound to
 * it.
 */
namespace NAom.Core
{
	internal interface IInternalPropertyType : IPropertyType, INamedItem
	{
		object DefaultValue { get; }
		void BindPropertyAccessor(object propertyAccessor);
		bool IsPropertyAccessorBound { get; }
		IPropertyAccessor PropertyAccessor { get; }
		object RevertToDefaultValue(object target, object value);
	}
}
