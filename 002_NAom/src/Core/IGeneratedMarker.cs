namespace NAom.Core
{
	/// <summary>
	/// Implemented by every class that NAom generates.
	/// </summary>
	public interface IGeneratedMarker
	{
	}
}
