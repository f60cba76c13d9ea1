using System;
using System.Reflection.Emit;

namespace NAom.Core
{
	/// <summary>
	/// Ties a generated property to the property type it is bound to; FieldBuilder is null where
	/// the base type already has the property.
	/// </summary>
	internal class FieldBuilderMapping
	{
		public string PropertyName { get; set; }
		public Type PropertyDataType { get; set; }
		public IInternalPropertyType PropertyType { get; set; }
		public FieldBuilder FieldBuilder { get; set; }
	}
}
