/*
 * Appends timestamped lines to a log file in the temp folder. WriteLogs passes straight to
 * WriteLine, and each call opens and closes the file again.
 */
using System;
using System.IO;

namespace Ixtelin.Synapse3.Logging
{
    public static class RzLogger
    {
        private static readonly string _logFile = Path.Combine(Path.GetTempPath(), "Synapse3Hue.log");

        public static void WriteLine(string message)
        {
            File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
        }

        public static void WriteLogs(string message)
        {
            WriteLine(message);
        }
    }
}
