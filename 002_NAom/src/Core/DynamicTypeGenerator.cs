/*
 * Emits, at run time, a public class that derives from a given base type and implements the
 * requested interfaces plus IGeneratedMarker, and INotifyPropertyChanged when asked. GenerateType
 * copies the base type's accessible constructors and, when notifications are on, adds a
 * PropertyChanged event backed by a private field. It gives each property type a field-backed
 * virtual property unless the base type already has a public instance property of that name. One
 * FieldBuilderMapping is recorded per property type; once the type is created, the mappings go to
 * PropertyAccessorBinder together with pointerType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace NAom.Core
{
	/// <summary>
	/// Emits a public class for a dynamic type, each into an assembly of its own so that one name
	/// can be generated more than once.
	/// </summary>
	public class DynamicTypeGenerator : IDynamicTypeGenerator
	{
		/// <summary>
		/// Virtual is needed for these accessors to implement interface members of the same name
		/// and signature; SpecialName and HideBySig mark them as property or event accessors.
		/// </summary>
		private const MethodAttributes ACCESSORATTRIBUTES = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

		public Type GenerateType(IDynamicType dynamicType, Type baseType, Type pointerType, Type[] supportedInterfaces)
		{
			if (dynamicType == null)
				{ throw new ArgumentNullException("dynamicType"); }

			// The notification choice is taken from the dynamic type itself.
			return GenerateType(dynamicType, baseType, pointerType, supportedInterfaces, dynamicType.IncludePropertyChangeNotifications);
		}

		public Type GenerateType(IDynamicType dynamicType, Type baseType, Type pointerType, Type[] supportedInterfaces, bool implementPropertyChangeNotifications)
		{
			if (dynamicType == null)
				{ throw new ArgumentNullException("dynamicType"); }

			if (baseType == null)
				{ throw new ArgumentNullException("baseType"); }

			if (pointerType == null)
				{ throw new ArgumentNullException("pointerType"); }

			if (supportedInterfaces == null)
				{ throw new ArgumentNullException("supportedInterfaces"); }

			// IGeneratedMarker is added on every call, while INotifyPropertyChanged is added only
			// when notifications are requested.
			var interfaces = supportedInterfaces.Concat(new Type[] { typeof(IGeneratedMarker) });
			if (implementPropertyChangeNotifications)
				{ interfaces = interfaces.Concat(new Type[] { typeof(INotifyPropertyChanged) }); }

			// Run access keeps the assembly in memory only. The dynamic type's name is used for
			// the assembly, the module and the class.
			var assemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName(dynamicType.Name), AssemblyBuilderAccess.Run);
			var moduleBuilder = assemblyBuilder.DefineDynamicModule(dynamicType.Name);
			var typeBuilder = moduleBuilder.DefineType(dynamicType.Name, TypeAttributes.Public | TypeAttributes.Class, baseType, interfaces.ToArray());

			DefineConstructors(typeBuilder, baseType);
			// The event field has to exist before the properties are defined, because each setter
			// that DefineProperty emits loads it.
			var propertyChangedField = implementPropertyChangeNotifications ? DefinePropertyChangedEvent(typeBuilder) : null;

			var mappings = new List<FieldBuilderMapping>();
			foreach (var propertyType in dynamicType.Properties)
			{
				var mapping = new FieldBuilderMapping();
				mapping.PropertyName = propertyType.Name;
				mapping.PropertyDataType = propertyType.DataType;
				// This cast throws InvalidCastException for a property type that does not
				// implement IInternalPropertyType.
				mapping.PropertyType = (IInternalPropertyType) propertyType;
				// A public property of the base type is used as it is.
				if (baseType.GetProperty(propertyType.Name, BindingFlags.Public | BindingFlags.Instance) == null)
					{ mapping.FieldBuilder = DefineProperty(typeBuilder, propertyType, propertyChangedField); }
				mappings.Add(mapping);
			}

			// CreateType seals the type builder. Binding needs the finished type, so it has to
			// come after this call.
			var generatedType = typeBuilder.CreateType();
			PropertyAccessorBinder.BindPropertyAccessors(pointerType, generatedType, mappings.ToArray());
			return generatedType;
		}

		private static void DefineConstructors(TypeBuilder typeBuilder, Type baseType)
		{
			// Both public and non-public constructors are fetched, and the filter keeps public,
			// protected and protected internal ones. Private and internal constructors cannot be
			// called from the new assembly.
			var constructors = baseType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (var constructor in constructors.Where(c => c.IsPublic || c.IsFamily || c.IsFamilyOrAssembly))
			{
				var parameterTypes = constructor.GetParameters().Select(p => p.ParameterType).ToArray();
				// Each copy is public, even where the base constructor is protected, so that the
				// factory can call it through Activator.
				var constructorBuilder = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, parameterTypes);

				var ilg = constructorBuilder.GetILGenerator();
				// The emitted body loads this and then each parameter in order, then calls the
				// base constructor. For a base constructor taking (int, string), it emits ldarg.0,
				// ldarg 1, ldarg 2, call, ret.
				ilg.Emit(OpCodes.Ldarg_0);
				for (short i = 1; i <= parameterTypes.Length; i++)
					{ ilg.Emit(OpCodes.Ldarg, i); }
				ilg.Emit(OpCodes.Call, constructor);
				ilg.Emit(OpCodes.Ret);
			}
		}

		private static FieldBuilder DefineProperty(TypeBuilder typeBuilder, IPropertyType propertyType, FieldBuilder propertyChangedField)
		{
			// Backing field "_Name" with accessors "get_Name" and "set_Name", the names under
			// which the property's accessors are found by name.
			var fieldBuilder = typeBuilder.DefineField("_" + propertyType.Name, propertyType.DataType, FieldAttributes.Private);
			// A null parameter list makes this a plain property rather than an indexer.
			var propertyBuilder = typeBuilder.DefineProperty(propertyType.Name, PropertyAttributes.None, propertyType.DataType, null);

			var getter = typeBuilder.DefineMethod("get_" + propertyType.Name, ACCESSORATTRIBUTES, propertyType.DataType, Type.EmptyTypes);
			var ilg = getter.GetILGenerator();
			ilg.Emit(OpCodes.Ldarg_0);
			ilg.Emit(OpCodes.Ldfld, fieldBuilder);
			ilg.Emit(OpCodes.Ret);
			propertyBuilder.SetGetMethod(getter);

			var setter = typeBuilder.DefineMethod("set_" + propertyType.Name, ACCESSORATTRIBUTES, typeof(void), new Type[] { propertyType.DataType });
			ilg = setter.GetILGenerator();
			ilg.Emit(OpCodes.Ldarg_0);
			ilg.Emit(OpCodes.Ldarg_1);
			ilg.Emit(OpCodes.Stfld, fieldBuilder);
			// The value is stored before the event is raised, and the event fires on every set
			// while a handler is attached, whether or not the value changed.
			if (propertyChangedField != null)
			{
				// PropertyChanged(this, new PropertyChangedEventArgs(name)), where a handler is attached.
				var end = ilg.DefineLabel();
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, propertyChangedField);
				// Skips the call when no handler is attached, that is, when the field is null.
				ilg.Emit(OpCodes.Brfalse_S, end);
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, propertyChangedField);
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldstr, propertyType.Name);
				ilg.Emit(OpCodes.Newobj, typeof(PropertyChangedEventArgs).GetConstructor(new Type[] { typeof(string) }));
				ilg.Emit(OpCodes.Callvirt, typeof(PropertyChangedEventHandler).GetMethod("Invoke"));
				ilg.MarkLabel(end);
			}
			ilg.Emit(OpCodes.Ret);
			propertyBuilder.SetSetMethod(setter);

			return fieldBuilder;
		}

		private static FieldBuilder DefinePropertyChangedEvent(TypeBuilder typeBuilder)
		{
			var handlerType = typeof(PropertyChangedEventHandler);
			// The event keeps its combined handlers in this private field, which has the same name
			// as the event.
			var fieldBuilder = typeBuilder.DefineField("PropertyChanged", handlerType, FieldAttributes.Private);
			var eventBuilder = typeBuilder.DefineEvent("PropertyChanged", EventAttributes.None, handlerType);
			eventBuilder.SetAddOnMethod(DefineEventAccessor(typeBuilder, "add_PropertyChanged", fieldBuilder, "Combine"));
			eventBuilder.SetRemoveOnMethod(DefineEventAccessor(typeBuilder, "remove_PropertyChanged", fieldBuilder, "Remove"));
			return fieldBuilder;
		}

		private static MethodBuilder DefineEventAccessor(TypeBuilder typeBuilder, string methodName, FieldBuilder fieldBuilder, string delegateMethodName)
		{
			// Final together with Virtual lets these accessors implement the
			// INotifyPropertyChanged event while derived classes cannot override them.
			var methodBuilder = typeBuilder.DefineMethod(methodName, ACCESSORATTRIBUTES | MethodAttributes.Final, typeof(void), new Type[] { fieldBuilder.FieldType });
			var ilg = methodBuilder.GetILGenerator();
			ilg.Emit(OpCodes.Ldarg_0);
			// Emits this.PropertyChanged =
			// (PropertyChangedEventHandler)Delegate.Combine(this.PropertyChanged, value), or
			// Remove for the remover. The first ldarg.0 is the target of stfld and the second is
			// the target of ldfld.
			ilg.Emit(OpCodes.Ldarg_0);
			ilg.Emit(OpCodes.Ldfld, fieldBuilder);
			ilg.Emit(OpCodes.Ldarg_1);
			ilg.Emit(OpCodes.Call, typeof(Delegate).GetMethod(delegateMethodName, new Type[] { typeof(Delegate), typeof(Delegate) }));
			// Delegate.Combine and Delegate.Remove return Delegate, so the result is cast back to
			// the field's handler type before it is stored.
			ilg.Emit(OpCodes.Castclass, fieldBuilder.FieldType);
			ilg.Emit(OpCodes.Stfld, fieldBuilder);
			ilg.Emit(OpCodes.Ret);
			return methodBuilder;
		}
	}
}
