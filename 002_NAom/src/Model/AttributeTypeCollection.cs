/*
 * A serializable named collection of attribute types that adds no members of its own.
 */
using System;

namespace NAom.Model
{
	[Serializable]
	public class AttributeTypeCollection : NamedItemCollection<IAttributeType>
	{
	}
}
