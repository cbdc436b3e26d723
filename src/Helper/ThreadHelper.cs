/*
 * Creates, names and starts a thread in one call and returns it already running. Background
 * variants set IsBackground so the thread does not keep the process alive once foreground threads
 * end, and some foreground variants also set a priority before starting. Every variant checks the
 * name and delegate with ArgumentHelper first and passes the name through BuildThreadName, where a
 * leading "@" asks for the creating thread's name as a prefix.
 */
using System;
using System.Threading;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class ThreadHelper
    {
        public static Thread StartBackground(string threadName, ThreadStart start)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);
            th.IsBackground = true;

            th.Start();
            return th;
        }

        public static Thread StartBackground(string threadName, ParameterizedThreadStart start, object parameter)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);
            th.IsBackground = true;
            
            th.Start(parameter);
            return th;
        }

        public static Thread StartForeground(string threadName, ThreadStart start)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);

            th.Start();
            return th;
        }

        public static Thread StartForeground(string threadName, ParameterizedThreadStart start, object parameter)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);

            th.Start(parameter);
            return th;
        }

        public static Thread StartForeground(string threadName, ThreadPriority priority, ThreadStart start)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);
            // Set before Start so the thread runs at this priority from the beginning.
            th.Priority = priority;

            th.Start();
            return th;
        }

        public static Thread StartForeground(string threadName, ThreadPriority priority, ParameterizedThreadStart start, object parameter)
        {
            ArgumentHelper.AssertNotNullOrEmpty(threadName, "threadName");
            ArgumentHelper.AssertNotNull(start, "start");

            Thread th = new Thread(start);
            th.Name = BuildThreadName(threadName);
            th.Priority = priority;

            th.Start(parameter);
            return th;
        }

        private static string BuildThreadName(string threadName)
        {
            if(threadName.Length <= 1 || !threadName.StartsWith("@"))
            {
                return threadName;
            }
            
            string currentThread = Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString();

            return String.Format("{0}->{1}", currentThread, threadName.Substring(1));
        }
    }
}
