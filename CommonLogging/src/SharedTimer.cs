/*
 * Records named checkpoints of one timing run in process-wide static state guarded by a single
 * lock. Start clears earlier checkpoints and restarts the stopwatch, and Step appends the time
 * elapsed since Start. Finish adds a last checkpoint, stops the watch and logs a table of per-step
 * and cumulative times at Verbose. Steps before Start or after Finish are ignored, and a new Start
 * discards any unfinished run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.CommonLogging
{
    // A lightweight timer class to start timing phases with.
    public static class SharedTimer
    {
        private static readonly List<(string description, TimeSpan timing)> mTimings =
            new List<(string description, TimeSpan timing)>();

        private static readonly Stopwatch mWatch = new Stopwatch();
        private static object mLock = new object();

        public static void Start(string description)
        {
            lock (mLock)
            {
                mTimings.Clear();
                mWatch.Restart();
                mTimings.Add((description: description, timing: TimeSpan.Zero));
            }
        }

        public static void Step(string description)
        {
            lock (mLock)
            {
                if(!mWatch.IsRunning) return;
                mTimings.Add((description: description, timing: mWatch.Elapsed));
            }
        }

        public static void Finish(string description)
        {
            string format(TimeSpan t) => t.ToString(@"ss\.fff");
        
            lock (mLock)
            {
                if (!mWatch.IsRunning) return;
            
                // Step takes the same lock again, which Monitor allows on the owning thread. It
                // must run before Stop, because it checks IsRunning.
                Step(description);
                mWatch.Stop();
                try
                {
                    var sb = new StringBuilder();
                    sb.AppendLine("Timing Results: " + format(mWatch.Elapsed));
                    sb.AppendLine("#\tElapsed\tTotal\tDescription");
                    sb.AppendLine("-------------------------------");
                    var prevTime = TimeSpan.Zero;
                    for (var i = 0; i < mTimings.Count; i++)
                    {
                        var (desc, timing) = mTimings[i];
                        // Each row's elapsed time is its timing minus the previous row's.
                        // Checkpoints at 0, 1.2 s and 3.5 s give rows of 0/0, 1.2/1.2 and 2.3/3.5.
                        var elapsed = i == 0 ? TimeSpan.Zero : timing - prevTime;
                        prevTime = timing;
                        sb.AppendLine($"{i}\t{format(elapsed)}\t{format(timing)}\t{desc}");
                    }
                
                    LogManager.LogImportant(Level.Verbose, sb.ToString());
                }
                catch (Exception ex) 
                {
                    LogManager.Log(ex);
                }
                finally
                {
                    // Cleared even when logging fails, so the next run starts empty.
                    mTimings.Clear();
                }
            }
        }
    }
}
