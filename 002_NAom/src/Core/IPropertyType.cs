/*
 * A named property whose values have the type DataType.
 */
using System;

namespace NAom.Core
{
	public interface IPropertyType : INamedItem
	{
		Type DataType { get; }
	}
}
