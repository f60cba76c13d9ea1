/*
 * Reads the public instance properties of interface types through reflection and turns each one
 * into a PropertyType<T>, named after the property and typed by it. FindProperties collects the
 * PropertyInfo objects and can also walk base interfaces. CreatePropertyTypes builds the property
 * types, and the DerivePropertyTypes overloads chain these two steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NAom.Core
{
	public static class InterfaceSupport
	{
		/// <summary>
		/// This overload does not check its entries itself; FindProperties throws
		/// ArgumentNullException for a null entry and ArgumentException for a non-interface.
		/// Entries before the bad one have already been read.
		/// </summary>
		public static IPropertyType[] DerivePropertyTypes(params Type[] interfaceTypes)
		{
			if (interfaceTypes == null)
				{ throw new ArgumentNullException("interfaceTypes"); }

			var propertyInfoList = new List<PropertyInfo>();

			// Results keep argument order; an interface listed twice, or shared as a base, gives
			// each of its properties once.
			foreach (var interfaceType in interfaceTypes)
				{ propertyInfoList.AddRange(FindProperties(interfaceType, true).Except(propertyInfoList).ToList()); }

			return CreatePropertyTypes(propertyInfoList);
		}

		public static IPropertyType[] DerivePropertyTypes<TInterface>()
		{
			return DerivePropertyTypes(typeof(TInterface));
		}

		public static IPropertyType[] DerivePropertyTypes(Type interfaceType)
		{
			if (interfaceType == null)
				{ throw new ArgumentNullException("interfaceType"); }

			if (!(interfaceType.IsInterface))
				{ throw new ArgumentException(SR.InterfaceTypeExpected(interfaceType), "interfaceType"); }

			// Base interfaces are included at every level, as GetInterfaces returns them all.
			return CreatePropertyTypes(FindProperties(interfaceType, true));
		}

		public static IEnumerable<PropertyInfo> FindProperties(Type interfaceType)
		{
			return FindProperties(interfaceType, false);
		}

		/// <summary>
		/// GetProperties on an interface type returns only the properties that interface declares,
		/// so base interfaces need their own walk. The recursive calls pass false, so each base
		/// adds only its own properties. GetInterfaces already lists the indirect bases, so one
		/// level of loop reaches them all.
		/// </summary>
		public static IEnumerable<PropertyInfo> FindProperties(Type interfaceType, bool includeBaseInterface)
		{
			if (interfaceType == null)
				{ throw new ArgumentNullException("interfaceType"); }

			if (!(interfaceType.IsInterface))
				{ throw new ArgumentException(SR.InterfaceTypeExpected(interfaceType), "interfaceType"); }

			var propertyInfoList = new List<PropertyInfo>();
			propertyInfoList.AddRange(interfaceType.GetProperties(BindingFlags.Instance | BindingFlags.Public));

			if (includeBaseInterface)
				{ foreach (var type in interfaceType.GetInterfaces()) {	propertyInfoList.AddRange(FindProperties(type)); } }

			return propertyInfoList;
		}

		/// <summary>
		/// T is known only at runtime, so each PropertyType&lt;T&gt; is built by reflection and
		/// gets the property name as its constructor argument. For example, int Count becomes
		/// PropertyType&lt;int&gt; named Count. Output order follows input order, and an empty
		/// input gives an empty array.
		/// </summary>
		public static IPropertyType[] CreatePropertyTypes(IEnumerable<PropertyInfo> propertyInfoEnumerable)
		{
			if (propertyInfoEnumerable == null)
				{ throw new ArgumentNullException("propertyInfoEnumerable"); }

			var genericPropertyTypeType = typeof(PropertyType<>);
			var propertyTypeList = new List<IPropertyType>();

			foreach (var propertyInfo in propertyInfoEnumerable)
			{
				var closedGenericType = genericPropertyTypeType.MakeGenericType(new Type[] { propertyInfo.PropertyType });
				var propertyType = (IPropertyType) Activator.CreateInstance(closedGenericType, new object[] { propertyInfo.Name });
				propertyTypeList.Add(propertyType);
			}

			return propertyTypeList.ToArray();
		}
	}
}
