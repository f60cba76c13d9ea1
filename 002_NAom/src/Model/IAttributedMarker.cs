namespace NAom.Model
{
	/// <summary>
	/// Implemented by entities and relations, whose attribute values are read and written through
	/// AttributeAccessorExtensions.
	/// </summary>
	public interface IAttributedMarker
	{
	}
}
