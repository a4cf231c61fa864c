namespace System.Runtime.CompilerServices
{
    // Used to indicate to the compiler that the .NET Core 3.0 async iterator feature should be enabled.
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class AsyncIteratorStateMachineAttribute : StateMachineAttribute
    {
        /// <summary>
        /// Found by full name and called with the state machine type, so the namespace and this
        /// signature must stay as they are.
        /// </summary>
        public AsyncIteratorStateMachineAttribute(Type stateMachineType) : base(stateMachineType) { }
    }
}
