/*
 * A serializable attribute definition with a required name and data type, plus a property type
 * slot reachable only through IAttributeType.
 */
using NAom.Core;
using System;

namespace NAom.Model
{
	[Serializable]
	public class AttributeType : IAttributeType, INamedItem
	{
		public AttributeType(string name, Type dataType)
		{
			// An empty name is also rejected, with ArgumentNullException.
			if (string.IsNullOrEmpty(name))
				{ throw new ArgumentNullException("name"); }

			if (dataType == null)
				{ throw new ArgumentNullException("dataType"); }

			this.Name = name;
			this.DataType = dataType;
		}

		public string Name { get; private set; }

		public Type DataType { get; private set; }

		/// <summary>
		/// Implemented explicitly, so it is set and read only through an IAttributeType reference;
		/// it starts out null.
		/// </summary>
		IPropertyType IAttributeType.PropertyType { get; set; }
	}
}
