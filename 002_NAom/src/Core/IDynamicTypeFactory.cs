/*
 * Contracts for making instances of a generated type. The base contract is untyped and takes any
 * arguments as an object array. The generic contract returns TType, hides the base DynamicType
 * with a typed DynamicType<TType>, and adds overloads with fixed arity.
 */
using System;

namespace NAom.Core
{
	public interface IDynamicTypeFactory
	{
		Type GeneratedType { get; }
		ReadOnlyNamedItemCollection<IPropertyType> Properties { get; }
		IDynamicType DynamicType { get; }
		object CreateInstance(params object[] args);
	}

	public interface IDynamicTypeFactory<TType> : IDynamicTypeFactory where TType : class
	{
		new DynamicType<TType> DynamicType { get; }
		new TType CreateInstance();
		/// <summary>
		/// The typed overloads take one to seven arguments; the params overload serves any other
		/// count.
		/// </summary>
		TType CreateInstance<TArg1>(TArg1 arg1);
		TType CreateInstance<TArg1, TArg2>(TArg1 arg1, TArg2 arg2);
		TType CreateInstance<TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3);
		TType CreateInstance<TArg1, TArg2, TArg3, TArg4>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4);
		TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5);
		TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6);
		TType CreateInstance<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7>(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6, TArg7 arg7);
		new TType CreateInstance(params object[] args);
	}
}
