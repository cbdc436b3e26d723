// Stand-in for the TracerX logging library used by SQLtoolbox (TracerX is not served by NuGet).
// It holds only the members SQLtoolbox calls and writes plain timestamped lines to a text file.
using System;
using System.IO;
using System.Threading;

namespace TracerX
{
    /// <summary>
    /// A named logger. Every logger writes to the one file that FileLogging opens.
    /// </summary>
    public class Logger
    {
        #region Fields

        private static readonly object fileLock = new object();
        private static StreamWriter writer;
        private readonly string name;

        #endregion

        #region Construction

        private Logger(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns a logger that tags its lines with the given name.
        /// </summary>
        public static Logger GetLogger(string name)
        {
            return new Logger(name);
        }

        #endregion

        #region Configuration

        /// <summary>
        /// XML configuration. The stand-in has no settings to read, so a configuration file is
        /// accepted and ignored.
        /// </summary>
        public static class Xml
        {
            public static bool Configure(string configFile)
            {
                return File.Exists(configFile);
            }
        }

        /// <summary>
        /// The log file. Nothing is written until Open succeeds.
        /// </summary>
        public static class FileLogging
        {
            /// <summary>
            /// File name of the log; a relative name is placed in the current directory.
            /// </summary>
            public static string Name { get; set; }

            /// <summary>
            /// Opens (appends to) the file named by Name. Returns false when it cannot be opened.
            /// </summary>
            public static bool Open()
            {
                lock (fileLock)
                {
                    try
                    {
                        StreamWriter opened = new StreamWriter(Path.GetFullPath(Name), true);
                        opened.AutoFlush = true;
                        writer = opened;
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
        }

        #endregion

        #region Logging methods

        public void Fatal(object message)
        {
            this.Write("FATAL", message, null);
        }

        public void Fatal(object message, Exception exception)
        {
            this.Write("FATAL", message, exception);
        }

        public void Error(object message)
        {
            this.Write("ERROR", message, null);
        }

        public void Error(object message, Exception exception)
        {
            this.Write("ERROR", message, exception);
        }

        public void Debug(object message)
        {
            this.Write("DEBUG", message, null);
        }

        public void DebugFormat(string format, params object[] args)
        {
            this.Write("DEBUG", String.Format(format, args), null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes one line: time, level, logger name, thread, message and exception.
        /// </summary>
        private void Write(string level, object message, Exception exception)
        {
            lock (fileLock)
            {
                if (writer == null)
                {
                    return;
                }
                Thread thread = Thread.CurrentThread;
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1,-5} {2} [{3}] {4}{5}",
                    DateTime.Now,
                    level,
                    this.name,
                    thread.Name ?? thread.ManagedThreadId.ToString(),
                    message,
                    exception == null ? String.Empty : " | " + exception);
            }
        }

        #endregion
    }
}
