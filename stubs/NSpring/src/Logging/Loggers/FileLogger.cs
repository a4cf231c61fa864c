// Stand-in for NSpring.Logging.Loggers.FileLogger: appends each event, written through the output
// pattern, to the file that the path pattern names for that event (so "{year}" and "{weekOfYear}" in
// the path start a new folder or file as time goes on). With buffering on, events wait in memory until
// the buffer is full, an exception is logged (when auto-flush on exceptions is on), the auto-flush
// interval passes, Flush is called, or the logger closes.
namespace NSpring.Logging.Loggers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using NSpring.Logging.Common.Pattern;

    public sealed class FileLogger
    {
        private readonly Token[] pathTokens;
        private readonly Token[] outputTokens;
        private readonly List<Event> buffer = new List<Event>();
        private readonly object monitor = new object();
        private Timer autoFlushTimer;
        private bool isOpen;
        private bool isBufferingEnabled;
        private int bufferSize = 1000;
        private bool isExceptionAutoFlushEnabled;
        private int autoFlushInterval;
        private Level level = Level.Debug;

        internal FileLogger(string _filePath, string _outputPattern)
        {
            // The path is Windows style; on other systems its backslashes are separators too.
            if (Path.DirectorySeparatorChar != '\\')
            {
                _filePath = _filePath.Replace('\\', Path.DirectorySeparatorChar);
            }
            this.pathTokens = PatternParser.Parse(_filePath);
            this.outputTokens = PatternParser.Parse(_outputPattern);
        }

        public bool IsBufferingEnabled
        {
            get { return this.isBufferingEnabled; }
            set { this.isBufferingEnabled = value; }
        }

        public int BufferSize
        {
            get { return this.bufferSize; }
            set { this.bufferSize = Math.Max(1, value); }
        }

        public bool IsExceptionAutoFlushEnabled
        {
            get { return this.isExceptionAutoFlushEnabled; }
            set { this.isExceptionAutoFlushEnabled = value; }
        }

        /// <summary>
        /// Milliseconds between automatic flushes while open; 0 turns them off.
        /// </summary>
        public int AutoFlushInterval
        {
            get { return this.autoFlushInterval; }
            set { this.autoFlushInterval = Math.Max(0, value); }
        }

        /// <summary>
        /// Events whose level priority is below this one's are dropped.
        /// </summary>
        public Level Level
        {
            get { return this.level; }
            set { this.level = value ?? Level.Debug; }
        }

        public bool IsOpen
        {
            get { return this.isOpen; }
        }

        public void Open()
        {
            lock (this.monitor)
            {
                if (this.isOpen)
                {
                    return;
                }
                this.isOpen = true;
                if (this.autoFlushInterval > 0)
                {
                    this.autoFlushTimer = new Timer(state => this.FlushFromTimer(), null, this.autoFlushInterval, this.autoFlushInterval);
                }
            }
        }

        public void Log(Exception _exception)
        {
            if (_exception == null)
            {
                return;
            }
            this.Log(Level.Exception, _exception.ToString());
            if (this.isExceptionAutoFlushEnabled)
            {
                this.Flush();
            }
        }

        /// <summary>
        /// Ignored while the logger is closed.
        /// </summary>
        public void Log(Level _level, string _message)
        {
            if (_level == null || _level.Priority < this.level.Priority)
            {
                return;
            }
            Event e = new Event(_level, _message);
            lock (this.monitor)
            {
                if (!this.isOpen)
                {
                    return;
                }
                this.buffer.Add(e);
                if (!this.isBufferingEnabled || this.buffer.Count >= this.bufferSize)
                {
                    this.Flush();
                }
            }
        }

        /// <summary>
        /// Writes the buffered events, each to the file its path pattern gives, creating folders as
        /// needed.
        /// </summary>
        public void Flush()
        {
            lock (this.monitor)
            {
                if (this.buffer.Count == 0)
                {
                    return;
                }
                Event[] events = this.buffer.ToArray();
                this.buffer.Clear();

                int start = 0;
                while (start < events.Length)
                {
                    // Consecutive events that share a file are written with one open.
                    string path = PatternParser.Format(this.pathTokens, events[start]);
                    StringBuilder text = new StringBuilder();
                    int end = start;
                    while (end < events.Length && (end == start || PatternParser.Format(this.pathTokens, events[end]) == path))
                    {
                        text.Append(PatternParser.Format(this.outputTokens, events[end])).Append(Environment.NewLine);
                        end++;
                    }
                    string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                    if (!string.IsNullOrEmpty(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    File.AppendAllText(path, text.ToString(), new UTF8Encoding(false));
                    start = end;
                }
            }
        }

        private void FlushFromTimer()
        {
            try
            {
                this.Flush();
            }
            catch (Exception)
            {
                // A failed write on the timer thread must not end the process; the next event or
                // flush tries again.
            }
        }

        /// <summary>
        /// Flushes, stops the auto-flush timer and ignores later events.
        /// </summary>
        public void Close()
        {
            lock (this.monitor)
            {
                if (this.autoFlushTimer != null)
                {
                    this.autoFlushTimer.Dispose();
                    this.autoFlushTimer = null;
                }
                try
                {
                    this.Flush();
                }
                finally
                {
                    this.isOpen = false;
                }
            }
        }
    }
}
