/*
 * Discards everything: IsEnabled is always false and Log does nothing, which is how the provider
 * silences filtered categories.
 */
using System;
using Microsoft.Extensions.Logging;

namespace TalvoNix.CommonLogging
{
    internal class NullLogger : ILogger
    {
        public IDisposable BeginScope<TState>(TState state)
        {
            return new NoOpDisposable();
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return false;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {

        }
    }
}
