/*
 * Creates instances of one generated type on behalf of the DynamicType that produced it. Each
 * typed CreateInstance overload packs its arguments into an object array and ends in the params
 * overload. That overload has Activator.CreateInstance pick the generated type's constructor that
 * matches those arguments, then casts the result to TType. The non-generic interface members
 * forward into the same path. The dynamic type, generated type and property collection are set
 * once in the constructor and only read afterwards.
 */
using System;

namespace NAom.Core
{
	/// <summary>
	/// Creates instances of a generated type, handing the arguments to the matching constructor.
	/// </summary>
	internal class DynamicTypeFactory<TType> : IDynamicTypeFactory<TType> where TType : class
	{
		public DynamicTypeFactory(DynamicType<TType> dynamicType, Type generatedType, ReadOnlyNamedItemCollection<IPropertyType> properties)
		{
			this.DynamicType = dynamicType;
			this.GeneratedType = generatedType;
			this.Properties = properties;
		}

		public Type GeneratedType { get; private set; }
		public ReadOnlyNamedItemCollection<IPropertyType> Properties { get; private set; }
		public DynamicType<TType> DynamicType { get; private set; }

		IDynamicType IDynamicTypeFactory.DynamicType
		{
			get { return this.DynamicType; }
		}

		public TType CreateInstance()
		{
			// An empty array makes Activator look for a constructor that takes no parameters.
			return CreateInstance(new object[0]);
		}

		public TType CreateInstance<TArg1>(TArg1 arg1)
		{
			return CreateInstance(new object[] { arg1 });
		}

		public TType CreateInstance<TArg1, TArg2>(TArg1 arg1, TArg2 arg2)
		{
			return CreateInstance(new object[] { arg1, arg2 });
		}

		public TType CreateInstance<TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3)
		{
			return CreateInstance(new object[] { arg1, arg2, arg3 });
		}

		public TType CreateInstance<TArg1, TArg2, TArg3, TArg4>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
		{
			return CreateInstance(new object[] { arg1, arg2, arg3, arg4 });
		}

		public TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5)
		{
			return CreateInstance(new object[] { arg1, arg2, arg3, arg4, arg5 });
		}

		public TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6)
		{
			return CreateInstance(new object[] { arg1, arg2, arg3, arg4, arg5, arg6 });
		}

		public TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6, TArg7 arg7)
		{
			return CreateInstance(new object[] { arg1, arg2, arg3, arg4, arg5, arg6, arg7 });
		}

		public TType CreateInstance(params object[] args)
		{
			// Activator matches a constructor by the runtime types of the arguments, so a null
			// argument fits any reference-typed parameter. When no constructor matches, it throws
			// MissingMethodException. The cast succeeds because the generated type derives from
			// TType or implements it.
			return (TType) Activator.CreateInstance(this.GeneratedType, args);
		}

		object IDynamicTypeFactory.CreateInstance(params object[] args)
		{
			return CreateInstance(args);
		}
	}
}
