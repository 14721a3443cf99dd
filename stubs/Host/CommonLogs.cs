/*
 * Stand-in for the host program's logs: writes to Trace.
 */
using System;
using System.Diagnostics;
using Puzzle.Interfaces.Infrastructure;

namespace RealtimeFundHost
{
    public class CommonLogs : ICommonLogs
    {
        public void Debug(object sender, string message)
        {
            Trace.WriteLine("[DEBUG] " + sender.GetType().Name + ": " + message);
        }

        public void Debug(string message)
        {
            Trace.WriteLine("[DEBUG] " + message);
        }

        public void Error(object sender, Exception exception)
        {
            Trace.WriteLine("[ERROR] " + sender.GetType().Name + ": " + exception);
        }

        public void Error(string message)
        {
            Trace.WriteLine("[ERROR] " + message);
        }
    }

    public class CommonLogsFactory : ICommonLogsFactory
    {
        private readonly ICommonLogs logs = new CommonLogs();

        public ICommonLogs GetInstance()
        {
            return logs;
        }
    }
}
