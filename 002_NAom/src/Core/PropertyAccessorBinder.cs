/*
 * Runs after a type has been generated. For each field mapping it emits two DynamicMethods that
 * call the generated property's getter and setter, and wraps them in ValueGetter and ValueSetter
 * delegates typed on the base type. It then binds the resulting PropertyAccessor<base, data type>
 * to the mapping's property type. The generated type must already exist, because it is searched by
 * reflection and its property methods are called from IL.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace NAom.Core
{
	internal static class PropertyAccessorBinder
	{
		/// <summary>
		/// Open generic definitions, closed for each property in CreatePropertyAccessor.
		/// </summary>
		private static readonly Type GENERICPROPERTYACCESSORTYPE = typeof(PropertyAccessor<,>);
		private static readonly Type GENERICVALUEGETTERTYPE = typeof(ValueGetter<,>);
		private static readonly Type GENERICVALUESETTERTYPE = typeof(ValueSetter<,>);

		public static void BindPropertyAccessors(Type baseType, Type generatedType, FieldBuilderMapping[] fieldBuilderMappings)
		{
			foreach (FieldBuilderMapping mapping in fieldBuilderMappings)
			{
				// A mapping with a FieldBuilder limits the lookup to properties declared on the
				// generated type itself. Without one, a property inherited from the base type can
				// also match.
				object propertyAccessor = CreatePropertyAccessor(baseType, generatedType, mapping.PropertyDataType, mapping.PropertyName, (mapping.FieldBuilder != null));
				mapping.PropertyType.BindPropertyAccessor(propertyAccessor);
			}
		}

		/// <summary>
		/// Returns object because the closed PropertyAccessor type is only known at runtime.
		/// </summary>
		private static object CreatePropertyAccessor(Type baseType, Type generatedType, Type propertyDataType, string propertyName, bool declaredOnly)
		{
			var genericPropertyAccessorType = GENERICPROPERTYACCESSORTYPE.MakeGenericType(new Type[] { baseType, propertyDataType });
			var genericGetterType = GENERICVALUEGETTERTYPE.MakeGenericType(new Type[] { baseType, propertyDataType });
			var genericSetterType = GENERICVALUESETTERTYPE.MakeGenericType(new Type[] { baseType, propertyDataType });
			
			var memberFlags = BindingFlags.Public | BindingFlags.Instance;
			if (declaredOnly) { memberFlags = memberFlags | BindingFlags.DeclaredOnly; }
			// If no public instance property matches, propertyInfo is null and the next line
			// throws NullReferenceException. If the getter or setter is missing or not public, the
			// generators below throw ArgumentNullException.
			var propertyInfo = generatedType.GetProperty(propertyName, memberFlags);
			
			var getterMethodInfo = propertyInfo.GetGetMethod();
			var setterMethodInfo = propertyInfo.GetSetMethod();

			DynamicMethod getterDynamicMethod = GenerateGetterMethod(baseType, generatedType, getterMethodInfo, propertyDataType, propertyName);
			DynamicMethod setterDynamicMethod =  GenerateSetterMethod(baseType, generatedType, setterMethodInfo, propertyDataType, propertyName);
			
			// CreateDelegate needs matching signatures: the getter is (baseType) returning
			// propertyDataType, and the setter is (baseType, propertyDataType) returning void.
			var getterDelegate = getterDynamicMethod.CreateDelegate(genericGetterType);
			var setterDelegate = setterDynamicMethod.CreateDelegate(genericSetterType);

			// The constructor takes the getter first and the setter second.
			return Activator.CreateInstance(genericPropertyAccessorType, new object[] { getterDelegate, setterDelegate });
		}

		private static DynamicMethod GenerateGetterMethod(Type baseType, Type generatedType, MethodInfo propertyGetterMethod, Type propertyDataType, string propertyName)
		{
			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			if (generatedType == null)
				{ throw new ArgumentNullException("generatedType"); }

			if (propertyGetterMethod == null)
				{ throw new ArgumentNullException("propertyGetterMethod"); }
			
			// DynamicMethod names need not be unique. For property Age on a generated type named
			// Foo, this gives _get_Foo_Age_.
			string methodName = String.Concat("_get_", generatedType.Name, "_", propertyName, "_");
			// The parameter is typed as baseType so that it fits ValueGetter<base, data type>. The
			// owner is generatedType, which lets the IL reach that type's members.
			var dynamicMethod = new DynamicMethod(methodName, propertyDataType, new Type[1] { baseType }, generatedType);

			var ilg = dynamicMethod.GetILGenerator();
			ilg.DeclareLocal(generatedType);
			ilg.DeclareLocal(propertyDataType);
			
			// Casts the base-typed argument to the generated type, calls the getter virtually and
			// returns its result; the two locals only hold values in between. A target that is not
			// an instance of the generated type throws InvalidCastException at the cast.
			ilg.Emit(OpCodes.Ldarg_0);
			ilg.Emit(OpCodes.Castclass, generatedType);
			ilg.Emit(OpCodes.Stloc_0);
			ilg.Emit(OpCodes.Ldloc_0);
			ilg.Emit(OpCodes.Callvirt, propertyGetterMethod);
			ilg.Emit(OpCodes.Stloc_1);
			ilg.Emit(OpCodes.Ldloc_1);
			ilg.Emit(OpCodes.Ret);
			
			return dynamicMethod;
		}

		private static DynamicMethod GenerateSetterMethod(Type baseType, Type generatedType, MethodInfo propertySetterMethod, Type propertyDataType, string propertyName)
		{
			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			if (generatedType == null)
				{ throw new ArgumentNullException("generatedType"); }

			if (propertySetterMethod == null)
				{ throw new ArgumentNullException("propertySetterMethod"); }

			string methodName = String.Concat("_set_", generatedType.Name, "_", propertyName, "_");
			var dynamicMethod = new DynamicMethod(methodName, typeof(void), new Type[2] { baseType, propertyDataType }, generatedType);
			
			var ilg = dynamicMethod.GetILGenerator();
			ilg.DeclareLocal(generatedType);

			// Does the same cast as the getter, then passes the value argument to the setter and
			// returns nothing. The Nop has no effect.
			ilg.Emit(OpCodes.Ldarg_0);
			ilg.Emit(OpCodes.Castclass, generatedType);
			ilg.Emit(OpCodes.Stloc_0);
			ilg.Emit(OpCodes.Ldloc_0);
			ilg.Emit(OpCodes.Ldarg_1);
			ilg.Emit(OpCodes.Callvirt, propertySetterMethod);
			ilg.Emit(OpCodes.Nop);
			ilg.Emit(OpCodes.Ret);
			
			return dynamicMethod;
		}
	}
}
