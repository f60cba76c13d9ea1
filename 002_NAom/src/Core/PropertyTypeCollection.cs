namespace NAom.Core
{
	/// <summary>
	/// The property types of a dynamic type, kept by name.
	/// </summary>
	public class PropertyTypeCollection : NamedItemCollection<IPropertyType>
	{
	}
}
