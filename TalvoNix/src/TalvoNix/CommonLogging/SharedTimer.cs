/*
 * Records labelled checkpoints against one shared stopwatch and logs them as a timing table. Start
 * clears old checkpoints and restarts the clock, Step adds the elapsed time under a label, and
 * Finish adds a last checkpoint, stops the clock and logs every row. Step and Finish do nothing
 * unless Start has run since the last Finish. All three share the static list and stopwatch under
 * one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.CommonLogging
{
    [ComVisible(true)]
    public static class SharedTimer
    {
        /// <summary>
        /// Each entry pairs a label with the time since Start, so Start's own entry is always zero.
        /// </summary>
        private static readonly List<(string Description, TimeSpan Timing)> mTimings = new List<(string Description, TimeSpan Timing)>();
        private static readonly Stopwatch mWatch = new Stopwatch();
        private static object mLock = new object();

        public static void Start(string description)
        {
            lock (mLock)
            {
                mTimings.Clear();
                mWatch.Restart();
                mTimings.Add((description, TimeSpan.Zero));
            }
        }

        public static void Step(string description)
        {
            lock (mLock)
            {
                if (!mWatch.IsRunning) return;
                mTimings.Add((description, mWatch.Elapsed));
            }
        }

        public static void Finish(string description)
        {
            lock (mLock)
            {
                if (!mWatch.IsRunning) return;

                // Step takes the same lock again, which C# allows for the thread that already
                // holds it.
                Step(description);
                mWatch.Stop();

                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Timing Results: " + format(mWatch.Elapsed));
                    sb.AppendLine("#\tElapsed\tTotal\tDescription");
                    sb.AppendLine("-------------------------------");
                    TimeSpan last = TimeSpan.Zero;
                    for (int i = 0; i < mTimings.Count; i++)
                    {
                        var tuple = mTimings[i];
                        // Each row shows the gap from the previous checkpoint; for example, totals
                        // of 0.2 s and 0.5 s give 0.3 s.
                        var diff = i == 0 ? TimeSpan.Zero : tuple.Timing - last;
                        last = tuple.Timing;
                        sb.AppendLine($"{i}\t{format(diff)}\t{format(tuple.Timing)}\t{tuple.Description}");
                    }
                    LogManager.LogImportant(Level.Verbose, sb.ToString());
                }
                catch (Exception ex)
                {
                    LogManager.Log(ex);
                }
                finally
                {
                    // The list is cleared even if logging throws, so the next Start-less Step
                    // finds nothing stale.
                    mTimings.Clear();
                }
            }
        }

        /// <summary>
        /// Only seconds and milliseconds are printed, so whole minutes drop out: 1 min 5.25 s
        /// prints as 05.250.
        /// </summary>
        private static string format(TimeSpan t) => t.ToString(@"ss\.fff");
    }
}
