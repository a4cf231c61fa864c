using System.Runtime.InteropServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Provides a type for awaiting convenient asynchronous dispose operations without exposing the underlying <see cref="Threading.Tasks.Task{TResult}"/>.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public readonly struct ConfiguredAsyncDisposable
    {
        /// <summary>
        /// Set once at construction. "await using" finds DisposeAsync by pattern, so its name and
        /// return type must stay.
        /// </summary>
        private readonly IAsyncDisposable _source;
        private readonly bool _continueOnCapturedContext;

        /// <summary>
        /// source is not checked, so a null source fails only when DisposeAsync is called.
        /// </summary>
        internal ConfiguredAsyncDisposable(IAsyncDisposable source, bool continueOnCapturedContext)
        {
            _source = source;
            _continueOnCapturedContext = continueOnCapturedContext;
        }

        /// <summary>Implements the duck-typed <see cref="IAsyncDisposable.DisposeAsync"/> method.</summary>
        public ConfiguredValueTaskAwaitable DisposeAsync() => _source.DisposeAsync().ConfigureAwait(_continueOnCapturedContext);
    }
}
