/*
 * Typed provider that adds a GetValue returning T beside the object-returning GetValue inherited
 * from IUntypedValueProvider, and inherits Restart as well.
 */
using System.Runtime.CompilerServices;

internal interface IValueProvider<T> : IUntypedValueProvider, IRestartable {
    [SpecialName]
    T GetValue();
}
