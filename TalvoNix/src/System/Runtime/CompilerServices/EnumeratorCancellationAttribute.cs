namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Attribute applied to a method parameter to indicate that it should be
    /// hooked up to the token passed to the async enumerator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class EnumeratorCancellationAttribute : Attribute { }
}
