/*
 * Measures wall-clock time since the last Reset using DateTime.Now. Delta, DeltaMs and DeltaS are
 * all computed from _start when read.
 */
using System;

namespace Assets.Scripts.Entities
{
    public class Timer
    {
        public DateTime _start;

        public DateTime pauseStart;
        public DateTime pauseEnd;

        public Timer(double offsetInSeconds = 0)
        {
            Reset(offsetInSeconds);
        }

        public TimeSpan Delta
        {
            get
            {
                return DateTime.Now - _start;
            }
        }

        public double DeltaMs
        {
            get
            {
                return Delta.TotalMilliseconds;
            }
        }

        public double DeltaS
        {
            get
            {
                return Delta.TotalMilliseconds / 1000.0;
            }
        }

        /// <summary>
        /// A positive offset moves the start into the future, so Delta starts out negative.
        /// Example: offset 2 gives DeltaS of about −2 right after the reset.
        /// </summary>
        public void Reset(double offsetInSeconds = 0)
        {
            _start = DateTime.Now.AddSeconds(offsetInSeconds);
        }
    }
}
