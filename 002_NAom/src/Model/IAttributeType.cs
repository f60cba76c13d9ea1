/*
 * An attribute's name and data type, tied to the property type through which its value is read and
 * written.
 */
using NAom.Core;
using System;

namespace NAom.Model
{
	public interface IAttributeType : INamedItem
	{
		Type DataType { get; }
		IPropertyType PropertyType { get; set; }
	}
}
