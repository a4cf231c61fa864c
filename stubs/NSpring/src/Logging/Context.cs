// Stand-in for NSpring.Logging.Context: where an event was logged (application, machine, user,
// thread), taken when the event is made.
namespace NSpring.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public sealed class Context
    {
        private readonly string applicationName;
        private readonly string systemName;
        private readonly string userName;
        private readonly string threadName;
        private readonly ThreadPriority threadPriority;
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal Context(Thread _thread)
        {
            this.applicationName = AppDomain.CurrentDomain.FriendlyName;
            this.systemName = Environment.MachineName;
            this.userName = Environment.UserName;
            // An unnamed thread is shown by its managed id.
            this.threadName = _thread.Name ?? _thread.ManagedThreadId.ToString();
            this.threadPriority = _thread.Priority;
        }

        public string ApplicationName
        {
            get { return this.applicationName; }
        }

        public string SystemName
        {
            get { return this.systemName; }
        }

        public string UserName
        {
            get { return this.userName; }
        }

        public string ThreadName
        {
            get { return this.threadName; }
        }

        public ThreadPriority ThreadPriority
        {
            get { return this.threadPriority; }
        }

        public object GetProperty(string _name)
        {
            object value;
            return _name != null && this.properties.TryGetValue(_name, out value) ? value : null;
        }
    }
}
