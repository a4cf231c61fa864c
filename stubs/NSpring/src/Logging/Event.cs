// Stand-in for NSpring.Logging.Event: one log entry (level, message, time, context) as the pattern
// tokens read it.
namespace NSpring.Logging
{
    using System;
    using System.Threading;

    public sealed class Event
    {
        private static long lastID;

        private readonly Level level;
        private readonly string message;
        private readonly DateTime timestamp;
        private readonly string id;
        private readonly Context context;

        internal Event(Level _level, string _message)
        {
            this.level = _level;
            this.message = _message;
            this.timestamp = DateTime.Now;
            this.id = Interlocked.Increment(ref lastID).ToString();
            this.context = new Context(Thread.CurrentThread);
        }

        public Level Level
        {
            get { return this.level; }
        }

        public string Message
        {
            get { return this.message; }
        }

        public DateTime Timestamp
        {
            get { return this.timestamp; }
        }

        public string ID
        {
            get { return this.id; }
        }

        public string Category
        {
            get { return null; }
        }

        public string Code
        {
            get { return null; }
        }

        public Context Context
        {
            get { return this.context; }
        }
    }
}
