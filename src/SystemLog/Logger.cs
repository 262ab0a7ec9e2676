/*
 * Formats one timestamped entry and appends it to SystemLog.txt in the application's base
 * directory, creating the file if it is absent.
 */
using System;
using System.IO;

namespace ValreNex.SystemLog
{
    /// <summary>
    /// Appends entries to the system log file beside the program.
    /// </summary>
    public class Logger
    {
        public const string c_LogFileName = "SystemLog.txt";

        public static void Write(LogPriority priority, string source, string message, Exception exception)
        {
            // Layout: time, priority name, source, message, a newline, the exception's text and a
            // closing newline; a null exception leaves an empty line.
            string entry = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}{4}{5}{4}",
                                         DateTime.Now, priority, source, message, Environment.NewLine, exception);

            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, c_LogFileName), entry);
        }
    }
}
