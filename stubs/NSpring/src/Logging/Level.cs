// Stand-in for NSpring.Logging.Level: a named priority. Events pass a logger whose level priority is
// not above theirs. The predefined priorities equal TalvoNix's Level values, so the one registry number
// (HKLM\SOFTWARE\ElraLia\Framework, LogLevel) means the same threshold on both sides.
namespace NSpring.Logging
{
    using System.Collections.Generic;

    public sealed class Level
    {
        private static readonly Dictionary<int, Level> levelsByPriority = new Dictionary<int, Level>();

        public static readonly Level Debug = CreateLevel(0x00000001, "Debug");
        public static readonly Level Verbose = CreateLevel(0x00000008, "Verbose");
        public static readonly Level Config = CreateLevel(0x00000040, "Config");
        public static readonly Level Info = CreateLevel(0x00000200, "Info");
        public static readonly Level Warning = CreateLevel(0x00001000, "Warning");
        public static readonly Level Exception = CreateLevel(0x00008000, "Exception");
        public static readonly Level None = CreateLevel(int.MaxValue, "None");

        private readonly int id;
        private readonly int priority;
        private readonly string name;

        private Level(int _id, int _priority, string _name)
        {
            this.id = _id;
            this.priority = _priority;
            this.name = _name;
        }

        public int Priority
        {
            get { return this.priority; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string IDString
        {
            get { return this.id.ToString(); }
        }

        public string PriorityString
        {
            get { return this.priority.ToString(); }
        }

        /// <summary>
        /// The level registered under the priority, or null when there is none.
        /// </summary>
        public static Level GetLevel(int _priority)
        {
            lock (levelsByPriority)
            {
                Level level;
                return levelsByPriority.TryGetValue(_priority, out level) ? level : null;
            }
        }

        /// <summary>
        /// Registers a level; a priority already registered keeps its first level.
        /// </summary>
        public static Level CreateLevel(int _priority, string _name)
        {
            lock (levelsByPriority)
            {
                Level level;
                if (!levelsByPriority.TryGetValue(_priority, out level))
                {
                    level = new Level(levelsByPriority.Count + 1, _priority, _name);
                    levelsByPriority[_priority] = level;
                }
                return level;
            }
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
