/*
 * Delegate shapes for reading and writing one property value on a target.
 */
namespace NAom.Core
{
	internal delegate TValue ValueGetter<TTarget, TValue>(TTarget target);
	internal delegate void ValueSetter<TTarget, TValue>(TTarget target, TValue value);
}
