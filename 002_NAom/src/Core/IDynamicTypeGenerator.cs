/*
 * Builds a Type from a dynamic type description, a base type, a pointer type and interfaces; the
 * second overload also says whether to implement property change notifications.
 */
using System;

namespace NAom.Core
{
	public interface IDynamicTypeGenerator
	{
		Type GenerateType(IDynamicType dynamicType, Type baseType, Type pointerType, Type[] supportedInterfaces);
		Type GenerateType(IDynamicType dynamicType, Type baseType, Type pointerType, Type[] supportedInterfaces, bool implementPropertyChangeNotifications);
	}
}
