using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace System.Threading.Tasks
{
    /// <summary>
    /// Placed in System.Threading.Tasks so that importing that namespace is enough for these to
    /// bind in "await using" and "await foreach".
    /// </summary>
    public static class TaskAsyncEnumerableExtensions
    {
        /// <summary>Configures how awaits on the tasks returned from an async disposable will be performed.</summary>
        /// <param name="source">The source async disposable.</param>
        /// <param name="continueOnCapturedContext">true to capture and marshal back to the current context; otherwise, false.</param>
        /// <returns>The configured async disposable.</returns>
        public static ConfiguredAsyncDisposable ConfigureAwait(this IAsyncDisposable source, bool continueOnCapturedContext)
        {
            // No null check; a null source surfaces at dispose time.
            return new ConfiguredAsyncDisposable(source, continueOnCapturedContext);
        }

        /// <summary>Provides an awaitable async enumerable that enables cancelable iteration and configured awaits.</summary>
        /// <param name="source">The source enumerable being iterated.</param>
        /// <param name="continueOnCapturedContext">true to capture and marshal back to the current context; otherwise, false.</param>
        /// <returns>An object that may be used to iterate asynchronously.</returns>
        public static ConfiguredCancelableAsyncEnumerable<T> ConfigureAwait<T>(this IAsyncEnumerable<T> source, bool continueOnCapturedContext)
        {
            // default means no cancellation; only context capture is configured.
            return new ConfiguredCancelableAsyncEnumerable<T>(source, continueOnCapturedContext, default);
        }

        /// <summary>Sets the <see cref="CancellationToken"/> to be passed to <see cref="IAsyncEnumerable{T}.GetAsyncEnumerator"/> when iterating.</summary>
        /// <param name="source">The source enumerable being iterated.</param>
        /// <param name="cancellationToken">The cancellation token to use when iterating.</param>
        /// <remarks>
        /// If an instance of <see cref="ConfiguredCancelableAsyncEnumerable{T}"/> has already been encountered during the chaining of these operations,
        /// any previous cancellation token will be overwritten by whatever token is provided to this operation.
        /// </remarks>
        /// <returns>An object that may be used to iterate asynchronously.</returns>
        public static ConfiguredCancelableAsyncEnumerable<T> WithCancellation<T>(this IAsyncEnumerable<T> source, CancellationToken cancellationToken)
        {
            // true keeps the default await behaviour and changes only the token. For example,
            // "await foreach (var x in items.WithCancellation(ct))" passes ct to
            // GetAsyncEnumerator.
            return new ConfiguredCancelableAsyncEnumerable<T>(source, continueOnCapturedContext: true, cancellationToken);
        }
    }
}
