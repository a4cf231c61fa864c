/*
 * A disposable session that invokes a delegate with arguments, returning a typed result.
 */
using System;

namespace TalvoNix.x86Services.Common
{
    public interface Ix86Session : IDisposable
    {
        TResult ExecuteFunction<TResult>(Delegate func, params object[] args);
    }
}
