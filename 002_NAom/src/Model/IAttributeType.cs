using NAom.Core;

namespace NAom.Model
{
	/// <summary>
	/// An attribute whose values are stored in the given property type.
	/// </summary>
	public interface IAttributeType : INamedItem
	{
		IPropertyType PropertyType { get; set; }
	}
}
