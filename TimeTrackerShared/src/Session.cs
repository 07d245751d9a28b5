/*
 * One tracked interval; a null End marks a session still running.
 */
using System;

namespace TimeTracker.Shared
{
    public class Session
    {
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
    }
}
